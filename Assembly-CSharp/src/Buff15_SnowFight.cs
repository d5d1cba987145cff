/*
 * Parents a shield sprite to the unit for the buff's life. If either of the first two quick skills
 * is 810, it uses another sprite shifted 10 down. It destroys the sprite on removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buff15_SnowFight : BuffBase{
	public GameObject shieldSprite;
	public Buff15_SnowFight(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		shieldSprite = new GameObject("shieldSprite");
		shieldSprite.transform.parent = unit.transform;
		shieldSprite.transform.localPosition = new Vector3(0,0,-50);

		GameSprite gsprite = shieldSprite.AddComponent<GameSprite>();
		gsprite.atlas = DataManager.get().buffsAtlas;
		gsprite.actionName = "buff_shield_12";
		gsprite.MakePixelPerfect();

		List<int> quickSkillIDs = unit.unitInfo.settings.quickSkillIDs;
		// Indexes both entries, so the list must hold at least two IDs.
		if(quickSkillIDs[0] == 810 || quickSkillIDs[1] == 810){
			shieldSprite.transform.localPosition += new Vector3(0,-10);
			gsprite.actionName = "pugacara_nimb";
			gsprite.MakePixelPerfect();
		}
	}
	
	public override void destroy (){
		if(shieldSprite != null){
			GameObject.Destroy(shieldSprite);
		}
	}
}
