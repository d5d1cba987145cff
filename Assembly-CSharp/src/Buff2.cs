/*
 * Parents a shield sprite from the buffs atlas to the unit for the buff's life and destroys it in
 * destroy.
 */
using UnityEngine;

public class Buff2 : BuffBase{
	public GameObject shieldSprite;
	public Buff2(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){

		shieldSprite = new GameObject("shieldSprite");
		shieldSprite.transform.parent = unit.transform;
		shieldSprite.transform.localPosition = new Vector3(0,0,-50);

		GameSprite gsprite = shieldSprite.AddComponent<GameSprite>();
		gsprite.atlas = DataManager.get().buffsAtlas;
		gsprite.actionName = "buff_shield_12";
		gsprite.MakePixelPerfect();
	}

	public override void destroy (){
		// Unity reports destroyed objects as null, so this is skipped then.
		if(shieldSprite != null){
			GameObject.Destroy(shieldSprite);
		}
	}
}
