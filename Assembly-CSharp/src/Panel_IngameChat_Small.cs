/*
 * Compact chat panel with mode-enable buttons only and a fixed size-button position. RefreshUI
 * picks between the same two layouts as the default panel, based on the room's chat flags and
 * whether the game has started. Unlike the default panel, it also changes which channels the
 * ChattingManager listens to and its current chat mode.
 */
using System;
using UnityEngine;

public class Panel_IngameChat_Small : MonoBehaviour
{
	[SerializeField]
	private ChattingManager _chattingManager;

	[SerializeField]
	private GameObject _sizeBtns;

	[SerializeField]
	private ChattingModeEnableButton[] _modeEnableBtns;

	private bool disableRoomChatting
	{
		get
		{
			return GameManager.Get().room != null && GameManager.Get().room.disableRoomChatting;
		}
	}

	private bool disableTeamChatting
	{
		get
		{
			return GameManager.Get().room != null && GameManager.Get().room.disableTeamChatting;
		}
	}

	private bool enableClanChatting
	{
		get
		{
			return GameManager.Get().room != null && GameManager.Get().room.enableClanChatting;
		}
	}
	private bool isStarted
	{
		get
		{
			return Scene_Game.Get() != null && Scene_Game.Get().room != null && Scene_Game.Get().room.isStarted;
		}
	}

	public void RefreshUI()
	{
		_sizeBtns.transform.localPosition = new Vector3(180f, 80f);
		if ((!disableRoomChatting && !disableTeamChatting) || !isStarted)
		{
			Utility.SetActive(_modeEnableBtns[2], true);
			_modeEnableBtns[0].SetType(ChattingManager.Type.Room);
			// Room listening is switched on only when the manager already listens to slot 0's
			// channel.
			if (_chattingManager.IsListening(_modeEnableBtns[0].type))
			{
				_chattingManager.SetListen(ChattingManager.Type.Room, true, false);
			}
			// A current team mode is moved to room, and team listening is switched off before slot
			// 1 is retyped. If slot 1's type changes, that button's SetListen(true) is called.
			if (_chattingManager.chattingMode == ChattingManager.Type.Team)
			{
				_chattingManager.SetChattingMode(ChattingManager.Type.Room);
			}
			_chattingManager.SetListen(ChattingManager.Type.Team, false, false);
			ChattingManager.Type type = (!isStarted) ? ChattingManager.Type.Clan : ChattingManager.Type.Team;
			ChattingManager.Type prevType = _modeEnableBtns[1].type;
			_modeEnableBtns[1].SetType(type);
			if (type != prevType)
			{
				_modeEnableBtns[1].SetListen(true);
			}
			_modeEnableBtns[2].SetType(ChattingManager.Type.Megaphone);
		}
		else
		{
			// Room and team listening follow the room flags only when slot 0's channel is being
			// listened to; otherwise listening is left as it was.
			if (_chattingManager.IsListening(_modeEnableBtns[0].type))
			{
				_chattingManager.SetListen(ChattingManager.Type.Room, !disableRoomChatting, false);
				_chattingManager.SetListen(ChattingManager.Type.Team, !disableTeamChatting, false);
			}
			// With room allowed and team disabled, the chat mode is forced to room.
			if (!disableRoomChatting && disableTeamChatting)
			{
				_chattingManager.SetChattingMode(ChattingManager.Type.Room);
			}
			// Same left packing as the default panel: room, team, clan, then megaphone in the next
			// free slot, and any remaining slots are hidden.
			int i = 0;
			if (!disableRoomChatting)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Room);
				i++;
			}
			if (!disableTeamChatting)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Team);
				i++;
			}
			if (enableClanChatting)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Clan);
				i++;
			}
			if (i < _modeEnableBtns.Length)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Megaphone);
				i++;
			}
			while (i < _modeEnableBtns.Length)
			{
				Utility.SetActive(_modeEnableBtns[i], false);
				i++;
			}
		}
	}
}
