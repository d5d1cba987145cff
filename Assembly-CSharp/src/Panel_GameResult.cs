/*
 * Result popup: show picks the team, single-story or personal result panel by room mode. It also
 * starts a hide timer that Update counts down until it leaves the room through the scene. Chat is
 * hidden and the result ad is shown while the popup is visible.
 */
using lesiam;
using System;
using UnityEngine;

public class Panel_GameResult : PopupPanel
{
	private Scene_Game scene;

	private float gameResultHideTimer;

	public GameObject[] resultCells;

	public Panel_Classic gameResultPersonalPanel;

	public Panel_TeamResult gameResultTeamPanel;

	public Panel_SingleStoryResult singleStoryResultPanel;

	public UIImageButton gameResultContinueButton;

	public UIImageButton gameResultLeaveButton;

	public void Awake()
	{
		GetComponent<UIPanel>().alpha = 0f;
	}

	public void show(Scene_Game scene, bool visible)
	{
		Room room = GameManager.Get().room;
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		this.scene = scene;
		Utility.SetActive(this, visible);
		Utility.SetActive(scene.chattingManager, !visible);
		AndroidManager.ShowResultAD(visible);
		if (!visible)
		{
			return;
		}
		// Mode 3 leaves the room at once and mode 39 never times out; other modes auto-leave after
		// 15 seconds.
		if (room.mode == 3)
		{
			gameResultHideTimer = float.MaxValue;
			ClientManager.SendPacket(Packet.Type.MSG_LEAVE_ROOM, new LeaveRoom());
		}
		else if (room.mode == 39)
		{
			gameResultHideTimer = float.MaxValue;
		}
		else
		{
			gameResultHideTimer = 15f;
		}
		if (room.mode == 6 || room.mode == 22)
		{
			Utility.SetActive(gameResultTeamPanel, true);
			gameResultTeamPanel.initialize();
			Utility.SetActive(singleStoryResultPanel, false);
			Utility.SetActive(gameResultPersonalPanel, false);
		}
		else if (room.mode == 39)
		{
			Utility.SetActive(singleStoryResultPanel, true);
			singleStoryResultPanel.initialize();
			Utility.SetActive(gameResultPersonalPanel, false);
			Utility.SetActive(gameResultTeamPanel, false);
		}
		else
		{
			Utility.SetActive(gameResultPersonalPanel, true);
			gameResultPersonalPanel.initialize();
			Utility.SetActive(singleStoryResultPanel, false);
			Utility.SetActive(gameResultTeamPanel, false);
		}
		// Scenes that require leaving at the result hide the continue button.
		Utility.SetActive(gameResultContinueButton, !scene.mustLeaveAtResult);
		if (room.mode == 13 && room.troom.creatorID != myPlayer.id)
		{
			// In mode 13, every player except the room creator is asked to vote; a nonzero alert
			// result sends true.
			GameManager.Get().showAlert(LocalizerUtility.Localized("$54051"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result)
			{
				Packet packet = new Packet();
				packet.type = Packet.Type.CMD_VOTE_CUSTOM_MAP;
				VoteCustomMap item = new VoteCustomMap();
				item.value = (result != 0 && true);
				Utility.AppendValue(packet, item);
				ClientManager.SendPacket(packet, true);
			});
		}
	}

	public void Update()
	{
		if (!Utility.IsActive(this))
		{
			return;
		}
		// The countdown runs only while the panel is active, so a MaxValue timer does not reach
		// zero in practice.
		gameResultHideTimer -= Time.deltaTime;
		if (gameResultHideTimer <= 0f)
		{
			gameResultHideTimer = -1f;
			Utility.SetActive(this, false);
			scene.OnClickLeaveRoom();
		}
	}

	public void OnClickLeaveRoom()
	{
		scene.OnClickLeaveRoom();
		Utility.SetActive(this, false);
	}

	public void onClickAddFriend()
	{
	}

	public override bool OnBack()
	{
		if (!isOpen)
		{
			return false;
		}
		// Back, while the popup is open, acts as the continue button instead of leaving.
		Scene_Game.Get().OnClickResultContinue();
		return true;
	}
}
