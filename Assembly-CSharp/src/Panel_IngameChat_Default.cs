/*
 * Lays out the default in-game chat panel at one of three sizes and assigns chat channels to its
 * row of paired enable and select buttons. RefreshUI records the chosen size and moves the size
 * buttons, top bar, background and message table into the matching layout. It switches on only
 * that size's scroll view, scroll bar and drag area. It then reads the room's chat flags and
 * whether the game has started to decide which channel each button pair shows, and resizes the
 * shared chat input to fit. The scrollView property reads the size stored by the last RefreshUI
 * call.
 */
using System;
using UnityEngine;

public class Panel_IngameChat_Default : MonoBehaviour
{
	[SerializeField]
	private ChattingManager _chattingManager;

	[SerializeField]
	private GameObject _sizeBtns;

	[SerializeField]
	private ChattingModeEnableButton[] _modeEnableBtns;

	[SerializeField]
	private ChattingModeSelectButton[] _modeSelectBtns;

	[SerializeField]
	private GameObject _top;

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIChatTable _table;

	[SerializeField]
	private UIScrollBar _scrollBar;

	[SerializeField]
	private UIDragScrollView _dragScrollView;

	[SerializeField]
	private UIScrollView _scrollViewBig;

	[SerializeField]
	private UIScrollBar _scrollBarBig;

	[SerializeField]
	private UIDragScrollView _dragScrollViewBig;

	[SerializeField]
	private UIScrollView _scrollViewSmall;

	[SerializeField]
	private UIScrollBar _scrollBarSmall;

	[SerializeField]
	private UIDragScrollView _dragScrollViewSmall;

	[SerializeField]
	private UISprite _background;

	/// <summary>
	/// Size recorded by the last RefreshUI call; scrollView reads it to pick the live view. Before
	/// any call it holds the enum's default value.
	/// </summary>
	private ChattingManager.UIType _curUIType;

	public UIScrollView scrollViewSmall
	{
		get
		{
			return _scrollViewSmall;
		}
	}

	public UIScrollView scrollViewMedium
	{
		get
		{
			return _scrollView;
		}
	}

	public UIScrollView scrollViewBig
	{
		get
		{
			return _scrollViewBig;
		}
	}

	/// <summary>
	/// True only when a room exists and it disables room chat; with no room this reads false, so
	/// chat counts as allowed.
	/// </summary>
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
	/// <summary>
	/// False whenever the game scene or its room is missing, which sends RefreshUI down the
	/// three-button branch.
	/// </summary>
	private bool isStarted
	{
		get
		{
			return Scene_Game.Get() != null && Scene_Game.Get().room != null && Scene_Game.Get().room.isStarted;
		}
	}

	/// <summary>
	/// Default0 maps to the small view and Default1 to the medium one; any other value falls
	/// through to the big view.
	/// </summary>
	public UIScrollView scrollView
	{
		get
		{
			if (_curUIType == ChattingManager.UIType.Default0)
			{
				return _scrollViewSmall;
			}
			if (_curUIType == ChattingManager.UIType.Default1)
			{
				return _scrollView;
			}
			return _scrollViewBig;
		}
	}

	public UIChatTable table
	{
		get
		{
			return _table;
		}
	}

