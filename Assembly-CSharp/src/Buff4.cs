/*
 * Equips one-shot skill 302 when created on the local player's unit.
 */
using UnityEngine;

public class Buff4 : BuffBase{
	public Buff4(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		if(unit == GameManager.Get().myPlayerUnit){
			Scene_Game.Get().equipOneshotSkill(302,1);
		}
	}
}
