/*
 * Runs a popup that picks a target player, either from a scrollable list of clan members or
 * friends or by typing a nickname, to receive a gas gift or to be named clan sub-master or master.
 * Show sets the mode and calls Refresh, which fills that mode's labels and opens the clan tab.
 * Each tab switch clears the selection and sends a request, and handleEvent rebuilds the list when
 * the reply arrives. A list tap goes through OnUserSelected and a typed nickname through
 * OnSubmitNicknameOnKeyboard, and each clears the other's choice. OnClickOK confirms and sends a
 * clan promotion packet, and OnClickCancel requests the clan again and destroys the panel.
 */
using UnityEngine;
using lesiam;
using System.Collections.Generic;

public class Panel_FriendsClans : PopupPanel, EventListener
{
    private const string GAS_ICON_PREFIX = "icon_gas_";
    private const string GAS_PRICE_PREFIX = "txt_gas_";
    private const string TAB_PRESSED = "list_tap_a_p";
    private const string TAB_NORMAL = "list_tap_a_n";

    public enum Type
    {
        GIFT,
        CLAN_SUBMASTER,
        CLAN_MASTER,
    }

    /// <summary>
    /// NONE is the starting value, so the first OnClickClan or OnClickFriends is never skipped by
    /// its "already on this tab" guard.
    /// </summary>
    public enum Tabs
    {
        NONE = -1,
        CLAN,
        FRIENDS,
    }

    [SerializeField]
    private UILabel _okLabel;

    [SerializeField]
    private UILabel _cancelLabel;

    [SerializeField]
    private UISprite _clanUsersButton;

    [SerializeField]
    private UISprite _friendsButton;

    [SerializeField]
    private UIDraggablePanel2 _scrollView;

    [SerializeField]
    private UILabel _giftWhoLabel;
    
    [SerializeField]
    private GameObject _giftLabels;

    [SerializeField]
    private GameObject _nominateLabels;

    [SerializeField]
    private UILabel _labelGiftTop;

    [SerializeField]
    private UILabel _labelGiftBottom;

    [SerializeField]
    private UILabel _labelNominateTop;

    [SerializeField]
    private UILabel _labelNominateBottom;

    [SerializeField]
    private UI2DSprite _giftPrice;

    [SerializeField]
    private UISprite _giftImage;

    [SerializeField]
    private UIInput _inputUserNickname;

    [SerializeField]
    private UILabel _giftText;

    [SerializeField]
    private UILabel _clanPosition;

    [SerializeField]
    private GameObject _clansUsersTab;

    [SerializeField]
    private GameObject _friendsTab;

    [SerializeField]
    private GameObject _giftBodyGasGift;

    [SerializeField]
    private GameObject _giftBodyClan;

    private bool _waitForPurchase;
    private Tabs _currentTab = Tabs.NONE;

    /// <summary>
    /// Mode chosen by Show; it decides which labels Refresh fills, how the clan list is filtered,
    /// which nickname check applies and which packet OnClickOK sends.
    /// </summary>
    private Type _type;
    private ResourceItem _itemToGift;

    /// <summary>
    /// Player picked by tapping a list cell, with the cell kept next to it so that its highlight
    /// can be cleared when another cell or a typed nickname replaces it.
    /// </summary>
    private TPlayer _selected;
    private Panel_FriendsClans_Cell _selectedCell;

    /// <summary>
    /// Player found from the typed nickname, either by the server's queryPlayer reply in gift mode
    /// or by searching the clan's members in the clan modes; OnClickOK uses it only when no cell is
    /// selected.
    /// </summary>
    private TPlayer _input;

    private void Start()
    {
        // Registration is undone in OnDestroy, so the panel stops receiving packets once it is
        // destroyed.
        ClientManager.Get().AddListener(this);
        GameManager.Get().addListener(this);
    }

    private void OnDestroy()
    {
        ClientManager.Get().RemoveListener(this);
        GameManager.Get().removeListener(this);
    }

