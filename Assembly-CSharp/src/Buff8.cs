/*
 * Turns the unit's trail on while the buff exists and off on destroy.
 */
using UnityEngine;

public class Buff8 : BuffBase{
	public Buff8(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		unit.trailEnabled = true;
	}
	
	public override void destroy (){
		base.destroy();
		unit.trailEnabled = false;
	}
}
