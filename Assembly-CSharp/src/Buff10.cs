/*
 * Shows the smell panel while this buff exists on the local player's unit and hides it when
 * destroyed.
 */
using UnityEngine;

public class Buff10 : BuffBase{
	public Buff10(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		if(unit == GameManager.Get().myPlayerUnit){
			Utility.SetActive(Scene_Game.Get().panelSmell,true);
		}
	}
	
	public override void destroy (){
		base.destroy();
		if(unit == GameManager.Get().myPlayerUnit){
			Utility.SetActive(Scene_Game.Get().panelSmell,false);
		}
	}
}
