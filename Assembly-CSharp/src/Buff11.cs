/*
 * For a human-tagged local player unit, this flickers the circle mask and, 1.65 seconds later,
 * sets zombieLight; destroy clears it.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Buff11 : BuffBase{
	public ObscuredBool isValid = true;
	
	private bool ownsZombieLight = false;
	
	public Buff11(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
		
		if(unit == GameManager.Get().myPlayerUnit){
			if(Constants.EnemyTag.IsHuman(unit.unitInfo.enemyTag) == true){
				Scene_Game.Get().circleMask.flicker();
				ownsZombieLight = true;
				unit.StartCoroutine(WaitAndZombieLight());
			}
		}
	}
	
	IEnumerator WaitAndZombieLight(){
		yield return new WaitForSeconds(1.65f);
		if(isValid == true){
			Scene_Game.Get().zombieLight = true;
		}
	}
	
	public override void destroy (){
		base.destroy();
		// Cleared so that a coroutine still waiting cannot set the light after removal.
		isValid = false;
		if(ownsZombieLight == true){
			Scene_Game.Get().zombieLight = false;
		}
	}
}