	/// <summary>
	/// Both button arrays must hold at least three entries, and the select array must be at least
	/// as long as the enable array. If uiType matches none of the three sizes, nothing moves, but
	/// all three views, bars and drag areas are switched off.
	/// </summary>
	public void RefreshUI(ChattingManager.UIType uiType)
	{
		_curUIType = uiType;
		if (uiType == ChattingManager.UIType.Default0)
		{
			_sizeBtns.transform.localPosition = new Vector3(180f, 150f);
			_top.transform.localPosition = new Vector3(0f, 15f);
			_background.transform.localPosition = new Vector3(0f, -30.5f);
			_background.height = 65;
			// The table is reparented into the chosen size's view so it scrolls there. Its local
			// position is set afterwards, so the offset is relative to the new parent.
			_table.transform.SetParent(_scrollViewSmall.transform);
			_table.transform.localPosition = new Vector3(-220f, 30f);
		}
		else if (uiType == ChattingManager.UIType.Default1)
		{
			_sizeBtns.transform.localPosition = new Vector3(180f, 210f);
			_top.transform.localPosition = new Vector3(0f, 75f);
			_background.transform.localPosition = new Vector3(0f, 0f);
			_background.height = 122;
			_table.transform.SetParent(_scrollView.transform);
			_table.transform.localPosition = new Vector3(-220f, 60f);
		}
		else if (uiType == ChattingManager.UIType.Default2)
		{
			_sizeBtns.transform.localPosition = new Vector3(180f, 335f);
			_top.transform.localPosition = new Vector3(0f, 200f);
			_background.transform.localPosition = new Vector3(0f, 61f);
			_background.height = 244;
			_table.transform.SetParent(_scrollViewBig.transform);
			_table.transform.localPosition = new Vector3(-220f, 120f);
		}
		Utility.SetActive(_scrollViewSmall, _curUIType == ChattingManager.UIType.Default0);
		Utility.SetActive(_scrollView, _curUIType == ChattingManager.UIType.Default1);
		Utility.SetActive(_scrollViewBig, _curUIType == ChattingManager.UIType.Default2);
		Utility.SetActive(_scrollBarSmall, _curUIType == ChattingManager.UIType.Default0);
		Utility.SetActive(_scrollBar, _curUIType == ChattingManager.UIType.Default1);
		Utility.SetActive(_scrollBarBig, _curUIType == ChattingManager.UIType.Default2);
		Utility.SetActive(_dragScrollViewSmall, _curUIType == ChattingManager.UIType.Default0);
		Utility.SetActive(_dragScrollView, _curUIType == ChattingManager.UIType.Default1);
		Utility.SetActive(_dragScrollViewBig, _curUIType == ChattingManager.UIType.Default2);
		// Three-button layout, used when room and team chat are both allowed or the game has not
		// started. Slot 0 is room, slot 1 is clan before the start and team after it, and slot 2
		// is megaphone.
		if ((!disableRoomChatting && !disableTeamChatting) || !isStarted)
		{
			Utility.SetActive(_modeEnableBtns[2], true);
			Utility.SetActive(_modeSelectBtns[2], true);
			_modeEnableBtns[0].SetType(ChattingManager.Type.Room);
			// Slot 1's previous type is kept so that a change, such as clan to team once the match
			// starts, sets listening on the button's new channel and stops it for the old one.
			ChattingManager.Type type = _modeEnableBtns[1].type;
			_modeEnableBtns[1].SetType((!isStarted) ? ChattingManager.Type.Clan : ChattingManager.Type.Team);
			if (type != _modeEnableBtns[1].type)
			{
				_modeEnableBtns[1].SetListen(true);
				_chattingManager.SetListen(type, false, false);
			}
			_modeEnableBtns[2].SetType(ChattingManager.Type.Megaphone);
			_modeSelectBtns[0].SetType(ChattingManager.Type.Room);
			_modeSelectBtns[1].SetType((!isStarted) ? ChattingManager.Type.Clan : ChattingManager.Type.Team);
			_modeSelectBtns[2].SetType(ChattingManager.Type.Megaphone);
			// Input placed and sized for three buttons (248 wide); the restricted branch widens it
			// to 307.
			_chattingManager.input.transform.localPosition = new Vector3(88f, -89f);
			_chattingManager.input.GetComponent<BoxCollider>().size = new Vector3(248f, 43f, 1f);
			_chattingManager.input.label.width = 225;
			_chattingManager.input.label.transform.localPosition = new Vector3(-130f, 0f);
			_chattingManager.input.GetComponentInChildren<UISprite>().width = 248;
			_chattingManager.input.GetComponentInChildren<UISprite>().transform.localPosition = new Vector3(-142f, 0f, 0f);
		}
		else
		{
			// Restricted layout after the start: listening for team, room and clan follows the
			// room flags directly.
			_chattingManager.SetListen(ChattingManager.Type.Team, !disableTeamChatting, false);
			_chattingManager.SetListen(ChattingManager.Type.Room, !disableRoomChatting, false);
			_chattingManager.SetListen(ChattingManager.Type.Clan, enableClanChatting, false);
			// i is the next free slot. Allowed channels are packed left in the order room, team,
			// clan, then megaphone if a slot remains. Example with three slots, room disabled,
			// team allowed and clan off: slot 0 becomes team and slot 1 megaphone, so i is 2 and
			// slot 2 is hidden below.
			int i = 0;
			if (!disableRoomChatting)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Room);
				_modeSelectBtns[i].SetType(ChattingManager.Type.Room);
				i++;
			}
			if (!disableTeamChatting)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Team);
				_modeSelectBtns[i].SetType(ChattingManager.Type.Team);
				i++;
			}
			if (enableClanChatting)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Clan);
				_modeSelectBtns[i].SetType(ChattingManager.Type.Clan);
				i++;
			}
			if (i < _modeEnableBtns.Length)
			{
				_modeEnableBtns[i].SetType(ChattingManager.Type.Megaphone);
				_modeSelectBtns[i].SetType(ChattingManager.Type.Megaphone);
				i++;
			}
			// OnSelectBtn on the first select button is called only when an unused slot remains
			// and its button is still active.
			if (i < _modeEnableBtns.Length && _modeEnableBtns[i].isActiveAndEnabled)
			{
				_modeSelectBtns[0].OnSelectBtn();
			}
			// Unused slots are hidden. The three-button branch re-shows only slot 2.
			while (i < _modeEnableBtns.Length)
			{
				Utility.SetActive(_modeEnableBtns[i], false);
				Utility.SetActive(_modeSelectBtns[i], false);
				i++;
			}
			_chattingManager.input.transform.localPosition = new Vector3(60f, -89f);
			_chattingManager.input.GetComponent<BoxCollider>().size = new Vector3(307f, 43f, 1f);
			_chattingManager.input.label.width = 320;
			_chattingManager.input.label.transform.localPosition = new Vector3(-160f, 0f);
			_chattingManager.input.GetComponentInChildren<UISprite>().width = 307;
			_chattingManager.input.GetComponentInChildren<UISprite>().transform.localPosition = new Vector3(-172f, 0f, 0f);
		}
	}
}
