/*
 * Runs an offline tutorial as a numbered script: Start builds the human player and map and
 * attaches tutorial animators to the world canvas, camera, joystick and first skill button, while
 * RefreshGUI hides the normal game UI. Four inputs advance the script: a first touch on a trigger
 * map object while human, a shot of the fake arrow skill, a dialog action of NextStep, and an
 * ANIMATION_END client event. Each of these adds one to _step and runs that step's case, which may
 * show a dialog, toggle controls, hide or move the player, fire an animator trigger, or turn the
 * player into the infected unit. Since every input only increments, an input the script does not
 * expect at that step skips ahead one step.
 */
using UnityEngine;
using System.Collections;
using lesiam;
using System.Collections.Generic;

public class ModeManager_Tutorial_Infection : ModeManager_Offline {
	// 튜토리얼 전용 상수들
	const int MAP_ID = 6000;					// 맵 데이터 id
	const int PLAYER_UNIT_HUMAN = 1301;					// 인간 진영 유저 유닛 id
	const int PLAYER_UNIT_ZOMBIE = 179;					// 두창 걸린 유저 유닛 id
	const int FAKE_ARROW_SKILL = 954;						// 가짜 표창 발사 스킬 id
	// 튜토리얼 진행에 사용되는 프리팹

	const string POSITION_PREFAB = "POSITION_PREFAB";		// 위치만 담당하는 프리팹
	/// <summary>
	/// Marks touchable trigger objects; whatever follows the prefix is used as the trigger name on
	/// _mainAnimator, so an object named TRIGGER_X fires trigger X.
	/// </summary>
	const string TRIGGER_OBJECT_PREF = "TRIGGER_";
	/// <summary>
	/// Starts at 0 in Start; HandleTutorialStep stores the new value before acting, and only 1 to
	/// 24 have cases.
	/// </summary>
	int _step;								// 현재 진행 단계
	/// <summary>
	/// Tutorial animation placed on the world canvas near the TutorialZoomTr map object; receives
	/// both step triggers and trigger-object names.
	/// </summary>
	Animator _mainAnimator;
	/// <summary>
	/// Child of the follow camera; triggered only in step 22.
	/// </summary>
	Animator _cameraAnimator;
	/// <summary>
	/// Indicator on the joystick, shown and hidden together with it and also hidden by
	/// HandleClickUI type 1.
	/// </summary>
	Animator _controllerAnimator;
	/// <summary>
	/// Indicator on the first skill button, toggled with the skill buttons and hidden by
	/// HandleClickUI type 0.
	/// </summary>
	Animator _btnsAnimator;
	/// <summary>
	/// Remembers fired trigger objects so each one advances the tutorial once, however often it is
	/// touched.
	/// </summary>
	List<MapData.MapObject> _activatedTriggerList = new List<MapData.MapObject> ();

	public ModeManager_Tutorial_Infection(Room room) : base(room)
	{
		
	}
	
	public override void Start()
	{
		
		// Creates the map before the lines below look up TutorialZoomTr on the terrain.
		CreateUnitAndMap(PLAYER_UNIT_HUMAN, MAP_ID, true, true);
		_step = 0;
		GameObject animatorPrefab = Resources.Load<GameObject>("PbPrefabProj/UI/Etc/TutorialMain");
		_mainAnimator = NGUITools.AddChild(Scene_Game.Get().worldCanvas.gameObject, animatorPrefab).GetComponent<Animator>();
		// Sits 16 units below the zoom marker's local position.
		_mainAnimator.transform.localPosition = Scene_Game.Get().terrain.GetMapObjectByName("TutorialZoomTr").transform.localPosition - new Vector3(0, 16);

		animatorPrefab = Resources.Load<GameObject>("PbPrefabProj/Camera/TransAnimator");
		_cameraAnimator = NGUITools.AddChild(Scene_Game.Get().followCamera.gameObject, animatorPrefab).GetComponent<Animator>();

		animatorPrefab = Resources.Load<GameObject>("PbPrefab/UI/Etc/CenterLabelAnimator");
		// The prefab loaded just above is reused for both the joystick and skill-button
		// indicators; only the joystick copy is scaled to 2.
		_controllerAnimator = NGUITools.AddChild(Scene_Game.Get().controller, animatorPrefab).GetComponent<Animator>();
		_controllerAnimator.transform.localScale = Vector3.one * 2;
		_btnsAnimator = NGUITools.AddChild(Scene_Game.Get().skillButtons[0].gameObject, animatorPrefab).GetComponent<Animator>();
	}