    public void Show(Type type, ResourceItem itemToGift = null)
    {
        gameObject.SetActive(true);

        ClientManager.Get().AddListener(this);
        // Only the GameManager registration is guarded with isListener; the ClientManager call
        // runs on every Show.
        if (!GameManager.Get().isListener(this)) GameManager.Get().addListener(this);

        _type = type;
        _itemToGift = itemToGift;
        
        // Refresh needs _type and _itemToGift to be set first, and in GIFT mode it reads
        // _itemToGift.param1, so a gift Show must pass an item.
        Refresh();
    }

    private void RequestGetClans()
    {
        var packet = new Packet();
        packet.type = lesiam.Packet.Type.getClan;

        GetClan obj = new GetClan();

        Utility.AppendValue(packet, obj);
               
        // The reply comes back as getClanResult through handleEvent, which stores the clan on
        // myPlayer and redraws the member list.
        ClientManager.SendPacket(packet, true);
    }

    private void RequestGetFriends()
    {
        var packet = new Packet();
        packet.type = lesiam.Packet.Type.getFriends;

        lesiam.GetFriends obj = new lesiam.GetFriends();

        Utility.AppendValue(packet, obj);
               
        ClientManager.SendPacket(packet, true);
    }

    private void RequestQueryPlayer(string nickname)
    {
        var packet = new Packet();
        packet.type = lesiam.Packet.Type.queryPlayer;

        QueryPlayer obj = new QueryPlayer();
        // The type code 1 is sent as it stands; the reply is handled in handleEvent under
        // queryPlayerResult.
        obj.type = 1;
        obj.value = nickname;
        // The client's current language is sent as its enum's integer value.
        obj.lang = (int)Global.GlobalManager.Get().language;

        Utility.AppendValue(packet, obj);

        ClientManager.SendPacket(packet, true);
    }

    private void Refresh()
    {
        _okLabel.text = (_type == Type.GIFT ? LocalizerUtility.Localized("mGift") : LocalizerUtility.Localized("mNominate"));
        _cancelLabel.text = LocalizerUtility.Localized("btn_close");

        switch (_type)
        {
            case Type.GIFT:
                // Both the icon sprite name and the price sprite path are built from the item's
                // param1, so every gift item needs a matching sprite under each name.
                _giftImage.spriteName = "icon_gas_" + _itemToGift.param1;
                _giftPrice.sprite2D = Utility.LoadResource("Sprites/Panels/" + "txt_gas_" + _itemToGift.param1, typeof(Sprite), true) as Sprite;
                _giftPrice.MakePixelPerfect();
                _giftWhoLabel.text = LocalizerUtility.Localized("mGiftFrom");
                _giftBodyGasGift.SetActive(true);
                break;
            case Type.CLAN_SUBMASTER:
                _giftText.text = LocalizerUtility.Localized("labelInCharge");
                // Promotions only go to clan members, so the friends tab is hidden in both clan
                // modes.
                _friendsTab.SetActive(false);
                _giftWhoLabel.text = LocalizerUtility.Localized("mSelectMember");
                _giftBodyClan.SetActive(true);
                _clanPosition.text = LocalizerUtility.Localized("positionClanSubmaster");
                break;
            case Type.CLAN_MASTER:
                _giftText.text = LocalizerUtility.Localized("labelInCharge");
                _friendsTab.SetActive(false);
                _giftBodyClan.SetActive(true);
                _clanPosition.text = LocalizerUtility.Localized("positionClanMaster");
                _giftWhoLabel.text = LocalizerUtility.Localized("mPromote");
                break;
        }

        // Every mode opens on the clan tab. When Show runs again while the clan tab is already
        // current, OnClickClan returns at once, so no new request is sent.
        OnClickClan();
    }

    private void ShowFriendsList()
    {
        // The callback reads this list by index each time a row is bound, so it sees the friends
        // list as it stands when the row is drawn.
        var friends = GameManager.Get().myPlayer.tfriends;

        _scrollView.Init(friends.Count, delegate(UIListItem item, int index)
        {
            GameObject itemGO = item.Target;

            if (itemGO != null)
            {
                Panel_FriendsClans_Cell cell = itemGO.GetComponent<Panel_FriendsClans_Cell>();

                if (cell != null)
                {
                    TPlayer tplayer = friends[index];
                    // A cell shows as selected when its player is the same as _selected, which
                    // keeps the highlight while rows are recycled on scroll.
                    cell.Initialize(this, tplayer, tplayer == _selected);
                }
            }
        }, false);
    }

