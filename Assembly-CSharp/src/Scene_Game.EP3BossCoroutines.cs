/*
 * Scripted episode-3 cutscenes, each run as a Unity coroutine that times animator triggers, camera
 * changes and dialog with fixed waits. The intro sets _isDuringDefense2Intro and finishes with
 * OnDefense2IntroEnd(false). Both outros set _isDuringDefense2Outro, call BlackOut, wait one
 * frame, then call OnDefense2OutroEnd(false). DJBoss2Cut1 instead takes input away, hides the
 * boss, and gives both back at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using lesiam;
using DG.Tweening;
using Global;
using SimpleJSON;

public partial class Scene_Game : Scene_Base
{
	private IEnumerator DJBoss2Outro()
	{
		_isDuringDefense2Outro = true;
		if (_djSkillCoroutine != null)
		{
			StopCoroutine(_djSkillCoroutine);
		}
		DJBossSkill.SetTrigger("DJbossSkillIn3");
		SetEffectStart(new Vector3(1296f, 1647f, -2000f));
		// Every human-tagged unit on the world canvas is moved to one fixed point, and the local
		// player's unit also calls SendMove after its position changes.
		for (int i = 0; i < worldCanvas.transform.childCount; i++)
		{
			MovableUnit unit = worldCanvas.transform.GetChild(i).GetComponent<MovableUnit>();
			if (unit != null && Constants.EnemyTag.IsHuman(unit.unitInfo.enemyTag))
			{
				unit.gamePosition = new Vector2(1296f, 1068f);
				if (unit is MyPlayerUnit)
				{
					(unit as MyPlayerUnit).SendMove();
				}
			}
		}
		followCamera.GetComponent<Camera>().orthographicSize = 150f;
		yield return new WaitForSeconds(0.5f);
		ShakeCamera.Shake(2f, 0.5f);
		yield return new WaitForSeconds(1f);
		ShakeCamera.Shake(2f, 0.5f);
		// Counting the earlier waits, BlackOut comes 0.5 + 1 + 13.5 = 15 seconds after the outro
		// starts.
		yield return new WaitForSeconds(13.5f);
		BlackOut();
		// One frame passes after BlackOut before the outro end handler runs.
		yield return new WaitForEndOfFrame();
		OnDefense2OutroEnd(false);
	}

	private IEnumerator DJBoss2Cut1(int bossID)
	{
		// With no boss found, the cut ends before controls, camera or sprite are changed, so
		// nothing is left to restore.
		MovableUnit boss = GetUnitByID(bossID);
		if (boss == null)
		{
			yield break;
		}
		_duringCameraMoveEffect = true;
		// Controller and skill button stay off until the last lines of this coroutine.
		SetController(false);
		SetSkillBtn(false);
		followCamera.SetTarget(DJBossSkill.gameObject);
		followCamera.GetComponent<Camera>().orthographicSize = 150f;
		Utility.SetActive(boss.sprite, false);
		boss.showShadow = false;
		boss.updateLayout();
		DJBossSkill.SetTrigger("DJBossSkill2");
		yield return new WaitForSeconds(0.5f);
		// Living units react: humans spin, every other unit gets the groggyOn special action.
		for (int i = 0; i < worldCanvas.transform.childCount; i++)
		{
			MovableUnit unit = worldCanvas.transform.GetChild(i).GetComponent<MovableUnit>();
			if (unit != null && !unit.Contains(UnitState.UNIT_STATE_DEAD, true))
			{
				if (Constants.EnemyTag.IsHuman(unit.unitInfo.enemyTag))
				{
					unit.Spin(3f);
				}
				else
				{
					unit.MakeSpecialAction("groggyOn", false);
				}
			}
		}
		yield return new WaitForSeconds(1f);
		ShowPlayersEmoticon(npcName, 3);
		ShakeCamera.Shake(12f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		_duringCameraMoveEffect = false;
		// The camera goes back to the player unless observing or watching after death, where
		// SetCameraToTarget picks the target.
		if (!ObserverMode && !_observeAtDead)
		{
			followCamera.SetTarget(player.gameObject);
		}
		else
		{
			SetCameraToTarget();
		}
		followCamera.GetComponent<Camera>().orthographicSize = 200f;
		yield return new WaitForEndOfFrame();
		ShakeCamera.Shake(12f, 1f);
		yield return new WaitForSeconds(2f);
		// The boss sprite and shadow return about 4 seconds after they were hidden (0.5 + 1 + 0.5
		// + one frame + 2).
		Utility.SetActive(boss.sprite, true);
		boss.showShadow = true;
		boss.updateLayout();
		DJBossSkill.SetTrigger("Boss_FirstMove_Loop_End");
		SetController(true);
		SetSkillBtn(true);
	}

	private IEnumerator EP3Stage3Event_Intro()
	{
		_isDuringDefense2Intro = true;
		DF2EP3DirectingClear();
		InitEP3Stage3Directing();
		SetEffectStart(new Vector3(656f, 720f, -2000f));
		if (IntroAnim != null)
		{
			IntroAnim.SetTrigger("FirstMoveOut2");
		}
		if (IntroAnim2 != null)
		{
			IntroAnim2.SetTrigger("Unit_Move");
		}
		yield return new WaitForEndOfFrame();
		Utility.SetActive(black, false);
		yield return new WaitForSeconds(2f);
		npcDialog.ShowClientDialog(22);
		// The pause after each dialog line is 4 s for Korea or Taiwan, 6 s for USA and 0 for any
		// other nation, so USA gets 24 s over four pauses.
		Nations nation = GlobalManager.Get().nation;
		float dialogPause = 0f;
		if (nation == Nations.KOREA || nation == Nations.TAIWAN)
		{
			dialogPause = 4f;
		}
		else if (nation == Nations.USA)
		{
			dialogPause = 6f;
		}
		yield return new WaitForSeconds(dialogPause);
		npcDialog.ShowClientDialog(23);
		yield return new WaitForSeconds(dialogPause);
		npcDialog.ShowClientDialog(24);
		yield return new WaitForSeconds(dialogPause);
		npcDialog.ShowClientDialog(25);
		yield return new WaitForSeconds(dialogPause);
		Utility.SetActive(npcDialog, false);
		yield return new WaitForSeconds(1f);
		if (IntroAnim != null)
		{
			IntroAnim.SetTrigger("FirstMoveOut");
		}
		if (IntroAnim2 != null)
		{
			IntroAnim2.SetTrigger("FirstMoveOut");
		}
		yield return new WaitForSeconds(4.5f);
		OnDefense2IntroEnd(false);
	}

	private IEnumerator EP3Stage3Event_Outro()
	{
		_isDuringDefense2Outro = true;
		ClearEP3Stage3Directing();
		// The outro effect prefab is loaded by name, added under worldCanvas and kept as
		// OutroAnim.
		GameObject effectObj = Resources.Load("EP3Stage3_DefenseUnderStage20", typeof(GameObject)) as GameObject;
		OutroAnim = NGUITools.AddChild(worldCanvas.gameObject, effectObj).GetComponent<Animator>();
		OutroAnim.transform.localPosition = new Vector3(656f, 830f);
		OutroAnim.SetTrigger("DefenseOutroStart");
		SetEffectStart(new Vector3(656f, 830f, -2000f));
		// A fixed 11.5 s passes before the screen blacks out.
		yield return new WaitForSeconds(11.5f);
		BlackOut();
		yield return new WaitForEndOfFrame();
		OnDefense2OutroEnd(false);
	}
}
