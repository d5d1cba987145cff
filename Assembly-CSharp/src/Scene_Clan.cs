using UnityEngine;
using lesiam;
using System;

public class Scene_Clan : Scene_Base {
    #region clan mark
    public UISprite setClanMark_Mark;
    public UISprite setClanMark_Background;
    public UILabel setClanMark_Mineral;
    public UISprite setClanMark_MineralSprite;
    public UILabel[] setClanMarkSlotLabels;

    private int markID;
    private int markColor;
    private int backgroundColor;
    private int backgroundID = 1000;
    private int price = 0;
    #endregion

    private int currentCranLevelInfoNum = 1;

    private static Scene_Clan _singleton;
    public UIPanel[] tabs;
    public Panel_TopBar topBar;
    public UISprite[] buttonTabs;
    public UILabel clanRankLabel;
    public UILabel clanLadderScore;
    public UISprite clanLadderMark;
    public UIDraggablePanel2 clanMemberScrollView;
    public Panel_FriendInfo friendInfo;
    public UILabel clanNotice;
    public GameObject noticeGroup;
    public UILabel clanMasterName;
    public UILabel clanLevel;
    public UILabel clanMemberCount;
    public UIImageButton clanLevelInfoButton;
    public UISprite clanEmblem;
    public GameObject tabMenu;
    public UILabel manageMaxPlayersLabel;
    public UIInput clanCommentInput;
    public GameObject leftPanel;
    public GameObject beforeJoinPanel;
    public UIImageButton changeClanNameButton;
    public UILabel changeClanNameLabel;
    public UIPanel clanMarkPanel;
    public UISprite clanMark;
    public UISprite clanMarkBackground;
    public UILabel clanMineral;
    public UILabel clanMineralAbove;
    public UISlider mineralSlider;
    public GameObject underMineralGroup;
    public GameObject clanLevelInfoPanel;
    public UIImageButton beforeClanLevelInfo;
    public UIImageButton nextClanLevelInfo;
    public UILabel clanLevelInfoLabel;
    public UI2DSprite clanLevelInfoImage;

    Panel_FriendsClans setSubMasterPopup;
    Panel_FriendsClans setMasterPopup;

