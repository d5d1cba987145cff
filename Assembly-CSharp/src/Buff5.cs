/*
 * For the local player's unit, this cuts the shot delay to 0.2 while active and refreshes skill
 * buttons on start. On destroy it restores the delay from skill 100's cool time.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Buff5 : BuffBase{
	ResourceSkill shotSkill;
	public Buff5(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		shotSkill = ResourceManager.Get().getSkillByID(100);
		
		if(GameManager.Get().myPlayerUnit == unit){
			Scene_Game.Get().shotDelay = (ObscuredFloat)0.2f;
			Scene_Game.Get().animateSkillButton(0);
		}
	}
	
	public override void start (){
		if(GameManager.Get().myPlayerUnit == unit){
			Scene_Game.Get().UpdateSkillButtons();
		}
	}

	public override void destroy (){
		if(GameManager.Get().myPlayerUnit == unit){
			Scene_Game.Get().shotDelay = shotSkill.coolTime;
		}
	}
}
