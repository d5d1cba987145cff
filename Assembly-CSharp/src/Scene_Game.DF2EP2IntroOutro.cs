/*
 * Two coroutines run the intro and outro cutscenes of a defense boss stage as fixed timelines.
 * Each one sets its "during" flag and starts an effect and an animator. It then shows numbered NPC
 * dialog lines inside rpgPanel, hides the panel, and plays sounds, shakes and effects on
 * hard-coded waits. Last, it calls the matching end handler with false. The intro also clears and
 * re-initialises the directing state and switches the boss mode twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Global;

public partial class Scene_Game : Scene_Base
{
	private IEnumerator<object> DF2EP2OutroCoroutine()
	{
		_isDuringDefense2Outro	= true;

		// The boss HP bar is hidden for the whole outro.
		Utility.SetActive(defense2BossHP, false);
		SetEffectStart(new Vector3(763, 540, -2000), true);

		GameObject obj			= Resources.Load("Prefabs/DF2_EP2_Outro", typeof(GameObject)) as GameObject;
		// The prefab is instantiated as a child of worldCanvas, and its Animator is kept in
		// OutroAnim so the trigger after the dialog can drive it.
		OutroAnim				= NGUITools.AddChild(worldCanvas.gameObject, obj.gameObject).GetComponent<Animator>();
		OutroAnim.transform.localPosition	= new Vector3(560, 448, 0);
		OutroAnim.gameObject.SetActive(true);

		yield return new WaitForSeconds(2f);

		Utility.SetActive(rpgPanel, true);
		// The panel stays active while its top, top-left and top-right parts are turned off, so
		// only the dialog area of rpgPanel shows.
		rpgTop.SetActive(false);
		rpgTopLeft.SetActive(false);
		rpgTopRight.SetActive(false);
		Utility.SetActive(npcDialog, true);
		npcDialog.ShowClientDialog(14, false);

		Nations _nation			= GlobalManager.Get().nation;
		// Only USA and TAIWAN set a delay. For any other nation, duration stays 0, so each
		// WaitForSeconds(0) moves to the next dialog line after one frame.
		float duration			= 0f;

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}

		yield return new WaitForSeconds(duration);

		npcDialog.ShowClientDialog(15, false);

		// The reassignment is needed only for the two listed nations. Any other nation keeps the 0
		// left from the first check.
		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}

		yield return new WaitForSeconds(duration);

		npcDialog.ShowClientDialog(16, false);

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}

		yield return new WaitForSeconds(duration);

		Utility.SetActive(npcDialog, false);
		Utility.SetActive(rpgPanel, false);

		// Every later cue is spaced by a fixed wait counted from this trigger, so changing one
		// wait shifts all the cues after it. From here to the ending screen is
		// 1+2.5+3.1+2.2+2.7+1.3+0.5+6.3+0.7+1 = 21.3 seconds.
		if(OutroAnim != null)
			OutroAnim.SetTrigger("Frame_000");

		yield return new WaitForSeconds(1f);

		AudioController.Play("KillPlayer");

		yield return new WaitForSeconds(2.5f);

		AudioController.Play("RPG_Launch");

		yield return new WaitForSeconds(3.1f);

		AudioController.Play("RPG_Crash");

		yield return new WaitForSeconds(2.2f);

		ShakeCamera.Shake(12f, .7f);
		AudioController.Play("StrikerShakeShort");

		yield return new WaitForSeconds(2.7f);

		AudioController.Play("Explosion_TW");

		yield return new WaitForSeconds(1.3f);

		AudioController.Play("Explosion_TW");
		AudioController.Play("LightnoingDestroy");

		yield return new WaitForSeconds(0.5f);

		AudioController.Play("DF2Ep3Outro");

		yield return new WaitForSeconds(6.3f);

		AudioController.Play("KillerRobotExplode");

		yield return new WaitForSeconds(0.7f);

		AudioController.Play("BossKillEffect");

		yield return new WaitForSeconds(1f);

		// The ending object stays visible for 2.3 seconds before the outro hands off.
		Utility.SetActive(defense2_ending, true);

		yield return new WaitForSeconds(2.3f);

		Utility.SetActive(defense2_ending, false);

		OnDefense2OutroEnd(false);
	}

	private IEnumerator<object> DF2EP2IntroCoroutine()
	{
		// The clear runs before the init, so the intro starts from a freshly reset directing
		// state.
		DF2EP2DirectingClear();
		DF2EP2DirectingInit();

		_isDuringDefense2Intro			= true;

		SetEffectStart(new Vector3(400, 435, 0), true);
		IntroAnim.gameObject.SetActive(true);

		elevatorBg.gameObject.SetActive (true);
		elevatorFg.gameObject.SetActive (true);

		// "st" is the boss mode during the elevator opening. It is replaced by "BOSS_MODE_2"
		// later, under the black mask.
		setEP2BossMode("st");

		yield return new WaitForSeconds(2f);

		Utility.SetActive(rpgPanel, true);
		rpgTop.SetActive(false);
		rpgTopLeft.SetActive(false);
		rpgTopRight.SetActive(false);
		Utility.SetActive(npcDialog, true);
		// The intro shows five lines, 17 through 21. Each waits the same nation-based delay as in
		// the outro.
		npcDialog.ShowClientDialog(17, false);

		Nations _nation			= GlobalManager.Get().nation;
		float duration			= 0f;

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}
		yield return new WaitForSeconds(duration);

		npcDialog.ShowClientDialog(18, false);

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}
		yield return new WaitForSeconds(duration);

		npcDialog.ShowClientDialog(19, false);

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}
		yield return new WaitForSeconds(duration);

		npcDialog.ShowClientDialog(20, false);

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}
		yield return new WaitForSeconds(duration);

		npcDialog.ShowClientDialog(21, false);

		if(_nation == Nations.USA)
		{
			duration			= 3.5f;
		}
		else if(_nation == Nations.TAIWAN)
		{
			duration			= 3.5f;
		}
		yield return new WaitForSeconds(duration);

		Utility.SetActive(npcDialog, false);
		Utility.SetActive(rpgPanel, false);

		IntroAnim.SetTrigger("Frame_004");

		yield return new WaitForSeconds(1.9f);

		AudioController.Play("EN_EE01_Silence");

		yield return new WaitForSeconds(4.6f);

		AudioController.Play("EN_EE01_PushButton_Slow_Enemy");

		yield return new WaitForSeconds(0.2f);

		AudioController.Play("CH04_EP04_Rpg");

		yield return new WaitForSeconds(0.3f);

		AudioController.Play("CH04_EP04_Rpg");

		yield return new WaitForSeconds(1.2f);

		AudioController.Play("CH04_EP04_Bomb");
		AudioController.Play("KillerRobotDialogue");

		yield return new WaitForSeconds(2f);

		// Only the warning animator at [3,2] is triggered. Its "ShowWarn" comes 2.5 seconds before
		// the warning sound and shake.
		_warnings[3,2].SetTrigger("ShowWarn");

		yield return new WaitForSeconds(1.1f);

		AudioController.Play("CH04_EP04_Warn");

		yield return new WaitForSeconds(1.4f);

		AudioController.Play("StrikerShakeShort");

		if(particleShake != null)
		{
			// Setting the object inactive before active forces a fresh activation, even when it
			// was already active.
			particleShake.gameObject.SetActive(false);
			particleShake.gameObject.SetActive(true);
		}

		ShakeCamera.Shake(12f, .7f);

		yield return new WaitForSeconds(3.3f);

		// The black mask covers the screen for 0.3 seconds while the boss mode switches. The mask
		// is turned off in the same frame the new mode and sounds start.
		Utility.SetActive(blackMask, true);

		yield return new WaitForSeconds(0.3f);

		setEP2BossMode("BOSS_MODE_2");
		AudioController.Play("CH03_EP02_Intro");
		AudioController.Play("StrikerShakeLong");

		Utility.SetActive(blackMask, false);

		if(particleGlass != null)
		{
			particleGlass.gameObject.SetActive(false);
			particleGlass.gameObject.SetActive(true);
		}

		if(particleShake != null)
		{
			particleShake.gameObject.SetActive(false);
			particleShake.gameObject.SetActive(true);
		}

		ShakeCamera.Shake(12f, .7f);

		yield return new WaitForSeconds(2.95f);

		// The handler runs 2.95 seconds after the second shake, which lets the shake and glass
		// effects play before the intro ends.
		OnDefense2IntroEnd(false);
	}
}