    private void ShowClanUsersList()
    {
        TClan myClan = GameManager.Get().myPlayer.tclan;
        if (myClan == null) return;

        // The filters below run on a copy: the clan's own list is the one the clan scene shows and
        // checks the members' posts in.
        var clanUsers = new List<TPlayer>(myClan.players);

        // The panel's own player is always removed, so nobody can pick themselves from the list.
        clanUsers.RemoveAll((TPlayer player) =>
        {
            return player.id == GameManager.Get().myPlayer.id;
        });

        // Master mode keeps only sub-owners and sub-master mode keeps only members who are not
        // sub-owners. For example, with me, two sub-owners and two others, master mode lists the
        // two sub-owners and sub-master mode lists the two others.
        if (_type == Type.CLAN_MASTER)
        {
            clanUsers.RemoveAll((TPlayer player) =>
            {
                return !Utility.IsSubOwner(player.id, myClan);
            });
        }
        else if (_type == Type.CLAN_SUBMASTER)
        {
            clanUsers.RemoveAll((TPlayer player) =>
            {
                return Utility.IsSubOwner(player.id, myClan);
            });
        }

        _scrollView.Init(clanUsers.Count, delegate(UIListItem item, int index)
        {
            GameObject itemGO = item.Target;

            if (itemGO != null)
            {
                Panel_FriendsClans_Cell cell = itemGO.GetComponent<Panel_FriendsClans_Cell>();

                if (cell != null)
                {
                    TPlayer tplayer = clanUsers[index];
                    cell.Initialize(this, tplayer, tplayer == _selected);
                }
            }
        }, false);
    }

