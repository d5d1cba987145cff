using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Scene_Game : Scene_Base {
	/// <summary>
	/// Dispatches numbered in-play events; param holds the event's integer arguments, and most
	/// cases index into it without checking its length, so a short list throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	private void HandleFireCustomEvent(int type, List<int> param) {
		switch (type) {
		case 1:
			AudioController.Play("");
			if (LadderObserve)
			{
				_switchPointPanel.KillSwitch(param[0]);
			}
			break;
		case 2:
			AudioController.Play("");
			break;
		case 4:
			ShowCritical();
			break;
		case 7:
			showZombieAttack();
			break;
		case 13:
			AudioController.Play("");
			break;
		case 14:
			AudioController.Play("");
			break;
		case 16:
			if (param.Count > 0)
			{
				MovableUnit respawnUnit = GetUnitByID(param[0]);
				// As in events 20, 40 and 57, a unit that is not here is skipped.
				if (respawnUnit != null && !respawnUnit.CannotSurvive)
				{
					respawnUnit.SuccessRespawn();
				}
			}
			break;
		case 19:
			if (param.Count > 0)
			{
				MovableUnit tryUnit = GetUnitByID(param[0]);
				if (tryUnit != null)
				{
					tryUnit.OnTryRespawn();
				}
			}
			break;
		case 20:
			if (param.Count > 0)
			{
				MovableUnit bombUnit = GetUnitByID(param[0]);
				if (bombUnit != null)
				{
					bombUnit.ReadyToBomb();
				}
			}
			break;
		case 21:
			zombieTrigger.Play();
			break;
		case 22:
			StartDefense2BossOutro();
			break;
		case 23:
			OnDefense2IntroEnd(true);
			break;
		case 24:
			OnDefense2OutroEnd(true);
			break;
		case 25:
			AudioController.Play("");
			break;
		case 26:
			if (StoryModeConstants.IsDF2EP2Stage2(terrain.dataID))
			{
				if (param[0] == 1)
				{
					OnDefense2Ep2Stage2End(false);
				}
			}
			break;
		case 27:
			if (StoryModeConstants.IsDF2EP2Stage5(terrain.dataID))
			{
				int skillID = param[0];
				if (skillID == 1270)
				{
					StartCoroutine(SetEP2BossBerserk());
				}
				else if (skillID >= 1210 && skillID < 1230)
				{
					// Only one warning coroutine runs at a time: the previous one is stopped
					// before the new one starts, and event 32 shares this same handle, so either
					// event cancels the other.
					if (_beforeWarn != null)
					{
						StopCoroutine(_beforeWarn);
					}
					_beforeWarn = StartCoroutine(ShowBossAttackRoute(skillID));
				}
			}
			break;
		case 28:
			if (StoryModeConstants.IsDF2EP2Stage5(terrain.dataID))
			{
				// param[0] and param[1] index the two dimensions of _warnings, so both must lie
				// within its bounds.
				Animator warning = _warnings[param[0], param[1]];
				if (warning != null)
				{
					warning.SetTrigger("");
				}
			}
			break;
		case 30:
			AudioController.Play("");
			break;
		case 31:
			AudioController.Play("");
			break;
		case 32:
			if (_beforeWarn != null)
			{
				StopCoroutine(_beforeWarn);
			}
			_beforeWarn = StartCoroutine(ShowIceWallWarning(param[0]));
			break;
		case 33:
			refresh();
			break;
#if LEFT_OUT_TRANSPLANT
		case 34:
		{
			Panel_Input_Alert panel_Input_Alert = GameManager.Get().showAlert(LocalizerUtility.Localized("title129"), Panel_Alert.ButtonType.INPUT, delegate(bool yes, string inputText)
			{
				if (yes)
				{
					// Both sides are upper-cased, so the typed confirmation matches regardless of
					// letter case.
					if (inputText.ToUpper() == LocalizerUtility.Localized("title130").ToUpper())
					{
						GameManager.Get().Out();
						GameManager.Get().StopOffline();
						GameManager.Get().ReplaceScene("Scene_Login");
					}
					else
					{
						GameManager gameManager = GameManager.Get();
						string message = LocalizerUtility.Localized("title131");
						Panel_Alert.ButtonType buttonType = Panel_Alert.ButtonType.YESNO;
						Panel_Alert.Callback callback = delegate
						{
							GameManager.Get().Out();
							GameManager.Get().StopOffline();
							GameManager.Get().ReplaceScene("Scene_Login");
						};
						MonoBehaviour[] activePanel = GameManager.Get().activePanel;
						// The follow-up alert is attached to the first active panel when one
						// exists, otherwise it gets null.
						gameManager.showAlert(message, buttonType, callback, null, (activePanel == null || activePanel.Length == 0) ? null : GameManager.Get().activePanel[0]);
					}
				}
			}) as Panel_Input_Alert;
			panel_Input_Alert.title = LocalizerUtility.Localized("");
			break;
		}
#endif
		case 35:
			if (StoryModeConstants.IsDF2EP3Stage1(terrain.dataID))
			{
				OnDefense2Ep3Stage1CameraSetting(param[0], param[1]);
			}
			break;
		case 36:
			if (StoryModeConstants.IsDF2EP3Stage1(terrain.dataID))
			{
				progressPanel.Set(true, (float)param[0], (float)param[1], 0);
			}
			break;
		case 37:
			if (StoryModeConstants.IsDF2EP3Stage2(terrain.dataID))
			{
				if (_djSkillCoroutine != null)
				{
					StopCoroutine(_djSkillCoroutine);
				}
				_djSkillCoroutine = StartCoroutine(ShowDJBossSKill(param[0], param[1]));
			}
			break;
		case 38:
			if (StoryModeConstants.IsDF2EP3Stage3(terrain.dataID))
			{
				UseHarleyQuinnSkill(param[0], param[1]);
			}
			break;
		case 39:
			if (StoryModeConstants.IsDF2EP3Stage4(terrain.dataID))
			{
				UseSamuelSkill(param[0], param[1]);
			}
			break;
		case 40:
			// A unit ID of -1 targets the local player instead of looking up a unit.
			if (param[0] != -1)
			{
				MovableUnit survivalUnit = GetUnitByID(param[0]);
				if (survivalUnit != null)
				{
					// Convert.ToBoolean treats any nonzero value as true.
					survivalUnit.CannotSurvive = Convert.ToBoolean(param[1]);
				}
			}
			else
			{
				player.CannotSurvive = Convert.ToBoolean(param[1]);
			}
			break;
		case 41:
			// Both flags are set before the credits coroutine starts, so anything it checks
			// already sees them.
			_mustLeaveAtResult = true;
			_duringCredits = true;
			StartCoroutine(ShowCredits());
			break;
		case 42:
			roundResultPanel.Show(param[0], param[1], param[2]);
			break;
		case 43:
			// The type check guards the cast; a mode number of 36 with a different manager does
			// nothing.
			if (room.mode == 36 && room.modeManager is ModeManager36)
			{
				ModeManager36 preyManager = room.modeManager as ModeManager36;
				// The arguments are passed in reverse order, param[1] first.
				preyManager.SetPreyPredator(param[1], param[0]);
			}
			break;
		case 44:
			if (room.mode == 36)
			{
				if (room.modeManager is ModeManager36)
				{
					ModeManager36 smellManager36 = room.modeManager as ModeManager36;
					smellManager36.UseSmellItem(param[0], param[1]);
				}
			}
			else if (room.mode == 37)
			{
				if (room.modeManager is ModeManager37)
				{
					ModeManager37 smellManager37 = room.modeManager as ModeManager37;
					smellManager37.AddSmellTarget(param[0], param[1]);
				}
			}
			break;
		case 45:
			// Lights the first param[0] of the five speed-stack markers; 0 or less hides all, and
			// 5 or more shows all.
			for (int i = 0; i < 5; i++)
			{
				NNNSpeedStack[i].SetActive(param[0] > i);
			}
			break;
		case 47:
			// param[0] is added straight to the room timer, so a negative value shortens it.
			room.timer += param[0];
			StartCoroutine(ShowTimerBonus(LocalizerUtility.Localized(string.Format("", param[1]))));
			break;
		case 48:
		{
			ResourceSkill skill = ResourceManager.Get().getSkillByID(1480);
			// The effect is raised 0.5 on z from the converted position, for example (3, 4)
			// becomes its client position plus (0, 0, 0.5).
			Vector3 vector = Utility.ToClientPos(new Vector3(param[0], param[1])) + new Vector3(0f, 0f, 0.5f);
			Animator component = ShowEffect(skill, player, null, vector).GetComponent<Animator>();
			if ((bool)component)
			{
				// Random.Range with int bounds excludes the upper bound, so this picks 0 to 8.
				string trigger = string.Format("", UnityEngine.Random.Range(0, 9));
				component.SetTrigger(trigger);
			}
			break;
		}
		case 49:
			GameManager.Get().valentineMineral = param[0];
			break;
		case 50:
		{
			escapePanel.SetUI(param);
			// The secret mark is set only when the first two params are exactly 0 and 2.
			bool secretMark = param[0] == 0 && param[1] == 2;
			ModeManager37 markManager = room.modeManager as ModeManager37;
			if (markManager != null)
			{
				markManager.SetSecretMark(secretMark);
			}
			if (secretMark)
			{
				AudioController.Play("");
			}
			break;
		}
		case 51:
			escapePanel.ShowUI(Convert.ToBoolean(param[0]));
			break;
		case 52:
			SetInGameObserver(Convert.ToBoolean(param[0]));
			break;
		case 53:
		{
			ModeManager18 bgmManager = room.modeManager as ModeManager18;
			if (bgmManager != null)
			{
				bgmManager.bgmSetted = param[0] == 1;
			}
			break;
		}
		case 54:
			AddPrefabToCamera();
			break;
		case 55:
			AudioController.Play("");
			break;
		case 56:
			AudioController.Play("");
			break;
		case 57:
		{
			MovableUnit closetUnit = GetUnitByID(param[0]);
			if (closetUnit != null)
			{
				closetUnit.SetClosetEffect(param[1] == 1);
			}
			break;
		}
		case 58:
			npcDialog.ShowClientDialog(param[0], true, null);
			break;
		case 60:
			PlayAnimation(param[0]);
			if (room.mode == 41)
			{
				_isDuringDefense2Outro = true;
				// In mode 41 the animation just started is kept as the outro, so the outro state
				// follows it.
				OutroAnim = _playingAnimPrefab;
			}
			break;
		case 62:
			// The item reward expects exactly two params, an item ID and an amount; any other
			// count is ignored.
			if (param.Count == 2)
			{
				ResourceItem item = ResourceManager.Get().getItemByID(param[0]);
				if (item != null)
				{
					singleGotItem.GotItem(item, param[1]);
				}
			}
			break;
		case 63:
			singleGotItem.GotTrophy();
			break;
		case 64:
			SingleSaveData.Show(true);
			AudioController.Play("");
			break;
		case 66:
			singleGameLoadData.OnShow(Convert.ToBoolean(param[0]));
			SingleGamePanelPanel.OnShow(Convert.ToBoolean(param[0]), param[1]);
			break;
		case 67:
			player.SetMoveByOther(Convert.ToBoolean(param[0]));
			break;
		case 68:
			player.SetFixedDirection(Convert.ToBoolean(param[0]), param[1], param[2]);
			break;
		case 70:
			// The panel is created once and reused, parented under the top-right anchor at a fixed
			// offset.
			if (halloweenBossPanel == null)
			{
				GameObject panelPrefab = Resources.Load<GameObject>("");
				halloweenBossPanel = UnityEngine.Object.Instantiate<GameObject>(panelPrefab).GetComponent<Panel_HalloweenRaidInfo>();
				Transform panelTransform = halloweenBossPanel.transform;
				panelTransform.SetParent(commonTopRight.transform);
				panelTransform.localPosition = new Vector3(-350f, -115f);
				panelTransform.localScale = Vector3.one;
			}
			// An empty param list marks the raid as failed instead of initializing the panel.
			if (param.Count != 0)
			{
				halloweenBossPanel.Init(param[0], param[1]);
				Utility.SetActive(halloweenBossPanel, true);
			}
			else
			{
				halloweenBossPanel.SetFailure();
			}
			break;
		}
	}

	/// <summary>
	/// Applies every SwitchByTouch effect of the touched tile in list order; a tile with several
	/// such effects changes once for each.
	/// </summary>
	private void HandleEventTouched(Terrain2D.ItemTile itemtile) {
		for (int i = 0; i < itemtile.data.effects.Count; i++) {
			ResourceItemTile.Effect effect = itemtile.data.effects[i];
			if (effect.type == ResourceItemTile.EffectType.SwitchByTouch) {
				terrain.ChangeItemTile(itemtile, effect);
			}
		}
	}
}