	public override void RefreshGUI()
	{
		Scene_Game.Get().macroPanel.SetActive(false);
		// These call this class's own versions, so the indicators are hidden too; their null
		// checks cover a call before Start has created them.
		SetSkillButtons(false);
		Utility.SetActive(Scene_Game.Get().chattingManager, false);
		Scene_Game.Get().gameTopPanel.SetActive(false);
		SetController(false);
		Scene_Game.Get().waitingPanel.SetActive(false);
		Utility.SetActive(Scene_Game.Get().playersPanel, false);
	}

	/// <summary>
	/// Not an override: calls made in this class land here, run the base version and keep the
	/// joystick indicator's visibility in step with it.
	/// </summary>
	void SetController(bool set)
	{
		base.SetController(set);
		if(_controllerAnimator != null)
			_controllerAnimator.gameObject.SetActive(set);
	}
	void SetSkillButtons(bool set)
	{
		base.SetSkillButtons(set);
		if(_btnsAnimator != null)
			_btnsAnimator.gameObject.SetActive(set);
	}
	public override void HandleMapObjectTouched(MapData.MapObject mapObject)
	{
		// Touches on trigger objects only drive the tutorial while the player is on the human side
		// (not the monsters' enemyTag 1); otherwise the base handling applies.
		if(Constants.EnemyTag.IsHuman(Scene_Game.Get().player.unitInfo.enemyTag))
		{//인간진영
			// On the human side, non-trigger objects are ignored and base handling is skipped.
			if(mapObject.name.StartsWith(TRIGGER_OBJECT_PREF) == false)
				return;
			if(_activatedTriggerList.Contains(mapObject) == true)
				return;
			_activatedTriggerList.Add(mapObject);
			// Disables joystick input so the player can come to rest before TriggerAtStop fires.
			Scene_Game.Get().controller.SetActive(false);
			
			
			Scene_Game.Get().StartCoroutine(TriggerAtStop(mapObject.name.Substring(TRIGGER_OBJECT_PREF.Length)));
		}else
		{//좀비
			base.HandleMapObjectTouched(mapObject);
		}
	}

	// UI_MAIN_SKILL_BTN 또는 UI_MAIN_ARROW_BTN
	public override void HandleClickUI(int uiType)
	{
		switch(uiType)
		{
		// Other uiType values are ignored; there is no null check, so Start must have run.
		case 0:
			_btnsAnimator.gameObject.SetActive(false);
			break;
		case 1:
			_controllerAnimator.gameObject.SetActive(false);
			break;
		}
	}

	public override void HandleShootSkill(int skillID, long targetPlayerId, Vector3 pos, Vector3 dir, bool shootSpecial)
	{
		// Any other skill does nothing here, and the base handler is not called.
		if(skillID == FAKE_ARROW_SKILL)
		{
			HandleNextStep();
		}
	}

	public override void HandleDialogAction(ResourceDialog dialog, int selection)
	{
		base.HandleDialogAction(dialog, selection);
		// A selection of -1 means the dialog's own action is used instead of a choice's action.
		ResourceDialog.Action action = (selection == -1) ? dialog.action : dialog.selections[selection].action;
		if(action == ResourceDialog.Action.NextStep)
		{
			HandleNextStep();
		}
	}

	public override void HandleClientGameEvent(Constants.ClientGameEvent eventID, string[] paramList)
	{
		base.HandleClientGameEvent(eventID, paramList);
		if(eventID == Constants.ClientGameEvent.ANIMATION_END)
		{
			HandleNextStep();
		}else if(eventID == Constants.ClientGameEvent.SET_WARNING)
		{
			// bool.Parse throws if paramList[0] is not true or false.
			_setWarning = bool.Parse(paramList[0]);
			Scene_Game.Get().forceHasAooni = _setWarning;
		}
	}

	IEnumerator TriggerAtStop(string trigger)
	{
		// Waits for the end of the frame, then polls isMoving once per frame until the player
		// stops.
		yield return new WaitForEndOfFrame();
		while(Scene_Game.Get().player.isMoving == true)
		{
			yield return null;
		}
		// A trigger object both plays its animation and advances one step.
		_mainAnimator.SetTrigger(trigger);
		HandleNextStep();
	}


