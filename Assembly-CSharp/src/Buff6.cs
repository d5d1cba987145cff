/*
 * For the local player's unit, animates skill button 0 when created and refreshes skill buttons on
 * start.
 */
using UnityEngine;

public class Buff6 : BuffBase{
	public Buff6(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		
		if(GameManager.Get().myPlayerUnit == unit){
			Scene_Game.Get().animateSkillButton(0);
		}
	}
	
	public override void start (){
		if(GameManager.Get().myPlayerUnit == unit){
			Scene_Game.Get().UpdateSkillButtons();
		}
	}
}