    #region packet handling
    public override void handleEvent(GameEvent e) {
        base.handleEvent(e);
        if (e.type != GameEventType.SOCKET_GOT_PACKET) return;

        Packet packet = e.args[0] as Packet;
        switch (packet.type) {
        case Packet.Type.UNREGISTER_CLAN_RESULT: {
            UnregisterClanResult result = Utility.GetExtensible<UnregisterClanResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
            }
            break;
        }
        case Packet.Type.INVITE_CLAN_RESULT: {
            InviteClanResult result = Utility.GetExtensible<InviteClanResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            break;
        }
        case Packet.Type.ACCEPT_CLAN_INVITE_RESULT: {
            AcceptClanInviteResult result = Utility.GetExtensible<AcceptClanInviteResult>(packet);
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
            }
            break;
        }
        case Packet.Type.GET_CLAN_RESULT: {
            hideLoadingAlert();
            GetClanResult result = Utility.GetExtensible<GetClanResult>(packet);
            GameManager.Get().myPlayer.tclan = result.clan;
            Reload();
            clanMemberScrollView.UpdateCurrentPosition();
            break;
        }
        case Packet.Type.BAN_CLAN_MEMBER_RESULT: {
            BanClanMemberResult result = Utility.GetExtensible<BanClanMemberResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
                Utility.SetActive(friendInfo, false);
            }
            break;
        }
        case Packet.Type.CREATE_CLAN_RESULT: {
            CreateClanResult result = Utility.GetExtensible<CreateClanResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
                ShowTab(0);
            }
            break;
        }
        case Packet.Type.DESTROY_CLAN_RESULT: {
            DestroyClanResult result = Utility.GetExtensible<DestroyClanResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
                ShowTab(0);
            }
            break;
        }
        case Packet.Type.DEPOSIT_CLAN_GAME_MONEY_RESULT: {
            DepositClanGameMoneyResult result = Utility.GetExtensible<DepositClanGameMoneyResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
            }
            break;
        }
        case Packet.Type.CHANGE_CLAN_MARK_RESULT: {
            ChangeClanMarkResult result = Utility.GetExtensible<ChangeClanMarkResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
            }
            break;
        }
        case Packet.Type.CHANGE_CLAN_MASTER_RESULT: {
            ChangeClanMasterResult result = Utility.GetExtensible<ChangeClanMasterResult>(packet);
            hideLoadingAlert();
            if (setMasterPopup != null) {
                setMasterPopup.OnClickCancel();
            }
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
            }
            break;
        }
        case Packet.Type.BUY_ITEM_RESULT: {
            BuyItemResult result = Utility.GetExtensible<BuyItemResult>(packet);
            if (Constants.ItemID.IsGas(result.itemID)) return;
            if (Constants.ItemID.IsMineral(result.itemID)) return;

            hideLoadingAlert();
            if (LMPacketResult.isSuccess(result.status)) {
                GameManager.Get().showAlert(LocalizerUtility.Localized("msg_unreadable_buy_item"), Panel_Alert.ButtonType.OKAY, null);
                GameManager.Get().myPlayer.tplayer = result.player;
                requestGetClan();
            } else {
                GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            }
            break;
        }
        case Packet.Type.SETCLAN_AS_RESULT: {
            SetClanMemberAsResult result = Utility.GetExtensible<SetClanMemberAsResult>(packet);
            hideLoadingAlert();
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            if (LMPacketResult.isSuccess(result.status)) {
                requestGetClan();
            }
            break;
        }
        case Packet.Type.SET_CLAN_COMMENT_RESULT: {
            hideLoadingAlert();
            SetClanCommentResult result = Utility.GetExtensible<SetClanCommentResult>(packet);
            if (LMPacketResult.isSuccess(result.status)) {
                GameManager.Get().showAlert(LocalizerUtility.Localized("msg_unreadable_set_comment"), Panel_Alert.ButtonType.OKAY, null);
            } else {
                GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            }
            requestGetClan();
            break;
        }
        case Packet.Type.CHANGE_CLAN_NAME_RESULT: {
            ChangeClanNameResult result = Utility.GetExtensible<ChangeClanNameResult>(packet);
            GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
            hideLoadingAlert();
            if (LMPacketResult.isSuccess(result.status)) {
                GameManager.Get().myPlayer.tclan = result.clan;
                requestGetClan();
            }
            break;
        }
        }
    }
    #endregion

    #region clan mark function
    public void OnClickSaveClanMark() {
        Utility.SetActive(clanMarkPanel, false);
        GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("clan_msg069"), price), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
            if (result == 1) {
                showLoadingAlert(LocalizerUtility.Localized("loading_wait"));
                var packet = new Packet();
                packet.type = Packet.Type.CHANGE_CLAN_MARK;

                var data = new ChangeClanMark();
                data.mark0ID = markID;
                data.mark0Color = Utility.ToColor(Constants.ClanMarkColors[markColor]);
                data.mark1ID = backgroundID;
                data.mark1Color = Utility.ToColor(Constants.ClanMarkColors[backgroundColor]);
                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        });
    }

    public void OnClickCloseClanMark() {
        Utility.SetActive(clanMarkPanel, false);
    }

    public void OnClickSetClanMark() {
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        if (!myPlayer.isClanMaster) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg01"), Panel_Alert.ButtonType.OKAY, null);
        } else {
            ShowSetClanMark();
            Utility.SetActive(clanMarkPanel, true);
        }
    }

    public void OnClickClanMarkChange(int idx, int way) {
        int backgroundCount = ResourceManager.Get().clanMarks.Count;
        int clanMarkBackgroundsCount = ResourceManager.Get().clanMarkBackgrounds.Count;
        switch (idx) {
        case 0:
            if (way == 1 && markID == backgroundCount - 1) markID = 0;
            else if (way == 0 && markID == 0) markID = backgroundCount - 1;
            else markID += way == 0 ? -1 : 1;
            break;
        case 1:
            if (way == 1 && markColor == Constants.ClanMarkColors.Length - 1) markColor = 0;
            else if (way == 0 && markColor == 0) markColor = Constants.ClanMarkColors.Length - 1;
            else markColor += way == 0 ? -1 : 1;
            break;
        case 2:
            if (way == 1 && backgroundColor == Constants.ClanMarkColors.Length - 1) backgroundColor = 0;
            else if (way == 0 && backgroundColor == 0) backgroundColor = Constants.ClanMarkColors.Length - 1;
            else backgroundColor += way == 0 ? -1 : 1;
            break;
        case 3:
            if (way == 1 && backgroundID == 1000 + clanMarkBackgroundsCount - 1) backgroundID = 1000;
            else if (way == 0 && backgroundID == 1000) backgroundID = 1000 + clanMarkBackgroundsCount - 1;
            else backgroundID += way == 0 ? -1 : 1;
            break;
        }
        ShowSetClanMark();
    }

    void ShowSetClanMark() {
        ResourceClanMark clanMark= ResourceManager.Get().GetClanMarkByID(markID);
        ResourceClanMark clanMarkBackground= ResourceManager.Get().GetClanMarkBackgroundByID(backgroundID);
        if (clanMark == null || clanMarkBackground == null) {
            markID = 0;
            clanMark = ResourceManager.Get().GetClanMarkByID(markID);
            backgroundID = 1000;
            clanMarkBackground = ResourceManager.Get().GetClanMarkBackgroundByID(backgroundID);
        }

        setClanMark_Mark.spriteName = Constants.ClanMarkPrefix + (markID);
        setClanMark_Background.spriteName = Constants.ClanMarkBackgroundPrefix + backgroundID;
        setClanMarkSlotLabels[0].text = LocalizerUtility.Localized("clan_msg013") + (markID + 1);
        setClanMarkSlotLabels[1].text = LocalizerUtility.Localized("clan_msg086") + (markColor + 1);
        setClanMarkSlotLabels[2].text = LocalizerUtility.Localized("clan_msg063") + (backgroundID - 999);
        setClanMarkSlotLabels[3].text = LocalizerUtility.Localized("clan_msg018") + (backgroundColor + 1);
        setClanMark_Mark.color = (UnityEngine.Color)Constants.ClanMarkColors[markColor];
        setClanMark_Background.color = (UnityEngine.Color)Constants.ClanMarkColors[backgroundColor];

        price = 0;
        price += (int)clanMark.price;
        price += (int)clanMarkBackground.price;
        setClanMark_Mineral.text = price.ToString();
        setClanMark_Mineral.MakePixelPerfect();
    }
    #endregion

    int FindColorIdxInConstants(Color32 color) {
        int i = 0;
        while (i < Constants.ClanMarkColors.Length) {
            if(color.Equals(Constants.ClanMarkColors[i])) return i;
            ++i;
        }

        return 0;
    }

    #region super
    public static Scene_Clan Get() {
        return _singleton;
    }

    public override void Awake() {
        if (GameObject.Find(Constants.ResourceChecker) == null) {
            base.Awake();
            #if UNITY_ANDROID || UNITY_IOS
            AndroidManager.ShowBannerAd(false);
            #endif
            ShowTab(0);
        } else {
            UnityEngine.SceneManagement.SceneManager.LoadScene(Constants.SceneLogin);
            return;
        }

        TrackPage eTp = new TrackPage();
        eTp.page = Constants.PageClanRoom;
        ClientManager.SendPacket(Packet.Type.TRACK_PAGE, eTp);

        if (GameManager.Get().showSnow) {
            ShowBackgroundParticle();
        }

        Utility.SetActive(clanLadderScore, GameManager.Get().ClanLadderEnabled);
        Utility.SetActive(clanRankLabel, GameManager.Get().ClanLadderEnabled);

        _singleton = this;
    }

    public override void Start () {
        base.Start();

        Reload();
        requestGetClan();
    }

    private void requestGetClan() {
        Packet packet = new Packet();
        packet.type = Packet.Type.GET_CLAN;

        var data = new GetClan();
        Utility.AppendValue(packet, data);

        ClientManager.SendPacket(packet, true);
        showLoadingAlert(LocalizerUtility.Localized("loading_request"));
    }

    public override void OnBack() {
        if (OnBackBase()) return;

        AwesomeSceneManager.Get().LoadLobby(false);
    }
    #endregion

    public void OnClanInfo() {
        ShowTab(0);
    }

    public void OnClanManagement() {
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        if (!myPlayer.hasClanAdmin) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg01"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        ShowTab(1);
        changeClanNameLabel.text = string.Format("{0} {1}", "7", LocalizerUtility.Localized("clan_msg059"));
        if (myPlayer.tclan.level >= 7) {
            changeClanNameButton.isEnabled = false;
            changeClanNameLabel.text = LocalizerUtility.Localized("clan_msg069");
        }
    }

    public void OnClickLeaveClan() {
        GameManager.Get().showAlert(LocalizerUtility.Localized("messageBox_leaveClan"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
            if (result == 1) {
                showLoadingAlert(LocalizerUtility.Localized("loading_wait"));

                var packet = new Packet();
                packet.type = Packet.Type.UNREGISTER_CLAN;

                var data = new UnregisterClan();
                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        });
    }

    public void OnClickDonate() {
        Panel_Alert alert = GameManager.Get().showCustomAlert ("messageBox_inputGold", LocalizerUtility.Localized("messageBox_inputGoldInfo"), delegate(Panel_Alert alert2, int result2) {
            if (result2 >= 1) {
                int value = 0;
                Int32.TryParse(((Panel_Input_Alert)alert2).text, out value);

                showLoadingAlert(LocalizerUtility.Localized("loading_wait"));
                var packet = new Packet();
                packet.type = Packet.Type.DEPOSIT_CLAN_GAME_MONEY;

                var data = new DepositClanGameMoney();
                data.amount = value;
                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        }, Panel_Alert.ButtonType.YES_NO, null, null, false);
        alert.title = LocalizerUtility.Localized("messageBox_inputGoldTitle");
    }

    public void OnClickJoinClanroom() {
        if (Global.GlobalManager.Get().nation != Global.GlobalManager.Nation.KR) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg090"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        JoinClanRoom();
    }

    public void OnCreateClan() {
        GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("messageBox_createClan"), gameObject.name), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
            if (result == 1) {
                ShowCreateClanInputName();
            }
        });
    }

    private void ShowCreateClanInputName() {
        Panel_Alert createClanInputNameAlert = GameManager.Get().showCustomAlert("messageBox_input", LocalizerUtility.Localized("messageBox_inputClanname"), delegate(Panel_Alert alert, int result) {
            if (result >= 1) {
                var name = ((Panel_Input_Alert)alert).text.Trim();
                if (name.Length < 1) {
                    return;
                } else {
                    GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("messageBox_createClanCheck"), name), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert2, int result2) {
                        if (result2 == 1) {
                            showLoadingAlert(LocalizerUtility.Localized("loading_wait"));
                            var packet = new Packet();
                            packet.type = Packet.Type.CREATE_CLAN;

                            var data = new CreateClan();
                            data.name = name;
                            Utility.AppendValue(packet, data);
                            ClientManager.SendPacket(packet, true);
                        }
                    });
                }
            }
        }, Panel_Alert.ButtonType.YES_NO, null, null, false);
        createClanInputNameAlert.title = LocalizerUtility.Localized("messageBox_notice");
    }

    public void OnClickDestroyClan() {
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        if (!myPlayer.isClanMaster) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg01"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg045"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
            if (result == 1) {
                showLoadingAlert(LocalizerUtility.Localized("clan_msg68"));
                var packet = new Packet();
                packet.type = Packet.Type.DESTROY_CLAN;

                var data = new DestroyClan();
                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        });
    }

    public void OnClickInviteMember() {
        Panel_Alert a = GameManager.Get().showCustomAlert ("messageBox_input", LocalizerUtility.Localized("clan_msg64"), delegate(Panel_Alert alert, int result) {
            if (result >= 1) {
                PostInviteClanMember(((Panel_Input_Alert)alert).text);
            }
        }, Panel_Alert.ButtonType.YES_NO, null, null, false);
        a.title=LocalizerUtility.Localized("clan_msg067");
    }

    void PostInviteClanMember(string userNickname) {
        var userName = userNickname.Trim();
        if (string.IsNullOrEmpty(userName)) return;

        showLoadingAlert(LocalizerUtility.Localized("loading_wait"));
        var packet = new Packet();
        packet.type = Packet.Type.INVITE_CLAN;

        var data = new InviteClan();
        data.userName = userName;

        Utility.AppendValue(packet, data);
        ClientManager.SendPacket(packet, true);
    }

    public void OnClickSetMemberAsSemiAdmin() {
        GameObject prefab = Resources.Load("Prefabs/UI/Panel_FriendsClans", typeof(GameObject)) as GameObject;
        if (!GameManager.Get().myPlayer.isClanMaster) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg01"), Panel_Alert.ButtonType.OKAY, null);
        } else if (prefab != null) {
            GameObject popup = NGUITools.AddChild(gameObject, prefab);

            if (popup != null) {
                setSubMasterPopup = popup.GetComponent<Panel_FriendsClans>();
                setSubMasterPopup.Show(Panel_FriendsClans.Type.CLAN_SUBMASTER, null);
            }
        }
    }


    public void OnClickSetMemberAsAdmin() {
        GameObject prefab = Resources.Load(Prefabs.Popup_CLAN_MASTER, typeof(GameObject)) as GameObject;
        if (!GameManager.Get().myPlayer.isClanMaster) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg10"), Panel_Alert.ButtonType.OKAY, null);
        } else if (prefab != null) {
            GameObject popup = NGUITools.AddChild(gameObject, prefab);

            if (popup != null) {
                setMasterPopup = popup.GetComponent<Panel_FriendsClans>();
                setMasterPopup.Show(Panel_FriendsClans.Type.CLAN_MASTER, null);
            }
        }
    }

    void PostSetMemberAsAdmin(string userID) {
        var uID = userID.Trim();
        if (string.IsNullOrEmpty(uID)) return;

        GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg05"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert2, int result2) {
            if (result2 == 1) {
                showLoadingAlert(LocalizerUtility.Localized("loading_request"));
                var packet = new Packet();
                packet.type = Packet.Type.SETCLAN_AS;

                var data = new SetClanMemberAs();
                data.userID = uID;
                data.permission = 1;

                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        });
    }

    #region change clan name
    public void OnClickClanNameChange() {
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        if (!myPlayer.isClanMaster) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg080"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        var alert = GameManager.Get().showCustomAlert ("messageBox_input", LocalizerUtility.Localized("clan_msg065"), delegate(Panel_Alert alert2, int result2) {
            if (result2 >= 1) {
                PostClanNameChange(((Panel_Input_Alert)alert2).text);
            }
        }, Panel_Alert.ButtonType.YES_NO, null, null, false);
        alert.title=LocalizerUtility.Localized("clan_msg082");
    }

    void PostClanNameChange(string newName) {
        string newClanName = newName.Trim();
        if (newClanName.Length < 1) {
            return;
        }

        GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("clan_msg081"), newClanName), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert2, int result2) {
            if (result2 == 1) {
                showLoadingAlert(LocalizerUtility.Localized("loading_wait"));
                var packet = new Packet();
                packet.type = Packet.Type.CHANGE_CLAN_NAME;

                var data = new ChangeClanName();
                data.name = newClanName;
                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        });
    }
    #endregion


    #region clan member management function
    public void OnClickIncreaseMembers() {
        GameManager.Get().showAlert(LocalizerUtility.Localized("clan_msg076"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
            if (result == 1) {
                showLoadingAlert(LocalizerUtility.Localized("loading_wait"));

                var packet = new Packet();
                packet.type = Packet.Type.BUY_ITEM;

                var data = new BuyItem();
                data.dataID = 1003;
                Utility.AppendValue(packet, data);
                ClientManager.SendPacket(packet, true);
            }
        });
    }

    public void OnClickBanPlayerFromInfo() {
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        TPlayer selectedSub = friendInfo.Player;
        string name = selectedSub.@public.name;

        if (Utility.IsSubOwner(selectedSub.id, myPlayer.tclan)) {
            GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("clan_msg026"), name), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
                if (result == 1) {
                    PostBanSemiAdmin(selectedSub.@public.name);
                }
            });
        } else {
            GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized("messageBox_deleteClanMember"), name), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
                if (result == 1) {
                    PostBanPlayer(selectedSub.id);
                }
            });
        }
    }

    public void PostBanPlayer(long playerID) {
        var packet = new Packet();
        packet.type = Packet.Type.BAN_CLAN_MEMBER;

        var data = new BanClanMember();
        data.playerID = playerID;
        Utility.AppendValue(packet, data);
        ClientManager.SendPacket(packet, true);
    }

    public void PostBanSemiAdmin(string userName) {
        var packet = new Packet();
        packet.type = Packet.Type.SETCLAN_AS;
        var data = new SetClanMemberAs();
        data.userName = userName;
        data.permission = 0;

        Utility.AppendValue(packet, data);
        ClientManager.SendPacket(packet, true);
    }

    public void OnClickSetComment() {
        var noSwearWord = BadWordFilter.isFilterString(clanCommentInput.value);
        if (noSwearWord) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("messageBox_checkBadWord"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        showLoadingAlert(LocalizerUtility.Localized("loading_request"));
        var packet = new Packet();
        packet.type = Packet.Type.SET_CLAN_COMMENT;

        var data = new SetClanComment();
        data.comment = clanCommentInput.value;

        Utility.AppendValue(packet, data);

        ClientManager.SendPacket(packet, true);
    }

    // 친구 신청하기.
    public void OnClickFollowUser() {
        if (!AssetBundleManager.get().IsPatchVersionEqualsToServer()) {
            GameManager.Get().showAlert(LocalizerUtility.Localized("messageBox_reInstallClient"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) {
                if (result == 1) {
                    AssetBundleManager.get().ResetLoad(true);
                    UnityEngine.SceneManagement.SceneManager.LoadScene(Constants.SceneLogin);
                }
            });

            return;
        }

        showLoadingAlert(LocalizerUtility.Localized("loading_wait"));
        var packet = new Packet();
        packet.type = Packet.Type.REQUEST_FRIEND;

        var data = new FollowFriend();
        data.playerID = friendInfo.Player.id;
        
        Utility.AppendValue(packet, data);
        ClientManager.SendPacket(packet, true);
    }
    #endregion


    #region player info function
    void Reload() {
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        TClan tclan = myPlayer.tclan;

        if (tclan != null) {
            leftPanel.SetActive(true);
            topBar.Init(string.Format("{0} {1}", tclan.name, LocalizerUtility.Localized("clan_msg06")));
            clanLadderScore.text = tclan.score.ToString();
            Utility.SetActive(clanRankLabel, true);

            if (tclan.players != null) {
                for (int i = 0; i < tclan.players.Count; i++) {
                    TPlayer player = tclan.players[i];
                    if (player.id == tclan.ownerID) {
                        clanMasterName.text = string.Format("{0} {1} {2}", LocalizerUtility.Localized("clan_msg07"), LocalizerUtility.Localized("clan_msg0116"), player.@public.name);
                    }
                }
            }

            if (tclan.rank == -1) {
                clanRankLabel.text = LocalizerUtility.Localized("clan_msg0116");
            } else {
                clanRankLabel.text = string.Format("{0}{1}", tclan.rank, LocalizerUtility.Localized("clan_msg0118"));
            }

            clanLevel.text = string.Format("{0} {1} {2}", LocalizerUtility.Localized("clan_msg08"), LocalizerUtility.Localized("clan_msg09"), tclan.level);
            clanMemberCount.text = string.Format("{0} {1} {2} {3}", LocalizerUtility.Localized("clan_msg020"),tclan.players.Count, tclan.maxPlayers, LocalizerUtility.Localized("clan_msg0111"));

            manageMaxPlayersLabel.text = string.Format("{0} {1} {2}", tclan.maxPlayers, LocalizerUtility.Localized("store_msg077"), LocalizerUtility.Localized("clan_msg015"));
            clanNotice.text = string.Format("{0} {1}", LocalizerUtility.Localized("clan_msg024"), tclan.comment);

            clanCommentInput.value = tclan.comment;

            if (tclan.level < 15) {
                clanMineral.text = string.Format("{0} {1}", Utility.ToMoneyNum(tclan.gameMoney), Utility.ToMoneyNum(tclan.nextGameMoney));
                clanMineralAbove.text = string.Format("{0} {1} {2} {3}", LocalizerUtility.Localized("user_msg021"), LocalizerUtility.Localized("clan_msg0112"), tclan.level, tclan.level + 1);
            } else {
                clanMineral.text = string.Format("{0}", Utility.ToMoneyNum(tclan.gameMoney));
                clanMineralAbove.text = string.Format("{0} {1}", LocalizerUtility.Localized("clan_msg07"), tclan.level);
            }
            UISlider mineralSliderSlider = mineralSlider;
            mineralSliderSlider.value = tclan.nextGameMoney == 0 ? 1 : (float)tclan.gameMoney / tclan.nextGameMoney;
            clanEmblem.spriteName = Constants.ClanEmblemPrefix + tclan.ladderMarkID;

            markID = tclan.mark0ID == -1 ? 0 : tclan.mark0ID;
            markColor = FindColorIdxInConstants(Utility.ColorFrom(tclan.mark0Color));
            backgroundID = tclan.mark1ID == -1 ? 1000 : tclan.mark1ID;
            backgroundColor = FindColorIdxInConstants(Utility.ColorFrom(tclan.mark1Color));
            if (backgroundID < 1000) {
                backgroundID = 1000;
            }

            ResourceClanMark clanMarkxx = ResourceManager.Get().GetClanMarkByID(markID);
            clanMark.spriteName = clanMarkxx.spriteName;
            clanMark.color = Utility.ColorFrom(tclan.mark0Color);
            this.clanMarkBackground.color = Utility.ColorFrom(tclan.mark1Color);
            ResourceClanMark clanMarkBackground = ResourceManager.Get().GetClanMarkBackgroundByID(backgroundID);
            this.clanMarkBackground.spriteName = clanMarkBackground.spriteName ;

            noticeGroup.SetActive(true);

            Utility.SetActive(clanMemberScrollView, myPlayer.hasClan);
            underMineralGroup.SetActive(myPlayer.hasClan);
            tabMenu.SetActive(myPlayer.hasClan);

            if (tclan.players != null) {
                clanMemberScrollView.Init(tclan.players.Count, delegate(UIListItem item, int index) {
                    TPlayer info = tclan.players[index];
                    GameObject sprite = item.Target;
                    ClanMemberCell cell = sprite.GetComponent<ClanMemberCell>();
                    UILabel rank   =cell.rank;
                    UILabel name   = cell.name;
                    UILabel level  = cell.level;
                    UISprite medal = cell.medal;
                    UILabel recent = cell.recent;
                    UILabel mineral = cell.mineral;
                    UILabel ladder = cell.ladder;
                    UILabel clanLadderScoreLabel = cell.clanLadderScoreLabel;

                    if(tclan.ownerID == info.id) {
                        rank.text = LocalizerUtility.Localized("clan_msg0113");
                    } else if(Utility.IsSubOwner(info.id, tclan)) {
                        rank.text = LocalizerUtility.Localized("clan_msg0111");
                    } else if(tclan.aceID == info.id) {
                        rank.text = LocalizerUtility.Localized("clan_msg014");
                    } else if(tclan.championID == info.id) {
                        rank.text = LocalizerUtility.Localized("clan_msg041");
                    } else if(tclan.noblessID == info.id) {
                        rank.text = LocalizerUtility.Localized("clan_msg06");
                    } else if(tclan.veteranID == info.id) {
                        rank.text = LocalizerUtility.Localized("clan_msg011");
                    } else {
                        rank.text = LocalizerUtility.Localized("clan_msg020");
                    }
                    name.text = Utility.NickColor(info.@public.name, info.@public.nameColor);

                    level.text = string.Format("{0}", info.@public.level);
                    medal.atlas = DataManager.get().medalAtlas;
                    medal.spriteName = Math.Min(100, Math.Max(1, info.@public.level)).ToString();
                    medal.MarkAsChanged();

                    mineral.text = info.clan.depositGameMoney.ToString();

                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime lastConnectedDate = dt.AddMilliseconds(info.@public.lastConnectedAt);
                    DateTime lastConnectedDateLocal = lastConnectedDate.ToLocalTime();
                    recent.text = Utility.ToPrettyFormat(DateTime.Now - lastConnectedDateLocal);

                    ladder.text = string.Format ("{0} {1}", LocalizerUtility.Localized("clan_msg040"), info.@public.ladderScore);
                    Utility.SetActive(ladder, GameManager.Get().PersonalLadderEnabled);
                    cell.scoreBox.SetActive(GameManager.Get().PersonalLadderEnabled);

                    clanLadderScoreLabel.text = info.clan.depositScore.ToString();

                    cell.init(this, clanMemberScrollView, info, myPlayer.hasClanAdmin, tclan);
                    NGUITools.SetActive(sprite, true);
                }, false);

                clanMemberScrollView.UpdateCurrentPosition();
            }
        } else {
            leftPanel.SetActive(false);
            topBar.Init(string.Format("{0} {1}", LocalizerUtility.Localized("clan_msg014"), LocalizerUtility.Localized("clan_msg04")));
            Utility.SetActive(clanRankLabel, false);

            noticeGroup.SetActive(false);
            clanMark.spriteName = string.Empty;
            clanMarkBackground.spriteName = string.Empty;

            changeClanNameLabel.text = LocalizerUtility.Localized("clan_msg082");
        }

        beforeJoinPanel.SetActive(!myPlayer.hasClan);
        noticeGroup.SetActive(myPlayer.hasClan);
        Utility.SetActive(clanLevelInfoButton, myPlayer.hasClan);
    }
    #endregion

    #region tab menu function
    void ShowTab(int idx) {
        int i=0;
        while(i<tabs.Length) {
            buttonTabs[i].spriteName = (i==idx) ? "Button_Tap_Pressed_S" : "Button_Tap_Normal_S";
            NGUITools.SetActive(tabs[i].gameObject, i == idx);
            ++i;
        }
    }

    public void OnClickClanBoard() {
        if (LocalizerUtility.Localized("clan_msg046").Equals("clan_msg046")) {
            GameManager.Get().showAlert (LocalizerUtility.Localized("clan_msg090"), Panel_Alert.ButtonType.OKAY, null);
        } else {
            Application.OpenURL(LocalizerUtility.Localized("clan_msg046"));
        }
    }
    #endregion

    #region clan level info
    public void OnClickClanLevelInfo() {
        currentCranLevelInfoNum = 1;
        ClanLevelInfoChange();
        clanLevelInfoPanel.SetActive(true);
        beforeClanLevelInfo.isEnabled = false;
        nextClanLevelInfo.isEnabled = true;
    }

    public void OnClickBeforeClanLevelInfoButton() {
        currentCranLevelInfoNum -= 1;
        nextClanLevelInfo.isEnabled = true;
        if (currentCranLevelInfoNum == 1) {
            beforeClanLevelInfo.isEnabled = false;
        }
        ClanLevelInfoChange();
    }

    public void OnClickNextClanLevelInfoButton() {
        currentCranLevelInfoNum += 1;
        beforeClanLevelInfo.isEnabled = true;
        if (currentCranLevelInfoNum == 3) {
            nextClanLevelInfo.isEnabled = false;
        }
        ClanLevelInfoChange();
    }

    void ClanLevelInfoChange() {
        clanLevelInfoLabel.text = string.Format("{0} - {1}", ((currentCranLevelInfoNum - 1) * 5 + 1), currentCranLevelInfoNum * 5);
        clanLevelInfoImage.sprite2D = Utility.LoadResource(string.Format(Localizer.LocalizingPath() + Constants.PathUIWindow + "Clan_Level_Info_Image[{0}]", currentCranLevelInfoNum), typeof(Sprite), true) as Sprite;
    }

    public void OnClickClanLevelInfoClose() {
        clanLevelInfoPanel.SetActive(false);
    }
    #endregion

    #region clan class info
    public void OnClickClanClassInfo() {
        string labelStr;
        if (GameManager.Get().ClanLadderEnabled)
            labelStr = LocalizerUtility.Localized("club_msg0103");
        else
            labelStr = LocalizerUtility.Localized("club_msg0104");

        Panel_Alert alert = GameManager.Get().showAlert(labelStr, Panel_Alert.ButtonType.OKAY, null);
        alert.messageLabel.alignment = NGUIText.Alignment.Left;
    }
    #endregion

}
