/*
 * Rebuilds the game scene's HUD from the room's current mode and state, the local player, the
 * room's player record and scene flags such as _observerMode, _observeAtDead, _plazaUIPanelOn,
 * isDuringEffect and _duringCredits. Most steps switch a widget on or off, and several later steps
 * read the active state of widgets set earlier in the same call, so the order of the steps
 * matters. It also rewrites the room labels, restores the saved control layout, clears
 * _observerMode while the room is waiting and finishes by calling room.RefreshGUI.
 */
using UnityEngine;

public partial class Scene_Game : Scene_Base
{
	public void refresh()
	{
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		// Every mode except 18 sets notPlaza, which gates the in-game panel, the player list
		// refresh and the ping refresh.
		bool notPlaza = room.mode != 18;
		Utility.SetActive(rpgPanel, room.mode == 18 && !GameManager.Get().BJModeLevel1);
		Utility.SetActive(controllerCircle, GameManager.Get().ControllerCenterCircleEnabled);
		startLoadPanel.SetActive(false);
		Utility.SetActive(inventoryPanel, active: false);
		Utility.SetActive(gameTopPanelSprite, room.mode != 39);
		roundLabel.gameObject.SetActive(room.mode != 39);
		Utility.SetActive(singleStoryMenuButton, room.mode == 39);
		if (room.state == Room.State.WAITING)
		{
			zombieAttackSprite.gameObject.SetActive(value: false);
		}
		if (room.state == Room.State.FINAL_READY)
		{
			gameResultPanel.show(this, false);
		}
		if (room.state == Room.State.GAME_WILL_END || room.state == Room.State.GAME_END)
		{
			panel_medicSuccess.SetActive(false);
			ShowRespawnSuccessUI(false);
		}
		Utility.SetActive(inGamePanel, notPlaza && !isDuringEffect && !_duringCredits && !GameManager.Get().BJModeLevel1);
		Utility.SetActive(commonPanel, !Utility.IsActive((MonoBehaviour)npcDialog) && !isDuringEffect && !GameManager.Get().BJModeLevel1);
		if (room.state == Room.State.WAITING && room.mode != 11)
		{
			// While waiting, mode 11 gets the bare room name like every other state; any title is
			// then appended to whichever name was chosen.
			nameLabel.text = string.Format("{0} {1}", LocalizerUtility.Localized("room_name_label"), room.name);
		}
		else
		{
			nameLabel.text = room.name;
		}
		if (!string.IsNullOrEmpty(room.troom.title))
		{
			nameLabel.text += string.Format("{0} {1}", LocalizerUtility.Localized("room_title_label"), room.troom.title);
		}
		if (room.mode == 18)
		{
			plazaMapInfoLabel.text = string.Format("{0} ({1}/{2})", room.name, (int)room.troom.numOfPlayers, (int)room.troom.maxPlayer);
		}
		modeLabel.text = string.Format("{0} - {1}/{2}명", Localizer.GetModeName(room.mode), (int)room.troom.numOfPlayers, (int)room.troom.maxPlayer);
		// The button sits left of the mode label by its width; with a label width of 200 the x
		// position is -105 - 200 - 69 = -374.
		makePublicButton.transform.localPosition = new Vector3(-105f - modeLabel.width - 69f, -32f);
		if (notPlaza)
		{
			refreshPlayerList(true);
		}
		if (room.myTPlayer.game.role == 4 && !GameManager.Get().BJModeLevel1 && room.mode != 41)
		{
			Utility.SetActive(defense2Fireman, true);
			defense2Fireman.value = 1f;
		}
		else
		{
			Utility.SetActive(defense2Fireman, false);
		}
		customExitButton.SetActive(room.state == Room.State.START && room.mode == 13 || _observerMode);
		startGameButton.SetActive(room.state == Room.State.WAITING && room.troom.masterPlayerID == myPlayer.id && room.mode != 11 && room.mode != 12);
		secondStartButton.SetActive(room.mode == 12);
		// Invite and make-public read the start button's state set just above, so they only appear
		// to the room master in a waiting room; make-public also needs a non-empty room secret.
		inviteGameButton.SetActive(Utility.IsActive(startGameButton));
		makePublicButton.SetActive(Utility.IsActive(startGameButton) && !string.IsNullOrEmpty(room.troom.secret));
		titlePanel.SetActive(room.state == Room.State.WAITING || room.state == Room.State.IN_QUEUE || room.state == Room.State.IN_QUEUE_SOON);
		// Exit and the map name label read titlePanel's state from the previous line; exit is
		// hidden while in queue even though the title panel shows.
		exitButton.SetActive(titlePanel.gameObject.activeSelf && room.state != Room.State.IN_QUEUE);
		Utility.SetActive(mapNameLabel, !titlePanel.gameObject.activeSelf);
		gameTopPanel.SetActive(room.isStarted);
		recordLabel.gameObject.SetActive(!(room.mode == 22 || room.mode == 37 || room.mode == 41));
		playersPanel.gameObject.SetActive(room.mode != 12 && room.mode != 11);
		playersPanelParentBoxCollider.enabled = room.mode != 12;
		if (room.state == Room.State.WAITING)
		{
			// Clearing observer mode here happens before the observer view and control checks
			// below, so those see the cleared value.
			_observerMode = false;
		}
		SetInGameObserver((_observerMode || _observeAtDead) && !LadderObserve);
		// The controller and every skill button share this one flag.
		bool controlsEnabled = !(_observerMode || _observeAtDead || _plazaUIPanelOn);
		controller.SetActive(controlsEnabled);
		for (int i = 0; i < skillButtons.Length; i++)
		{
			Utility.SetActive(skillButtons[i], controlsEnabled);
		}
		Utility.SetActive(chattingManager, !(_observerMode || _plazaUIPanelOn || isDuringEffect || GameManager.Get().BJModeLevel1 || Utility.IsActive((MonoBehaviour)npcDialog)));
		// Reads chattingManager's state set on the previous line, so the macro panel never shows
		// without chat.
		macroPanel.SetActive(room.mode != 12 && room.mode != 18 && !GameManager.Get().BJModeLevel1 && !_observerMode && !_duringCredits && Utility.IsActive((MonoBehaviour)chattingManager));
		// The buff panel y is 0 by default, 70 in mode 18 and -120 whenever the mission widget is
		// active, which overrides mode 18; the mission widget is first hidden if the game has not
		// started.
		float buffPanelY = 0f;
		if (room.mode == 18)
		{
			buffPanelY = 70f;
		}
		if (!room.isStarted)
		{
			Utility.SetActive(defense2Mission, false);
		}
		if (Utility.IsActive((MonoBehaviour)defense2Mission))
		{
			buffPanelY = -120f;
		}
		_buffPanel.transform.localPosition = new Vector3(_buffPanel.transform.localPosition.x, buffPanelY);
		_specialActionButton.gameObject.SetActive(GameManager.Get().ActionEnabled && !(_observerMode || _observeAtDead || _plazaUIPanelOn || Constants.Mode.IsTutorialMode(room.mode)));
		if (!Utility.IsActive((MonoBehaviour)_specialActionButton))
		{
			// Hiding the special action button also closes its list so no list is left open
			// without its button.
			Utility.SetActive(specialActionList, value: false);
		}
		_plazaContentsButton.gameObject.SetActive(Constants.Mode.IsPlazaContentsMode(room.mode) && !_plazaUIPanelOn);
		// The plaza panel is reset with its button icon and hidden when it is already inactive,
		// when the mode has no plaza contents, or when _plazaUIPanelOn is set.
		if (!Utility.IsActive((MonoBehaviour)_plazaUIPanel) || !Constants.Mode.IsPlazaContentsMode(room.mode) || _plazaUIPanelOn)
		{
			_plazaUIPanel.Reset(_plazaBtnIcon);
			Utility.SetActive(_plazaUIPanel, value: false);
		}
		ShowScreenshotButton(showIfProper: true);
		// Indices 0 to 2 match the controller and the first two skill buttons to the
		// Panel_ControllerSetting key and default arrays, so skillButtons needs at least two
		// entries.
		GameObject[] layoutTargets = new GameObject[] { controller, skillButtons[0].gameObject, skillButtons[1].gameObject };
		for (int i = 0; i < 3; i++)
		{
			// Saved PlayerPrefs positions and scales win; the defaults apply only when no value is
			// stored under the key.
			layoutTargets[i].transform.localPosition = new Vector3(PlayerPrefs.GetFloat(Panel_ControllerSetting.keyPosX[i], Panel_ControllerSetting.posDefault[i].x), PlayerPrefs.GetFloat(Panel_ControllerSetting.keyPosY[i], Panel_ControllerSetting.posDefault[i].y));
			float scale = PlayerPrefs.GetFloat(Panel_ControllerSetting.keyScale[i], Panel_ControllerSetting.scaleDefault[i]);
			// Scale is applied to x and y alike, with z kept at 1.
			layoutTargets[i].transform.localScale = new Vector3(scale, scale, 1f);
		}
		selectMapPanel.SetActive(room.mode == 12);
		customMapPanel.SetActive(room.mode == 12);
		if (notPlaza)
		{
			refreshPings();
		}
		UpdateGameSetting();
		skill0_Seal_Icon.SetActive(value: false);
		skill1_Seal_Icon.SetActive(value: false);
		observationPanel.Reload();
		Utility.SetActive(observationPanel, room.state == Room.State.WAITING && !Constants.Mode.IsPlazaContentsMode(room.mode) && room.mode != 12);
		ingameObserverCountLabel.text = string.Format("{0} {1}", room.troom.observers.Count, LocalizerUtility.Localized("observer_count_label"));
		// The observer count shows once the state's numeric value is 2 or more and there is at
		// least one observer, but not during ladder observing.
		ingameObserverCountPanel.SetActive(!LadderObserve && room.state >= 2 && room.troom.observers.Count > 0);
		rankingPanel.SetActive(room.mode == 26 && room.isStarted);
		_skipCreditsBtn.SetActive(_duringCredits || room.modeManager.EnableSkipBtn());
		if (LadderObserve)
		{
			Utility.SetActive(_switchPointPanel, value: true);
			if (room.state == Room.State.GAME_END)
			{
				// Game end resets the switch point panel and round end calls its round-end
				// handling; other states leave it as it is.
				_switchPointPanel.Reset();
			}
			else if (room.state == Room.State.ROUND_END)
			{
				_switchPointPanel.RoundEnd();
			}
		}
		else
		{
			Utility.SetActive(_switchPointPanel, value: false);
		}
		if ((room.mode == 3 || room.mode == 33) && room.state != Room.State.IN_QUEUE)
		{
			Utility.SetActive(matchingTimer, value: false);
		}
		// The room refreshes its own GUI last, after all scene widgets are set.
		room.RefreshGUI();
	}
}