    public void OnClickOK()
    {
        TPlayerPublic selectedPlayer = null;

        // A tapped cell takes priority over a typed nickname; with neither set, nothing happens.
        if (_selected != null) selectedPlayer = _selected.@public;
        else if (_input != null) selectedPlayer = _input.@public;

        if (selectedPlayer == null) return;

        // Only the two clan modes have a case here, and both send their packet only when the
        // alert's callback reports result 1.
        switch (_type)
        {
            case Type.CLAN_SUBMASTER:
                GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("labelPromptClanMaster"), Utility.UserLevelAndNick(selectedPlayer), LocalizerUtility.Localized("tuttiNewUXwriting6")), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result)
                {
                    if (result == 1)
                    {
                        // The promotion packets identify the member by public name, not by id.
                        SetMemberAsSubMaster(selectedPlayer.name);
                    }
                });
                break;
            case Type.CLAN_MASTER:
                GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("labelPromptClanMaster"), Utility.UserLevelAndNick(selectedPlayer), LocalizerUtility.Localized("labelClanMaster")), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result)
                {
                    if (result == 1)
                    {
                        SetMemberAsMaster(selectedPlayer.name);
                    }
                });
                break;
        }
    }

    private void SetMemberAsSubMaster(string userNickname)
    {
        var packet = new Packet();
        packet.type = lesiam.Packet.Type.setClanMemberAs;

        SetClanMemberAs obj = new SetClanMemberAs();
        obj.userName = userNickname;
        // The permission code 1 is sent as it stands.
        obj.permission = 1;

        Utility.AppendValue(packet, obj);

        ClientManager.SendPacket(packet, true);
    }

    private void SetMemberAsMaster(string userNickname)
    {
        var packet = new Packet();
        packet.type = lesiam.Packet.Type.clanMasterApproval;

        ChangeClanMaster obj = new ChangeClanMaster();
        obj.userName = userNickname;

        Utility.AppendValue(packet, obj);

        ClientManager.SendPacket(packet, true);
    }

    public void OnClickCancel()
    {
        // The clan request goes out before the panel is gone. DestroyImmediate runs OnDestroy at
        // once, and its RemoveListener calls mean this panel is not listening when the reply
        // arrives.
        RequestGetClans();

        DestroyImmediate(gameObject);
    }

    public void handleEvent(GameEvent e)
    {
        Packet packet = null;

        switch (e.type)
        {
            case GameEventType.SOCKET_GOT_PACKET:
                {
                    packet = e.args[0] as Packet;             
                }
                break;
        }

        // Only packets received from the socket are handled here; every other event is ignored.
        if (packet == null) return;

        switch (packet.type)
        {
            case lesiam.Packet.Type.getClanResult:
                {
                    var result = Utility.GetExtensible<lesiam.GetClanResult>(packet);
                    GameManager.Get().myPlayer.tclan = result.clan;
                    // The member list is rebuilt on every clan reply, whichever tab is current.
                    ShowClanUsersList();
                }
                break;
            case lesiam.Packet.Type.getFriendsResult:
                {
                    var result = Utility.GetExtensible<lesiam.GetFriendsResult>(packet);
                    GameManager.Get().myPlayer.handleGetFriendsResult(result);
                    ShowFriendsList();
                }
                break;
            case lesiam.Packet.Type.queryPlayerResult:
                {
                    var result = Utility.GetExtensible<lesiam.QueryPlayerResult>(packet);
                    if (LMPacketResult.isSuccess(result.status))
                    {
                        _input = result.player;
                        ShowGiftInfo();
                    }
                    else
                    {
                        // A failed lookup shows the server's message, clears the typed name and
                        // hides the gift labels again through ShowGiftInfo.
                        GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
                        _input = null;
                        _inputUserNickname.value = string.Empty;
                        ShowGiftInfo();
                    }
                }
                break;
        }
    }

    public void OnUserSelected(Panel_FriendsClans_Cell cell, TPlayer selected)
    {
        _selected = selected;
        // The old cell's highlight is cleared only while its GameObject still exists, because
        // scroll-view rows can be removed between taps.
        if (_selectedCell != null && _selectedCell.gameObject != null)
        {
            _selectedCell.OnUnselected();
        }

        _selectedCell = cell;

        if (_type == Type.GIFT)
        {
            ShowGiftInfo();
        }
        else if (_type == Type.CLAN_SUBMASTER || _type == Type.CLAN_MASTER)
        {
            ShowNominateInfo(false);
        }

        // Clearing the typed nickname keeps the tapped player as the only candidate that OnClickOK
        // can use.
        ResetInput();
    }

    private void ShowGiftInfo()
    {
        if (_selectedCell != null || _input != null)
        {
            // A tapped player wins over a typed one, just as in OnClickOK.
            TPlayer target = _selected != null ? _selected : _input;

            _labelGiftTop.text = string.Format(LocalizerUtility.Localized("mSelectedFriend"), Utility.UserLevelAndNick(target.@public));
            _labelGiftBottom.text = LocalizerUtility.Localized("mTotalPrice");

            // Some translations carry a %0 placeholder in "mSelectForFriend". For those, the top
            // label shows that text unformatted and the player's name moves into the bottom label.
            if (LocalizerUtility.Localized("mSelectForFriend").Contains("%0"))
            {
                _labelGiftTop.text = LocalizerUtility.Localized("mSelectForFriend");
                _labelGiftBottom.text = string.Format(LocalizerUtility.Localized("mSelectForInviteFriend"), Utility.UserLevelAndNick(target.@public));
            }
        }
        else
        {
            _labelGiftTop.text = string.Empty;
            _labelGiftBottom.text = string.Empty;
        }

        _giftLabels.SetActive(_selectedCell != null || _input != null);
    }

    private void ShowNominateInfo(bool onlySubMaster = false)
    {
        TClan myClan = GameManager.Get().myPlayer.tclan;

        // A typed player from another clan leaves the labels as they were, and the method returns
        // before _nominateLabels is shown or hidden.
        if (_input != null)
        {
            if (_input.@public.clanID != myClan.id) return;
            if (onlySubMaster && !Utility.IsSubOwner(_input.id, myClan)) return;
        }

        if (_selectedCell != null || _input != null)
        {
            TPlayer target = _selected != null ? _selected : _input;

            _labelNominateTop.text = string.Format(LocalizerUtility.Localized("labelWantToBe"), Utility.UserLevelAndNick(target.@public));
            _labelNominateBottom.text = LocalizerUtility.Localized("labelCanPromote");
        }

        _nominateLabels.SetActive(_selectedCell != null || _input != null);
    }

    public void OnSubmitNicknameOnKeyboard()
    {
        string nickname = _inputUserNickname.value;

        // An empty field does nothing, so a stray submit keeps the current choice.
        if (Utility.IsNullOrEmpty(nickname)) return;

        TClan myClan = GameManager.Get().myPlayer.tclan;
        var members = myClan.players;

        if (_type == Type.GIFT)
        {
            // The panel's own name is rejected before any server query, because the lookup would
            // otherwise find the player.
            if (nickname == GameManager.Get().myPlayer.tplayer.@public.name)
            {
                GameManager.Get().showAlert(LocalizerUtility.Localized("mOwnNoSender"), Panel_Alert.ButtonType.OKAY, null);
                ResetInput();
                return;
            }

            ResetSelected();
            // The result comes back asynchronously through handleEvent's queryPlayerResult case,
            // which sets _input and redraws the gift labels.
            RequestQueryPlayer(nickname);
        }
        else if (_type == Type.CLAN_SUBMASTER)
        {
            // Names are matched with exact string equality against the local copy of the clan, so
            // no request is sent for the clan modes.
            for (int i = 0; i < members.Count; i++)
            {
                if (members[i].@public.name == nickname)
                {
                    _input = members[i];
                    ResetSelected();

                    ShowNominateInfo(false);
                    return;
                }
            }

            GameManager.Get().showAlert(LocalizerUtility.Localized("nMemberClan"), Panel_Alert.ButtonType.OKAY, null);
            ResetInput();
            ShowNominateInfo(false);
        }
        else if (_type == Type.CLAN_MASTER)
        {
            for (int i = 0; i < members.Count; i++)
            {
                // Master mode accepts only a member who is already a sub-owner, which matches the
                // list filter in ShowClanUsersList.
                if (members[i].@public.name == nickname && Utility.IsSubOwner(members[i].id, myClan))
                {
                    _input = members[i];
                    ResetSelected();

                    ShowNominateInfo(false);
                    return;
                }
            }

            // When no sub-owner has that name, the input is cleared and ShowNominateInfo then
            // hides the labels, since nothing is chosen.
            GameManager.Get().showAlert(LocalizerUtility.Localized("mNamePresent"), Panel_Alert.ButtonType.OKAY, null);
            ResetInput();
            ShowNominateInfo(false);
        }
    }

    private void ResetSelected()
    {
        if (_selectedCell != null)
        {
            _selectedCell.OnUnselected();
            _selectedCell = null;
        }

        _selected = null;
    }

    private void ResetInput()
    {
        _input = null;
        _inputUserNickname.value = string.Empty;
    }

    public void OnClickClan()
    {
        // A second tap on the current tab is ignored, so the list and selection are not cleared
        // again.
        if (_currentTab == Tabs.CLAN) return;

        Clear();

        _friendsButton.spriteName = Panel_FriendsClans.TAB_NORMAL;
        _clanUsersButton.spriteName = Panel_FriendsClans.TAB_PRESSED;

        _currentTab = Tabs.CLAN;
        
        // The list stays empty after Clear until the getClanResult reply reaches handleEvent.
        RequestGetClans();
    }

    public void OnClickFriends()
    {
        if (_currentTab == Tabs.FRIENDS) return;

        Clear();

        _friendsButton.spriteName = Panel_FriendsClans.TAB_PRESSED;
        _clanUsersButton.spriteName = Panel_FriendsClans.TAB_NORMAL;

        _currentTab = Tabs.FRIENDS;

        RequestGetFriends();
    }

    /// <summary>
    /// Drops both kinds of choice and all rows, then redraws the mode's labels, which hides them
    /// because nothing is chosen.
    /// </summary>
    public void Clear()
    {
        ResetSelected();
        ResetInput();

        _scrollView.RemoveAll();
        _scrollView.ResetPosition();

        if (_type == Type.GIFT)
        {
            ShowGiftInfo();
        }
        else if (_type == Type.CLAN_SUBMASTER || _type == Type.CLAN_MASTER)
        {   
            ShowNominateInfo(false);
        }
    }

    public override bool OnBack()
    {
        // Returning false when closed lets the caller handle the back press elsewhere; when open,
        // the press closes the panel the same way Cancel does.
        if (!this.isOpen) return false;

        this.OnClickCancel();

        return true;
    }
}
