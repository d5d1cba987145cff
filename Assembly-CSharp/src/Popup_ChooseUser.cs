/*
 * Lets the player pick another player, either as a gift recipient or as a nominee for clan master
 * or sub-master, from three tabs: clan members, friends or a typed nickname. Switching to the clan
 * or friends tab clears the list and sends a server request. handleEvent takes the response
 * packet, stores the result on the local player and fills the scroll list with cells. Clicking a
 * cell or checking a nickname sets the selection, and RefreshDesc rewrites the description to
 * match the type, tab and selection. OnClickOK hands the chosen player to the callback given in
 * Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lesiam;

public partial class Popup_ChooseUser : PopupBase, EventListener
{
	const string NICKNAME_PLACEHOLDER = "FriendsClans_NicknameDefault";
	
	const string CHOOSE_USER_TO_GIFT = "Popup_ChooseUser_ChooseUserToGift";
	const string GIFT_TO_USER = "Popup_ChooseUser_GiftToUser";
	const string CHOOSE_USER_TO_NOMINATE = "Popup_ChooseUser_ChooseNominate";
	const string NOMINATE_USER = "Popup_ChooseUser_NominateUser";
	const string MASTER = "ClanMaster";
	const string SUB_MASTER = "ClanSubMaster";
	const string GIFT = "FriendsClans_Gift";
	const string NOMINATE = "FriendsClans_Nominate";
	
	const string NO_FRIENDS = "Popup_ChooseUser_NoFriends";
	const string NO_YOURSELF = "Popup_ChooseUser_NoYourself";
	const string USER_PROFILE_FAILED = "Popup_ChooseUser_UserProfileFailed";
	const string CAN_NOT_NOMINATE = "Popup_ChooseUser_CanNotNominate";
	const string NO_CLAN = "Popup_ChooseUser_NoClan";

	/// <summary>
	/// Decides what the choice is for: GIFT puts the gift item's name into the descriptions, while
	/// the two clan types filter candidates by sub-owner status.
	/// </summary>
	public enum Type
	{
		GIFT,
		CLAN_SUBMASTER,
		CLAN_MASTER
	}

	/// <summary>
	/// CLAN, FRIENDS and NICKNAME match the indices 0, 1 and 2 that OnClickTab receives; NONE is
	/// the state before any tab is clicked.
	/// </summary>
	public enum Tabs
	{
		NONE = -1,
		CLAN,
		FRIENDS,
		NICKNAME,
	}

	[SerializeField]
	GameObject _friendsTab;
	[SerializeField]
	FreeWidthGridLayout _layout;
	[SerializeField]
	ScrollRect _scrollRect;
	[SerializeField]
	Text _desc;
	[SerializeField]
	Text _okBtnText;
	[SerializeField]
	Popup_ChooseUser_Cell _cellPrefab;
	[SerializeField]
	TabManager _tabManager;
	[SerializeField]
	Text _placeHolder;
	[SerializeField]
	InputField _nicknameField;
	[SerializeField]
	GameObject _nicknameGameObj;
	[SerializeField]
	Text _nicknameDesc;
	
	[SerializeField]
	Text _centerDesc;

	public delegate void ChooseUserCallbacck(TPlayer selected);

	Type _type;
	/// <summary>
	/// Starting at NONE lets the first click on any tab get past the "already on this tab" guard.
	/// </summary>
	Tabs _currentTab = Tabs.NONE;
	ResourceItem _itemToGift;
	/// <summary>
	/// Holds a cell picked from the list, while _nicknamePlayer holds a player found through the
	/// nickname tab; OnClickOK prefers the cell.
	/// </summary>
	Popup_ChooseUser_Cell _selected;
	TPlayer _nicknamePlayer;
	ChooseUserCallbacck _callback;

	public override void OnPopupOpen ()
	{
		ClientManager.Get().AddListener(this);
		GameManager.Get().addListener(this);
		_tabManager.Init(OnClickTab, true);
	}

	public override void OnPopupClose ()
	{
		ClientManager.Get().RemoveListener(this);
		GameManager.Get().removeListener(this);
	}

	/// <summary>
	/// OnPopupOpen may already have registered with GameManager, so isListener is checked first;
	/// the ClientManager listener is added without a check.
	/// </summary>
	public void Initialize(Type type, ChooseUserCallbacck callback, ResourceItem itemToGift = null)
	{
		ClientManager.Get().AddListener(this);
		if (!GameManager.Get().isListener(this))
			GameManager.Get().addListener(this);

		_type = type;
		_itemToGift = itemToGift;
		_callback = callback;

		Refresh();
	}

	/// <summary>
	/// With NONE as the tab, neither the nickname panel nor the scroll list is shown or hidden;
	/// only the texts are updated.
	/// </summary>
	void Refresh()
	{
		ResetCenterDesc();
		ResetInput();

		if (_currentTab == Tabs.NICKNAME)
		{
			_nicknameGameObj.SetActive(true);
			_scrollRect.gameObject.SetActive(false);
			_placeHolder.text = LocalizerUtility.Localized(NICKNAME_PLACEHOLDER);
			_nicknameField.text = string.Empty;
		}
		else if (_currentTab != Tabs.NONE)
		{
			_nicknameGameObj.SetActive(false);
			_scrollRect.gameObject.SetActive(true);
		}
		
		if (_type == Type.GIFT)
		{
			_okBtnText.text = LocalizerUtility.Localized(GIFT);
		}
		else
		{
			_okBtnText.text = LocalizerUtility.Localized(NOMINATE);
		}

		RefreshDesc();
	}

	void ClearScrollRect()
	{
		_layout.Clear();
		// A value of 1 scrolls the emptied list back to the top.
		_scrollRect.verticalNormalizedPosition = 1f;
	}

	void ShowFriendsList()
	{ 
		List<TPlayer> friends = GameManager.Get().myPlayer.tfriends;

		// With no friends, the centre message is shown and the loop below adds no cells.
		if (friends.Count == 0)
		{
			_centerDesc.gameObject.SetActive(true);
			_centerDesc.text = LocalizerUtility.Localized(NO_FRIENDS);
		}

		for (int i = 0; i < friends.Count; ++i)
		{
			Popup_ChooseUser_Cell cell = _layout.AddFromPrefab<Popup_ChooseUser_Cell>(_cellPrefab.gameObject);
			cell.Initialize(friends[i], this);
		}

		RefreshDesc();
	}

	void ShowClanUsersList()
	{
		TClan myClan = GameManager.Get().myPlayer.tclan;

		if (myClan == null)
		{
			_centerDesc.gameObject.SetActive(true);
			_centerDesc.text = LocalizerUtility.Localized(NO_CLAN);
			// Returns before RefreshDesc, so the description keeps the text set by the earlier
			// Refresh.
			return;
		}

		List<TPlayer> users = myClan.players;

		// Drops the local player from the candidates. Example: with members me, A (sub-owner) and
		// B, CLAN_MASTER lists only A and CLAN_SUBMASTER lists only B.
		users.RemoveAll(player =>
			player.id == GameManager.Get().myPlayer.id);

		if (_type == Type.CLAN_MASTER)
			users.RemoveAll(player => !Utility.IsSubOwner(player.id, myClan));
		else if (_type == Type.CLAN_SUBMASTER)
			users.RemoveAll(player => Utility.IsSubOwner(player.id, myClan));

		for (int i = 0; i < users.Count; ++i)
		{
			Popup_ChooseUser_Cell cell = _layout.AddFromPrefab<Popup_ChooseUser_Cell>(_cellPrefab.gameObject);
			cell.Initialize(users[i], this);
		}

		RefreshDesc();
	}

	/// <summary>
	/// On the CLAN and FRIENDS tabs the text describes _selected; on any other tab it describes
	/// _nicknamePlayer. When nothing is chosen, the "choose" string is used instead. GIFT fills in
	/// the item name, and the clan types fill in the localized role name.
	/// </summary>
	void RefreshDesc()
	{
		if (_type == Type.GIFT)
		{
			if (_currentTab == Tabs.CLAN || _currentTab == Tabs.FRIENDS)
			{
				if (_selected != null)
					_desc.text = string.Format(LocalizerUtility.Localized(GIFT_TO_USER), 
						Utility.UserLevelAndNick(_selected.tPlayer.@public), _itemToGift.name);
				else
					_desc.text = string.Format(LocalizerUtility.Localized(CHOOSE_USER_TO_GIFT), _itemToGift.name);
			}
			else
			{
				if (_nicknamePlayer != null)
					_desc.text = string.Format(LocalizerUtility.Localized(GIFT_TO_USER),
						Utility.UserLevelAndNick(_nicknamePlayer.@public), _itemToGift.name);
				else
					_desc.text = string.Format(LocalizerUtility.Localized(CHOOSE_USER_TO_GIFT), _itemToGift.name);
			}
			return;
		}

		string what;

		if (_type == Type.CLAN_MASTER)
			what = LocalizerUtility.Localized(MASTER);
		else
			what = LocalizerUtility.Localized(SUB_MASTER);

		if (_currentTab == Tabs.CLAN || _currentTab == Tabs.FRIENDS)
		{
			if (_selected != null)
				_desc.text = string.Format(LocalizerUtility.Localized(NOMINATE_USER), 
					Utility.UserLevelAndNick(_selected.tPlayer.@public), what);
			else
				_desc.text = string.Format(LocalizerUtility.Localized(CHOOSE_USER_TO_NOMINATE), 
					what);
		}
		else
		{
			if (_nicknamePlayer != null)
				_desc.text = string.Format(LocalizerUtility.Localized(NOMINATE_USER), 
					Utility.UserLevelAndNick(_nicknamePlayer.@public), what);
			else
				_desc.text = string.Format(LocalizerUtility.Localized(CHOOSE_USER_TO_NOMINATE), 
					what);
		}
	}

	void ResetInput()
	{
		_nicknameField.text = string.Empty;
		_nicknamePlayer = null;
		_nicknameDesc.text = string.Empty;
	}

	/// <summary>
	/// Hides the centre message that the list builders show for an empty friends list or a missing
	/// clan.
	/// </summary>
	void ResetCenterDesc() 
	{
		_centerDesc.text = null;
		_centerDesc.gameObject.SetActive(false);
	}

	/// <summary>
	/// Indices other than 0, 1 and 2 do nothing.
	/// </summary>
	public void OnClickTab(int idx)
	{
		if (idx == 0)
			OnClickClan();
		else if (idx == 1)
			OnClickFriends();
		else if (idx == 2)
			OnClickNickname();
	}

	/// <summary>
	/// Clears the selection and the old cells before requesting; the friend cells appear only when
	/// handleEvent gets FRIENDS_GET_RESPONSE.
	/// </summary>
	public void OnClickFriends()
	{
		if (_currentTab == Tabs.FRIENDS)
			return;

		_currentTab = Tabs.FRIENDS;

		_selected = null;
		ClearScrollRect();
		RequestGetFriends();
		Refresh();
	}

	/// <summary>
	/// Empty input is ignored. GIFT rejects the player's own name and otherwise asks the server,
	/// whose answer arrives in handleEvent. The clan types match the name locally against exact
	/// clan member names; CLAN_MASTER also requires the member to be a sub-owner. When no member
	/// matches, a popup is shown and the input is cleared.
	/// </summary>
	public void OnClickCheckNickname()
	{
		string nickname = _nicknameField.text;

		if (Utility.IsNullOrEmpty(nickname))
			return;

		TClan myClan = GameManager.Get().myPlayer.tclan;
		List<TPlayer> clanUsers;
		List<TPlayer> subUsers;

		if (_type == Type.GIFT)
		{
			if (nickname == GameManager.Get().myPlayer.tplayer.@public.name)
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized(NO_YOURSELF), null);
				ResetInput();
				RefreshDesc();
				return;
			}

			RequestQueryPlayer(nickname);
		}
		else if (_type == Type.CLAN_SUBMASTER)
		{
			// Without a clan, the check returns without any message.
			if (myClan == null)
				return;

			clanUsers = myClan.players;

			for (int i = 0; i < clanUsers.Count; ++i)
			{
				if (clanUsers[i].@public.name == nickname)
				{
					_nicknamePlayer = clanUsers[i];
					RefreshDesc();
					return;
				}
			}

			Popup_OneBtn.Show(LocalizerUtility.Localized(USER_PROFILE_FAILED), null);
			ResetInput();
			RefreshDesc();
		}
		else if (_type == Type.CLAN_MASTER)
		{
			if (myClan == null)
				return;

			subUsers = myClan.players;

			for (int i = 0; i < subUsers.Count; ++i)
			{
				if (subUsers[i].@public.name == nickname && Utility.IsSubOwner(subUsers[i].id, myClan))
				{
					_nicknamePlayer = subUsers[i];
					RefreshDesc();
					return;
				}
			}

			Popup_OneBtn.Show(LocalizerUtility.Localized(CAN_NOT_NOMINATE), null);
			ResetInput();
			RefreshDesc();
		}
	}

	public void OnClickClan()
	{
		if (_currentTab == Tabs.CLAN)
			return;

		_currentTab = Tabs.CLAN;

		_selected = null;
		ClearScrollRect();
		RequestGetClans();
		Refresh();
	}

	/// <summary>
	/// Sends no request; Refresh only hides the list and shows the input panel.
	/// </summary>
	public void OnClickNickname()
	{
		if (_currentTab == Tabs.NICKNAME)
			return;

		_currentTab = Tabs.NICKNAME;
		_selected = null;
		_nicknamePlayer = null;
		Refresh();
	}

	void RequestGetClans()
	{
		Packet packet = new Packet();
		packet.type = Packet.Type.CLAN_GET_CLANS_REQUEST;

		GetClan req = new GetClan();

		Utility.AppendValue(packet, req);
		ClientManager.SendPacket(packet, true);
	}

	void RequestGetFriends()
	{
		Packet packet = new Packet();
		packet.type = Packet.Type.FRIENDS_GET_REQUEST;

		GetFriends req = new GetFriends();

		Utility.AppendValue(packet, req);
		ClientManager.SendPacket(packet, true);
	}

	void RequestQueryPlayer(string nickname)
	{
		Packet packet = new Packet();
		packet.type = Packet.Type.QUERY_PLAYER_REQUEST;

		QueryPlayer req = new QueryPlayer();
		req.type = 1;
		req.value = nickname;
		// The language is sent as its integer enum value.
		req.lang = (int) Global.GlobalManager.Get().language;

		Utility.AppendValue(packet, req);
		ClientManager.SendPacket(packet, true);
	}

	/// <summary>
	/// Only SOCKET_GOT_PACKET events whose first argument is a Packet are handled. The friends and
	/// clan responses are first stored on myPlayer and the cells are then built from that stored
	/// data.
	/// </summary>
	public void handleEvent(GameEvent e)
	{
		if (e.type == GameEventType.SOCKET_GOT_PACKET)
		{
			Packet packet = e.args[0] as Packet;

			if (packet == null)
				return;

			if (packet.type == Packet.Type.FRIENDS_GET_RESPONSE)
			{
				GetFriendsResult friends = Utility.GetExtensible<GetFriendsResult>(packet);
				GameManager.Get().myPlayer.handleGetFriendsResult(friends);
				ShowFriendsList();
			}
			else if (packet.type == Packet.Type.QUERY_PLAYER_RESPONSE)
			{
				QueryPlayerResult qp = Utility.GetExtensible<QueryPlayerResult>(packet);

				if (LMPacketResult.isSuccess(qp.status))
				{
					_nicknamePlayer = qp.player;
					_nicknameDesc.text = Utility.UserLevelAndNick(qp.player.@public);
				}
				else
				{
					// On failure the earlier nickname match is dropped and the server's message is
					// shown in its place.
					ResetInput();
					_nicknameDesc.text = qp.message;
				}

				RefreshDesc();
			}
			else if (packet.type == Packet.Type.CLAN_GET_CLANS_RESPONSE)
			{
				GetClanResult clan = Utility.GetExtensible<GetClanResult>(packet);
				GameManager.Get().myPlayer.tclan = clan.clan;
				ShowClanUsersList();
			}
		}
	}

	/// <summary>
	/// The previously selected cell is returned to its normal look, so only one cell appears
	/// selected.
	/// </summary>
	public void OnClickCell(Popup_ChooseUser_Cell cell)
	{
		if (_selected != null)
			_selected.RefreshNormal();

		_selected = cell;
		_selected.RefreshSelected();

		RefreshDesc();
	}

	/// <summary>
	/// With no selection, this returns without doing anything. The popup is not closed here, and a
	/// null callback is skipped.
	/// </summary>
	public void OnClickOK()
	{
		TPlayer selected = null;

		if (_selected != null)
			selected = _selected.tPlayer;
		else if (_nicknamePlayer != null)
			selected = _nicknamePlayer;

		if (selected == null)
			return;

		if (_callback != null)
			_callback(selected);
	}
}
