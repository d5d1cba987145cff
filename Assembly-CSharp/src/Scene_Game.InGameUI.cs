/*
 * Handles the game scene's in-game UI. It stores the macro slot, shows or hides the player list,
 * and drives the injury, death and medic panels. It also shows the room-settings button and steps
 * the spectator camera through players and fixed points. Opening the tent or pet panel turns off
 * _enableController. Server requests (weapon upgrade, pet unsummon, ride off) each take a packet
 * from Utility.GetPacket, set its type, append one request object and send it through
 * ClientManager.SendPacket.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using lesiam;

public partial class Scene_Game : Scene_Base
{	
	/// <summary>
	/// Saves lastMacroSlot to PlayerPrefs and clears the three press timestamps so a press recorded
	/// under the old slot does not carry over. It then shows the new slot's name and labels;
	/// GetMacroStrings must return at least three entries or the label loop throws.
	/// </summary>
	public void MacroSlotChange() {
		PlayerPrefs.SetInt(Module1.po<string>(1348555502u), lastMacroSlot);
		for (int i = 0; i < 3; i++) {
			macroPushedAts[i] = 0;
		}
		string name = MacroManager.get().GetMacroName(lastMacroSlot);
		List<string> str = MacroManager.get().GetMacroStrings(lastMacroSlot);
		macroSlotName.text = name;
		for (int i = 0; i < 3; i++) {
			macroButtons[i].text = str[i];
		}
	}
	
	public void showZombieAttack() {
		Utility.SetActive(zombieAttackSprite, true);
		UITweener[] twns = zombieAttackSprite.GetComponents<UITweener>();
		for (int i = 0; i < twns.Length; i++) {
			UITweener t = twns[i];
			t.enabled = true;
			t.ResetToBeginning();
			t.PlayForward();
		}
		
		StartCoroutine(hideZombieAttackSoon());		
	}
	
	public IEnumerator hideZombieAttackSoon() {
		yield return new WaitForSeconds(1.0f);
	}
	
	public void ToggleRedPanel() {
		ToggleRedPanel(false);
	}

	/// <summary>
	/// Does nothing unless hiding the player list is enabled. A true _redPanelToggle means the list
	/// is hidden and this call shows it: x slides from 100 to 500 and alpha goes from 0 to 1. A
	/// false toggle reverses both. forceDontAnimate skips the tweens but still sets the final alpha
	/// at once.
	/// </summary>
	public void ToggleRedPanel(bool forceDontAnimate)
	{
		if (!GameManager.Get().HidePlayerListEnabled) {
			return;
		}
		
		if (_redPanelToggle)
		{
			if (GameManager.Get().HidePlayerListAnimationEnabled && !forceDontAnimate)
			{
				TweenPosition twp = playersPanelTweenPosition;
				twp.ResetToBeginning();
				twp.from = new Vector3(100, -10, 0);
				twp.to = new Vector3(500, -10, 0);
				twp.PlayForward();
				
				TweenAlpha twa = playersPanelTweenAlpha;
				twa.ResetToBeginning();
				twa.from = 0;
				twa.to = 1;
				twa.PlayForward();
			}
			playersPanel.alpha = 1;
		}
		else
		{
			if (GameManager.Get().HidePlayerListAnimationEnabled && !forceDontAnimate)
			{
				TweenPosition twp = playersPanelTweenPosition;
				twp.ResetToBeginning();
				twp.from = new Vector3(500, -10, 0);
				twp.to = new Vector3(100, -10, 0);
				twp.PlayForward();
				
				TweenAlpha twa = playersPanelTweenAlpha;
				twa.ResetToBeginning();
				twa.from = 1;
				twa.to = 0;
				twa.PlayForward();
			}
			playersPanel.alpha = 0;
		}
		
		// Flipped after either branch, so each call takes the other branch from the last one.
		_redPanelToggle = !_redPanelToggle;
	}

	public void DoUpgrade()
	{
		Packet pk = Utility.GetPacket();
		pk.SetType(Packet.Type.WEAPON_UPGRADE);
		WeaponUpgrade upgrade = MakeUpgradeInfo();
		Utility.AppendValue(pk, upgrade);
		ClientManager.SendPacket(pk, true);
		// Clears the dialog wait flag once the upgrade request built by MakeUpgradeInfo has been
		// sent.
		npcDialog.isDialogWait = false;
	}

	public void CloseUpgrade()
	{
		Utility.SetActiveNGUI(upgradePanel, false);
	}

	public void SetSkillBtn(bool set) {
		this._enableSkillBtn = set;
	}

	public void SetController(bool set)
	{
		this._enableController = set;
		if(!set)
		{
			// Setting -1 drops any key held when control was taken away, so it does not stay
			// pressed.
			GameManager.Get().controller.clickingKey = -1;
		}
	}

	public void ShowDeadUI(bool set) {
		Utility.SetActive(panel_dead, set);
	}

	/// <summary>
	/// Returns early if the panel is already in the requested state, and on maps whose
	/// cannotSurvive is set, so the panel never shows there. While it is up, chat depth rises from
	/// 110 to 1000 and each scroll view from 120 to 1010, so the views stay 10 above the chat
	/// panel.
	/// </summary>
	public void ShowInjuryUI(bool set) {
		if (Utility.IsActive(panel_injury) == set) {
			return;
		}
		
		ResourceMap map = ResourceManager.Get().getMapByID(terrain.dataID);
		if (map.cannotSurvive) {
			return;
		}
		
		Utility.SetActive(panel_injury, set);
		chattingManager.GetComponent<UIPanel>().depth = set ? 1000 : 110;

		if (chattingManager.ingameChatDefault != null) {
			chattingManager.ingameChatDefault.scrollViewSmall.GetComponent<UIPanel>().depth = set ? 1010 : 120;
			chattingManager.ingameChatDefault.scrollViewMedium.GetComponent<UIPanel>().depth = set ? 1010 : 120;
			chattingManager.ingameChatDefault.scrollViewBig.GetComponent<UIPanel>().depth = set ? 1010 : 120;
		}
	}

	public void ShowRespawnSuccessUI(bool set) {
		Utility.SetActive(panel_respawnSuccess, set);
	}
	
	public void ShowMedicSuccessUI(bool set) {
		Utility.SetActive(panel_medicSuccess, set);
		
		if (!StoryModeConstants.IsDF2EP3Stage1(terrain.dataID)) {
			// The camera goes back to the local player on every stage except the one this check
			// names.
			followCamera.SetTarget(player.gameObject);
		}
	}

	public void OnClickGameSetting() {
		lesiam.TRoom troom = GameManager.Get().room.troom;
		// Only the host can open settings, and only when roomType is 0.
		if (troom.hostID != GameManager.Get().myPlayer.id) { return; }
		if(troom.roomType == 0) {
			_gameSettingPanel.Show();
		}	
	}

	public void OnClickReportButton() {
		_reportPanel.Show(1);
	}

	/// <summary>
	/// The button is hidden unless the room is in WAIT or READY, not in a plaza contents mode and
	/// not mode 12. A mapID of -1 has no map entry and gets a fixed sprite and label.
	/// </summary>
	public void UpdateGameSetting() {
		
		if (room.state != RoomState.WAIT && room.state != RoomState.READY) {
			Utility.SetActive(_gameSettingButton, false);
			return;
		}
		
		if (Constants.Mode.IsPlazaContentsMode(room.mode)) {
			Utility.SetActive(_gameSettingButton, false);
			return;
		}
		
		if (room.mode == 12) {
			Utility.SetActive(_gameSettingButton, false);
			return;
		}
		
		Utility.SetActive(_gameSettingButton, true);
		
		_mapImage.atlas = DataManager.get().gameSettingAtlas;
		ResourceMap map = ResourceManager.Get().getMapByID(room.troom.mapID);

		if (map != null) {
			_mapImage.spriteName = "map_"+ map.theme;
			// gameType 25 shows the map's own localized name; other types build the label key from
			// the map theme.
			if (room.troom.gameType == 25) {
				_mapNameText.text = LocalizerUtility.Localized(map.name);
			} else {
				_mapNameText.text = LocalizerUtility.Localized(Module1.pp<string>(2126775602u) + map.theme);
			}
		} else if (room.troom.mapID == -1) {
			_mapImage.spriteName = Module1.po<string>(2188740451u);
			_mapNameText.text = LocalizerUtility.Localized(Module1.pr<string>(446422212u));
		}
		
		int round = room.troom.round;

		// Mode 22 shows a difficulty sprite instead of the round text; for example df2Difficulty 2
		// gives the sprite "cche_2".
		if (map != null && room.mode == 22) {
			Utility.SetActive(_roundText, false);
			Utility.SetActive(_mapDifficulty, true);
			
			_mapDifficulty.spriteName = "cche_"+map.df2Difficulty;
			_mapDifficulty.MakePixelPerfect();
		} else {
			Utility.SetActive(_roundText, true);
			Utility.SetActive(_mapDifficulty, false);
			
			// Rounds 7 and 100 both display the number 4 with a different localized suffix. Any
			// other round shows its own number, so round 3 shows "3".
			if (round == 7 || round == 100) {
				_roundText.text = string.Format(4 + Module1.pr<string>(681123048u) + LocalizerUtility.Localized(Module1.pp<string>(703691553u)));
			} else {
				_roundText.text = string.Format(round + Module1.pr<string>(681123048u) + LocalizerUtility.Localized(Module1.pp<string>(1700140263u)));
			}
		}
	}

	public void SetGrayscale(bool set) {
		_showGrayscale = set;
	}

	public void OnBonustime() {
		Utility.SetActive(_bonusTime, true);
		
		_bonusTime.Play();
	}
	
	/// <summary>
	/// Skipped during a camera move effect. Starting at _observeTargetIndex it tries at most one
	/// pass over the player list, stepping past players with no unit or a cleared unit. With 3
	/// players, a cleared index 1 and a live index 2, the camera moves to index 2. If no player
	/// qualifies, the index steps Count times, ends where it began, and the target is left
	/// unchanged.
	/// </summary>
	private void SetCameraToTarget() {

		if (this._duringCameraMoveEffect) {
			return;
		}
		
		for (int i = 0; i < room.troom.players.Count; i++) {
			TPlayer p = room.troom.players[_observeTargetIndex];
			MovableUnit unit = GetUnitByPlayerID(p.id);

			if (unit != null && !unit.Contains(UnitState.UNIT_STATE_CLEARED, true)) {
				followCamera.SetTarget(unit.gameObject);
				break;
			}
			SetObserveIndexNext();
		}
		refreshPlayerList(false);
	}
	
	public void OnClickNextObserve() {
		SetObserveIndexNext();
		SetCameraToTarget();
	}
	
	
	private void SetObserveIndexNext() {
		_observeTargetIndex++;
		
		if (_observeTargetIndex >= room.troom.players.Count) {
			_observeTargetIndex = 0;
		}
	}
	
	private IEnumerator ObserveInit() {
		// Waits 1.6 seconds before picking the first target.
		yield return new WaitForSeconds(1.6f);
		
		SetCameraToTarget();
	}

	private void ObserveNextCatchSwitch() {
		// An empty list of positions leaves the camera alone; otherwise the index wraps back to 0
		// after the last entry.
		if (catchSwitchPos.Length == 0) {
			return;
		}

		_catchSwitchIdx++;
		
		if (_catchSwitchIdx >= catchSwitchPos.Length) {
			_catchSwitchIdx = 0;
		}

		followCamera.SetFix(true, catchSwitchPos[_catchSwitchIdx]);
	}

	private void ObserveCatchEscape() {
		// A zero vector counts as no escape position.
		if (catchEscapePos == default(Vector2)) {
			return;
		}
		followCamera.SetFix(true, catchEscapePos);
	}
	
	public void OnClickOpenActionList() {
		
		// Refused with a center message while the player is in a vehicle.
		if (null != player.vehicle) {
			ShowCenterLabel(LocalizerUtility.Localized(Module1.ps<string>(2774698490u)));
			return;
		}
		
		// The button is grayed and disabled with the timer at 1 before the check. If no action is
		// possible, only the timer is reset to 0.
		_actionTimer = 1;
		_specialActionButton.target.color = Color.gray;
		_specialActionButton.isEnabled = false;
		if (specialActionList.CanAction()) {
			specialActionList.ShowList();
		} else {
			_actionTimer = 0;
		}
	}

	public void OnClickCreateTent()
	{
		// Outside the test server this works only on the TOY channel.
		if(GameManager.Get().IsTestServer() == false)
		{
			if(GameManager.Get().channel != Channel.TOY)
				return;
		}
		
		if(player.inTentArea == false)
		{
			ShowCenterLabel(Module1.po<string>(2452407616u) + LocalizerUtility.L(Module1.po<string>(3791268937u)));
			return;
		}
		
		// Loaded and created once, then reused. Init runs only at creation; Refresh runs on every
		// open.
		if(_partyTentPanel == null)
		{
			var obj = Resources.Load(Module1.ps<string>(2367696454u), typeof(GameObject)) as GameObject;		
			_partyTentPanel = NGUITools.AddChild(this.gameObject, obj).GetComponent<Panel_PartyTentMaking>();
			_partyTentPanel.Init();
		}
		
		_partyTentPanel.Refresh();
		Utility.SetActive(_partyTentPanel, true);
		refresh();
		_enableController = false;
	}

	public void OnClickSelectPet() {
		// Outside the test server this also needs the room to be in WAIT.
		if(GameManager.Get().IsTestServer() == false)
		{
			if(GameManager.Get().channel != Channel.TOY)
				return;
			if(GameManager.Get().room.state != RoomState.WAIT)
				return;
		}
		
		if(_selectPetPanel == null)
		{
			var obj = Resources.Load(Module1.po<string>(1271230342u), typeof(GameObject)) as GameObject;
			_selectPetPanel = NGUITools.AddChild(this.gameObject, obj).GetComponent<Panel_SelectPet>();
		}
		
		Utility.SetActive(_selectPetPanel, true);
		_selectPetPanel.RefreshSummonUI();
		refresh();
		_enableController = false;
	}
	
	public void PetUnsummon() {
		// Sends request code 3 only when a pet is present.
		if(player.unitInfo.pet == null) {
			return;
		}
		lesiam.Packet pk = Utility.GetPacket();
		pk.SetType(Packet.Type.PET_REQUEST);
		lesiam.PetRequest request = new PetRequest();
		request.SetReqCode(3);
		Utility.AppendValue(pk, request);
		ClientManager.SendPacket(pk, true);
	}

	public void OffRide() {
		// Sends request code 2 with the landing tent's rideCode, and only when such a tent is set.
		if(player.unitInfo.landingTent == null) {
			return;
		}
		lesiam.Packet pk = Utility.GetPacket();
		pk.SetType(Packet.Type.RIDE_OFF_REQUEST);
		lesiam.RideRequest request = new RideRequest();
		request.SetReqCode(2);
		request.SetRideCode(player.unitInfo.landingTent.rideCode);
		Utility.AppendValue(pk, request);
		ClientManager.SendPacket(pk, true);
	}
}