	void HandleNextStep()
	{
		HandleTutorialStep(_step + 1);
	}
	void HandleTutorialStep(int step)
	{
		_step = step;
		switch(step)
		{
		case 1:		// 1016 대화
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1016, true, null);
			}
			break;
		case 2:		// 조이스틱 활성
			{
				SetController(true);
			}
			break;
		case 3:		// 조이스틱 비활성 + 유저 숨기기
			{
				SetController(false);
				Utility.SetActive(Scene_Game.Get().player, false);
			}
			break;
		case 4:		// 1017 대화
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1017, true, null);
			}
			break;
		case 5:
			{
				// Plays an animator trigger; the next step waits for one of the four inputs.
				_mainAnimator.SetTrigger(Module1.pp<string>(2739885527u));
			}
			break;
		case 6:		// 1018 대화 + 유저 보이기
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1018, true, null);
				Utility.SetActive(Scene_Game.Get().player, true);
				// Clears the camera target before the player is moved to a named map object.
				Scene_Game.Get().followCamera.SetTarget(null);
				Scene_Game.Get().player.gamePosition = Utility.ToGamePos(Scene_Game.Get().terrain.GetMapObjectByName(Module1.pq<string>(2160893170u)).transform.localPosition);
			}
			break;
		case 7:		// 조이스틱 활성
			{
				SetController(true);
			}
			break;
		case 8:		// 조이스틱 비활성 + 유저 숨기기
			{
				SetController(false);
				Utility.SetActive(Scene_Game.Get().player, false);
			}
			break;
		case 9:		// 표창 발사 위치 지정
			{
				// Gives the player the fake arrow, whose shot is what advances from this step.
				EquipSkill(FAKE_ARROW_SKILL, -1);
				SetSkillButtons(true);
			}
			break;
		case 10:
			{
				SetSkillButtons(false);
				_mainAnimator.SetTrigger(Module1.ps<string>(253567614u));
			}
			break;
		case 11:		// 1019 대화
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1019, true, null);
			}
			break;
		case 12:
			{
				_mainAnimator.SetTrigger(Module1.pp<string>(2739885527u));
			}
			break;
		case 13:		// 1020 대화 + 유저 보이기
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1020, true, null);
				Utility.SetActive(Scene_Game.Get().player, true);
				Scene_Game.Get().followCamera.SetTarget(null);
				Scene_Game.Get().player.gamePosition = Utility.ToGamePos(Scene_Game.Get().terrain.GetMapObjectByName(Module1.po<string>(1088696442u)).transform.localPosition);
			}
			break;
		case 14:
			{
				SetController(true);
				EquipSkill(100, -1);
				SetSkillButtons(true);
			}
			break;
		case 15:		// 조이스틱 비활성
			{
				SetController(false);
				SetSkillButtons(false);
			}
			break;
		case 16:		// 1021 대화
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1021, true, null);
			}
			break;
		case 17:
			{
				_mainAnimator.SetTrigger(Module1.ps<string>(253567614u));
				Utility.SetActive(Scene_Game.Get().player, false);
			}
			break;
		case 18:		// 1022 대화
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1022, true, null);
			}
			break;
		case 19:
			{
				_mainAnimator.SetTrigger(Module1.pp<string>(2739885527u));
			}
			break;
		case 20:		// 1023 대화
			{
				Scene_Game.Get().npcDialog.ShowClientDialog(1023, true, null);
			}
			break;
		case 21:
			{
				_mainAnimator.SetTrigger(Module1.po<string>(1194421434u));
			}
			break;
		case 22:		// 두창 변신
			{
				_cameraAnimator.SetTrigger(Module1.ps<string>(253567614u));
				// The player's current unit info is edited to the infected unit id with enemyTag 1
				// and applied through HandleTUnit, so later touches are checked against the new
				// tag.
				TUnit new_tUnit = Scene_Game.Get().player.unitInfo;
				new_tUnit.@base.dataID = PLAYER_UNIT_ZOMBIE;
				new_tUnit.enemyTag = 1;
				Scene_Game.Get().player.HandleTUnit(new_tUnit, true);
				Scene_Game.Get().player.gamePosition = Utility.ToGamePos(Scene_Game.Get().terrain.GetMapObjectByName(Module1.po<string>(1886539769u)).transform.localPosition);
				Utility.SetActive(Scene_Game.Get().player, true);
				Scene_Game.Get().player.SetTransparent(false, false);
				Scene_Game.Get().followCamera.SetTarget(null);
			}
			break;
		case 23:
			{
				SetController(true);
				EquipSkill(900, -1);
				SetSkillButtons(true);
				Scene_Game.Get().ShowCenterLabel(string.Format(Module1.po<string>(2452407616u), LocalizerUtility.Localized(Module1.pp<string>(3997990005u))));
			}
			break;
		case 24:		// 튜토리얼 끝 나감
			{
				// Clears the terrain's map cache before returning to the lobby.
				Scene_Game.Get().terrain.ResetMapCash();
				AwesomeSceneManager.Get().LoadLobby(false);
			}
			break;
		}
	}
}
