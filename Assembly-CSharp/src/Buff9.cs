/*
 * Shows a pulsing cloud sprite at the unit's health bar position for three seconds, independent of
 * the buff's own time. A coroutine removes it, not destroy.
 */
using UnityEngine;
using System.Collections;

public class Buff9 : BuffBase{
	GameObject effectObject;
	public Buff9(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		
		GameObject go = effectObject = new GameObject("cloud_smart");
		go.transform.parent = unit.transform;
		go.transform.localPosition = unit.hpBar.transform.localPosition;
		go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,-155);
		
		GameSprite gsprite = go.AddComponent<GameSprite>();
		gsprite.atlas = DataManager.get().buffsAtlas;
		gsprite.actionName = "buff_clouded";
		gsprite.GetComponent<Renderer>().sortingOrder = 1;
		
		TweenAlpha tweenAlpha = TweenAlpha.Begin(go,0.5f,1);
		// Alpha swings between 0.5 and 1, each leg taking 0.4 seconds, overriding the 0.5 duration
		// given to Begin.
		tweenAlpha.duration = 0.4f;
		tweenAlpha.from = 0.5f;
		tweenAlpha.to = 1;
		tweenAlpha.style = UITweener.Style.PingPong;
		tweenAlpha.PlayForward();
		
		unit.StartCoroutine(WaitAndDestroySprite());
	}
	
	IEnumerator WaitAndDestroySprite(){
		yield return new WaitForSeconds(3);
		if(effectObject != null){
			GameObject.Destroy(effectObject);
		}
	}
}
