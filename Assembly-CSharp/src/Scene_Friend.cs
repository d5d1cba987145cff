/*
 * Runs a four-tab friends screen: the friend list, incoming friend requests, a tab for editing the
 * player's comment and recommending a friend, and a couple tab. Start sends GET_FRIENDS.
 * handleEvent stores the result (the friend list in the player, plus the comment text, recommended
 * name and incoming requests) and then redraws the current tab through RefreshTab. Button handlers
 * build add, remove, comment, recommend and follow packets and most of them show a loading alert;
 * the matching result case hides it, shows an alert and, on success, asks for the friend list
 * again so the view is rebuilt. The tab index idx is the shared state: RefreshTab sets it, ShowTab
 * styles the buttons and panels from it, and each GET_FRIENDS result redraws whichever tab it
 * holds.
 */
using UnityEngine;
using System.Collections.Generic;
using lesiam;
using UnityEngine.SceneManagement;

public class Scene_Friend : Scene_Base {
    
    /// <summary>
    /// Tab button sprites, indexed the same way as tabs; ShowTab walks tabs.Length entries of this
    /// array, so it needs at least as many buttons as there are tab panels.
    /// </summary>
    public UISprite[]           tabButtons;
    public UIPanel[]            tabs;
    public Panel_TopBar         topBar;
    /// <summary>
    /// Current tab: 0 friend list, 1 requests, 2 comment and recommendation management, 3 couple.
    /// RefreshTab has refresh logic for 0, 1 and 3 only; tab 2 is just shown.
    /// </summary>
    private int                 idx;
    
    public UILabel              recommnedUser;
    public UIDraggablePanel2    friendListScrollView;
    public Panel_FriendInfo     friendInfo;
    
    public UIInput              friendOneMadiInput;
    public UILabel              friendCount;
    public UILabel              friendRecommendLabel;
    public UIInput              friendRecommendInput;
    public GameObject           afterRecommendHide;

    public GameObject           friendRequestCell;
    public UITable              friendRequestTable;
    /// <summary>
    /// The list in the requests tab is driven by friendRequestScrollView, while this scroll view is
    /// what each FriendRequestCell receives in Init.
    /// </summary>
    public UIScrollView         friendReqScrollView;
    public UIDraggablePanel2    friendRequestScrollView;
    /// <summary>
    /// Filled from each GET_FRIENDS result and null until the first one arrives;
    /// RefreshFriendRequestList treats null and empty the same way.
    /// </summary>
    private List<TPlayer>       incomingPlayers;

    [SerializeField] private GameObject _haveCouplePanel;
    [SerializeField] private GameObject _dayNumObject;
    /// <summary>
    /// Digit sprites for the couple day count; RefreshLover puts the ones digit at index 0 and
    /// higher digits at higher indexes.
    /// </summary>
    [SerializeField] private UISprite[] _dayNums = new UISprite[4];
    [SerializeField] private UILabel    _myName;
    [SerializeField] private UILabel    _loverName;
    [SerializeField] private GameSprite _myCharactor;
    [SerializeField] private GameSprite _loverCharactor;
    [SerializeField] private Animator   _heartAni;
    [SerializeField] private GameObject _noCouplePanel;
    [SerializeField] private GameObject _letter;
    [SerializeField] private GameSprite _witch;
    [SerializeField] private UILabel    _noCoupleMessage;
    [SerializeField] private UI2DSprite _noCoupleMessageGra;
    [SerializeField] private GameObject _loverBtn;

    [SerializeField] private UILabel    _emptyFieldText;
    
    #region Tinder
    /// <summary>
    /// Set only when a GET_FRIENDS result carries a recommended player, so a result without one
    /// keeps the previous name.
    /// </summary>
    public string                           recommendedFriend;
    public GameObject                       recommendUILayer;
    #endregion

    #region Event Handlers
    public override void handleEvent(GameEvent e)
    {
        base.handleEvent(e);
        Packet packet;
        switch (e.type)
        {
            case GameEventType.SOCKET_GOT_PACKET:
                // Every friend-related result comes through this one packet event and is told
                // apart by packet.type below.
                packet = e.args[0] as Packet;
                // 친구관련
                // 되돌아온 요청을 처리한다
                switch (packet.type)
                {
                    case Packet.Type.GET_FRIENDS_RESULT:
                        // Closes the loading alert that requestGetFriend opened.
                        hideLoadingAlert();
                        GetFriendsResult getFriendsResult = Utility.GetExtensible<GetFriendsResult>(packet);
                        GameManager.Get().myPlayer.handleGetFriendsResult(getFriendsResult);
                        friendOneMadiInput.value = getFriendsResult.myComment;
                        if(getFriendsResult.recommended != null)
                        {
                            recommendedFriend = getFriendsResult.recommended.@public.name;
                        }
                        // The request list is kept here for RefreshFriendRequestList, while the
                        // friend list itself lives in myPlayer through handleGetFriendsResult.
                        incomingPlayers = getFriendsResult.incomingPlayers;
                        recommendUILayer.SetActive(getFriendsResult.showRecommendFriend);
                        // Redraws the tab the user is on, so a reload triggered by add, remove or
                        // recommend updates the visible tab without switching it.
                        RefreshTab(idx);
                        break;

                    case Packet.Type.SET_FRIEND_COMMENT_RESULT:
                        SetFriendCommentResult setFriendCommentResult = Utility.GetExtensible<SetFriendCommentResult>(packet);
                        hideLoadingAlert();
                        if(LMPacketResult.isSuccess(setFriendCommentResult.status))
                        {
                            GameManager.Get().showAlert(LocalizerUtility.Localized("friend_comment_saved"), Panel_Alert.ButtonType.OKAY);
                        }
                        else
                        {
                            GameManager.Get().showAlert(setFriendCommentResult.message, Panel_Alert.ButtonType.OKAY);
                        }
                        break;

                    case Packet.Type.SET_RECOMMEND_FRIEND_RESULT:
                        SetRecommendFriendResult setRecommendFriendResult = Utility.GetExtensible<SetRecommendFriendResult>(packet);
                        hideLoadingAlert();
                        if(LMPacketResult.isSuccess(setRecommendFriendResult.status))
                        {
                            GameManager.Get().showAlert(LocalizerUtility.Localized("3775"), Panel_Alert.ButtonType.OKAY);
                            // After a successful recommendation the input is disabled and its
                            // surrounding UI hidden, so the recommendation can't be sent again
                            // from this screen, and then the list is reloaded.
                            friendRecommendLabel.text = LocalizerUtility.Localized("3776");
                            friendRecommendInput.enabled = false;
                            afterRecommendHide.SetActive(false);
                            requestGetFriend();
                        }
                        else
                        {
                            GameManager.Get().showAlert(setRecommendFriendResult.message, Panel_Alert.ButtonType.OKAY);
                        }
                        break;

                    // Both PostAddFriend and FriendRequestAccept send ADD_FRIEND. The server
                    // message is shown whether the add worked or not, and the list reloads only on
                    // success.
                    case Packet.Type.ADD_FRIEND_RESULT:
                        AddFriendResult addFriendResult = Utility.GetExtensible<AddFriendResult>(packet);
                        hideLoadingAlert();
                        GameManager.Get().showAlert(addFriendResult.message, Panel_Alert.ButtonType.OKAY);
                        if(LMPacketResult.isSuccess(addFriendResult.status))
                        {
                            requestGetFriend();
                        }
                        break;

                    case Packet.Type.REMOVE_FRIEND_RESULT:
                        RemoveFriendResult removeFriendResult = Utility.GetExtensible<RemoveFriendResult>(packet);
                        hideLoadingAlert();
                        if (LMPacketResult.isSuccess(removeFriendResult.status))
                        {
                            GameManager.Get().showAlert(LocalizerUtility.Localized("friend_removed"), Panel_Alert.ButtonType.OKAY);
                            // The info panel is closed because it may still show the player who
                            // was just removed; the list is then reloaded.
                            Utility.SetActive(friendInfo, false);
                            requestGetFriend();
                        }
                        else
                        {
                            GameManager.Get().showAlert(removeFriendResult.message, Panel_Alert.ButtonType.OKAY);
                        }
                        break;
                }
                break;
        }
    }
    #endregion

    #region MonoBehaviour Events
    public override void Awake()
    {
        // Nothing runs, not even base.Awake, unless the game's initial scene load has finished.
        if(GameManager.Get().isSceneInitLoaded)
        {
            base.Awake();
            idx = 0;

            TrackPage trackPage = new TrackPage();
            trackPage.page = "COUPLE_PAGE";
            ClientManager.SendPacket(Packet.Type.TRACK_PAGE, trackPage);
            
            // Shows the friend list tab right away. The list stays empty until the GET_FRIENDS
            // result from Start arrives and calls RefreshTab.
            ShowTab(idx);
            
            if(GameManager.Get().showSnow)
            {
                ShowBackgroundParticle();
            }
            
            Utility.SetActive(_emptyFieldText, false);
        }
    }

    public override void Start()
    {
        base.Start();
        requestGetFriend();
        // The couple tab button is shown only when the couple feature is enabled.
        _loverBtn.SetActive(GameManager.Get().CoupleEnabled);
    }
    #endregion

    #region Request Logic
    private void requestGetFriend()
    {
        // The request type is set on the packet and the empty GetFriends payload is appended to
        // it. The loading alert stays up until the GET_FRIENDS_RESULT case hides it.
        Packet requestPacket = new Packet();
        requestPacket.type = Packet.Type.GET_FRIENDS;
        GetFriends getFriends = new GetFriends();
        Utility.AppendValue(requestPacket, getFriends);
        ClientManager.SendPacket(requestPacket); // SocketLayer에 전송
        showLoadingAlert(LocalizerUtility.Localized("0191"));
    }
    #endregion

    #region Event Handler
    public override void OnBack()
    {
        // OnBackBase returning false means the base class did not consume the back action, so the
        // lobby is loaded instead.
        if (!OnBackBase())
        {
            AwesomeSceneManager.Get().LoadLobby();
        }
    }
    #endregion
    
    #region Tab Logic
    // If the tab exists, refresh that tab
    private void RefreshTab(int idx)
    {
        // 현재 누른 인덱스로 갱신, 보여준다.
        this.idx = idx;
        // The parameter hides the field, so this.idx is the stored tab. The empty-field label is
        // cleared before each refresh so that a message from the previous tab does not remain.
        ShowTab(this.idx);
        Utility.SetActive(_emptyFieldText, false);
        
        if (idx == 0)
        {
            RefreshFriendList();
        }
        else if (idx == 1)
        {
            RefreshFriendRequestList();
        }
        else if (idx == 3)
        {
            RefreshLover();
        }
    }
    
    public void OnFriendListMenu()
    {
        RefreshTab(0);
    }
    
    public void OnFriendRequestListMenu()
    {
        RefreshTab(1);
    }
    
    // 친구목록 한마디 수정
    public void OnFriendManageMenu()
    {
        RefreshTab(2);
    }
    
    // 연애중메뉴
    public void OnLoverMenu()
    {
        RefreshTab(3);
    }
    
    // 친구목록 탭에서 한마디 절용 확정 버튼을 눌렀을때 이벤트
    public void OnClickSaveComment()
    {
        // The packet is built before validation; on an empty or filtered comment it is dropped and
        // nothing is sent.
        Packet requestPacket = new Packet();
        requestPacket.type = Packet.Type.SET_FRIEND_COMMENT;
        SetFriendComment setFriendComment = new SetFriendComment();
        
        string text = friendOneMadiInput.value;

        if(string.IsNullOrEmpty(text))
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("0933"), Panel_Alert.ButtonType.OKAY);
            return;
        }
        
        // Text that BadWordFilter flags stops the save without showing an alert from this method.
        if(BadWordFilter.isFilterString(text))
            return;
        
        setFriendComment.text = text;
        Utility.AppendValue(requestPacket, setFriendComment);
        ClientManager.SendPacket(requestPacket); // SocketLayer에 전송
        showLoadingAlert(LocalizerUtility.Localized("0411"));
    }
    
    // type 0: node
    // type 1: name
    public void PostAddFriend(int type, string value)
    {
        // The emptiness check uses the trimmed copy; value is then sent as it was passed in. For
        // type 0 it is sent as userID and for type 1 as name; with any other type neither field is
        // set.
        string text = value.Trim();
        if(string.IsNullOrEmpty(text))
        {
            return;
        }
        
        // This loading alert is closed in the ADD_FRIEND_RESULT case.
        showLoadingAlert(LocalizerUtility.Localized("0818"));
        Packet requestPacket = new Packet();
        requestPacket.type = Packet.Type.ADD_FRIEND;
        AddFriend addFriend = new AddFriend();
        
        if(type == 0)
        {
            addFriend.userID = value;
        }
        else if(type == 1)
        {
            addFriend.name = value;
        }
        Utility.AppendValue(requestPacket, addFriend);
        ClientManager.SendPacket(requestPacket); // SocketLayer에 전송
    }

    public void OnClickAddById()
    {
        Panel_Alert panel = GameManager.Get().showCustomAlert("0345", LocalizerUtility.Localized("normal_form"), delegate(Panel_Alert alert, int result)
        {
            // A result of 1 or more counts as confirmation; the callback reads the typed text from
            // the alert as a Panel_Input_Alert and sends it as a user ID.
            if(result >= 1)
            {
                PostAddFriend(0, (alert as Panel_Input_Alert).text);    
            }
        }, Panel_Alert.ButtonType.YES_NO);
        panel.title = LocalizerUtility.Localized("0320");
    }
    public void OnClickAddByName()
    {
        Panel_Alert panel = GameManager.Get().showCustomAlert("0341", LocalizerUtility.Localized("normal_form"), delegate(Panel_Alert alert, int result)
        {
            if(result >= 1)
            {
                // Same flow as OnClickAddById, but the text is sent as a player name (type 0
                // versus type 1).
                PostAddFriend(1, (alert as Panel_Input_Alert).text);
            }
        }, Panel_Alert.ButtonType.YES_NO);
        panel.title = LocalizerUtility.Localized("0328");
    }
    
    public void OnClickDeleteFriend()
    {
        GameManager.Get().showAlert(LocalizerUtility.Localized("0312"),
                                    Panel_Alert.ButtonType.YES_NO ,delegate(Panel_Alert alert, int result) // callback
        {
            // Only result 1 confirms. PostFriendDelete is called with no player, so it deletes the
            // friend shown in friendInfo.
            if(result == 1)
            {
                PostFriendDelete();
            }
        });
    }

    // Friend delete through clicking on the friend member cell directly
    public void PostFriendDelete(TPlayer player = null)
    {
        showLoadingAlert(LocalizerUtility.Localized("0352"));
        Packet.Type type = Packet.Type.REMOVE_FRIEND;
        RemoveFriend removeFriend = new RemoveFriend();

        // With no player argument, the id comes from the player currently open in friendInfo, so
        // that panel must hold a player; a cell can instead pass its own player.
        removeFriend.playerID = (player == null) ? friendInfo.Player.id : player.id;
        ClientManager.SendPacket(type, removeFriend);
    }
    
    public void OnClickFollowFriend()
    {
        // If the local patch version differs from the server's, following is not sent. Confirming
        // the prompt resets the asset bundle load and goes back to the login scene.
        if (AssetBundleManager.get().IsPatchVersionEqualsToServer() == false)
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("1137"), Panel_Alert.ButtonType.YES_NO , delegate(Panel_Alert alert, int result) // callback
            {
                if(result == 1)
                {
                    AssetBundleManager.get().ResetLoad(true);
                    SceneManager.LoadScene("Scene_Login");
                }
            });
        }
        else
        {
            showLoadingAlert(LocalizerUtility.Localized("0411"));
        
            Packet.Type type = Packet.Type.FOLLOW_FRIEND;
            // The FOLLOW_FRIEND result (203) is handled in Scene_Base, which closes this loading
            // alert.
            FollowFriend followFriend = new FollowFriend();

            // The followed friend is the one currently shown in friendInfo.
            followFriend.playerID = friendInfo.Player.id;
            ClientManager.SendPacket(type, followFriend);
        }
    }

    public void onRecommendFriend()
    {
        // The trimmed ID is both checked and sent; an empty entry does nothing and shows no alert.
        string userID = friendRecommendInput.value.Trim();
        
        if(string.IsNullOrEmpty((userID)))
        {
            return;
        }

        Packet.Type type = Packet.Type.SET_RECOMMEND_FRIEND;
        SetRecommendFriend setRecommendFriend = new SetRecommendFriend();
        setRecommendFriend.userID = userID;
        ClientManager.SendPacket(type, setRecommendFriend);
        showLoadingAlert(LocalizerUtility.Localized("0604"));
    }

    public void FriendRequestAccept(long id)
    {
        Packet.Type type = Packet.Type.ADD_FRIEND;
        AddFriend addFriend = new AddFriend();

        // Accepting a request sends ADD_FRIEND with the requester's playerID instead of a userID
        // or name, and shows no loading alert.
        addFriend.playerID = id;

        ClientManager.SendPacket(type, addFriend);
    }

    public void FriendRequestDisaccept(long id)
    {
        Packet.Type type = Packet.Type.REMOVE_FRIEND;
        RemoveFriend removeFriend = new RemoveFriend();

        // Declining sends the same REMOVE_FRIEND request as PostFriendDelete, with the requester's
        // id.
        removeFriend.playerID = id;

        ClientManager.SendPacket(type, removeFriend);
    }

    private void RefreshFriendList()
    {
        MyPlayer player = GameManager.Get().myPlayer;
        List<TPlayer> tfriends = player.tfriends;
        
        // Only a null list shows the empty-friends message. A non-null empty list leaves the label
        // hidden, as RefreshTab left it.
        if (tfriends == null)
        {
            Utility.SetActive(_emptyFieldText, true);
            _emptyFieldText.text = LocalizerUtility.Localized("3236");
            return;
        }
        
        // Init takes the item count and a callback that fills each cell. The callback binds the
        // cell to the friend at that index and hands it this scene and friendInfo so that tapping
        // a cell can open the details.
        friendListScrollView.Init(tfriends.Count, delegate(UIListItem item, int index)
        {
            GameObject go = item.Target;
            TPlayer temp = tfriends[index];
            
            FriendMemberCell dropCell = go.GetComponent<FriendMemberCell>();
            dropCell.init(this, friendListScrollView ,temp, friendInfo);
        });
        
        // Recomputes the scroll position after the item count may have changed.
        friendListScrollView.UpdateCurrentPosition();

        if (tfriends.Count > 0)
        {
            Utility.SetActive(_emptyFieldText, false);
        }
    }

    private void RefreshFriendRequestList()
    {
        // The "no requests" message is shown first and hidden only after a non-empty list has been
        // put into the scroll view.
        Utility.SetActive(_emptyFieldText, true);
        _emptyFieldText.text = LocalizerUtility.Localized("0004");

        if (incomingPlayers != null && incomingPlayers.Count > 0)
        {
            friendRequestScrollView.Init(incomingPlayers.Count, delegate(UIListItem item, int index)
            {
                GameObject go = item.Target;
                // Indexes past the end of incomingPlayers are skipped instead of read.
                if (incomingPlayers.Count <= index)
                    return;
                TPlayer temp = incomingPlayers[index];

                FriendRequestCell dropCell = go.GetComponent<FriendRequestCell>();
                dropCell.Init(this, friendReqScrollView, temp);
            });

            friendRequestScrollView.UpdateCurrentPosition();

            Utility.SetActive(_emptyFieldText, false);
        }
    }

    private void RefreshLover()
    {
        MyPlayer player = GameManager.Get().myPlayer;
        TPlayerPublic publicPlayer = player.tplayer.@public;
        string spouse;
        // A non-empty coupleName means the player is in a couple. An empty name shows the
        // no-couple panel instead.
        if (publicPlayer.coupleName != string.Empty)
        {
            _haveCouplePanel.SetActive(true);
            _noCouplePanel.SetActive(false);

            int totalDay = publicPlayer.coupleDay;
            int forPrintDay = 4;

            int forPrintDayval = 1;
            int i = 0;
            
            int[] dayValArr = new int[forPrintDay];
            // Splits the day count into decimal digits, ones first. For example 257 gives
            // 257%10/1=7, 257%100/10=5, 257%1000/100=2, 257%10000/1000=0, so dayValArr is
            // [7,5,2,0]. Only four digits are kept, so days from 10000 up lose their higher
            // digits.
            for (int k = totalDay; i < forPrintDay; i++)
            {
                dayValArr[i] = k % (forPrintDayval * 10) / forPrintDayval;
                forPrintDayval *= 10;
            }
            
            spouse = publicPlayer.coupleName;
            
            _myName.text = publicPlayer.name;
            _loverName.text = spouse;

            ResourceUnit myProfile = ResourceManager.Get().getUnitByID(player.tplayer.@private.humanAvatarID);
            if (myProfile != null)
            {
                _myCharactor.resourceSprite = myProfile.sprite;
                _myCharactor.actionName = "idle02";
                _myCharactor.Play();
                _myCharactor.MakePixelPerfect();
            }
            
            ResourceUnit loverProfile = ResourceManager.Get().getUnitByID(publicPlayer.coupleAvatarID);
            if (loverProfile != null)
            {
                _loverCharactor.resourceSprite = loverProfile.sprite;
                _loverCharactor.actionName = "Hide";
                _loverCharactor.Play();
                _loverCharactor.MakePixelPerfect();
            }

            // The actions set just above are replaced here, so after this block the player's
            // character plays couple_action and the lover plays idle02, while the heart animator
            // receives its end trigger.
            _heartAni.SetTrigger("end");

            _myCharactor.actionName = "couple_action";
            _loverCharactor.actionName = "idle02";
            _myCharactor.Play();
            _loverCharactor.Play();

            // 앞자리의 0은 표시하지 않는다
            int digitCount = forPrintDay;
            // Counts down from the highest digit and stops at the first non-zero one. For
            // [7,5,2,0], digit 3 is zero, so digitCount becomes 3 and the loop stops at digit 2. A
            // day count of 0 makes digitCount 0, so no digit sprites are set.
            for (int digit = forPrintDay - 1; digit >= 0; digit--)
            {
                if (dayValArr[digit] != 0)
                    break;
                digitCount--;
            }

            int widthVal = 0;
            // Each digit sprite is named latter plus its digit. Digit 0 keeps its position, and
            // each higher digit is placed further left by half its own width plus half of the
            // previous sprite's width. For example, widths 20 and 30 put digit 1 at -25.
            for (int digit = 0; digit < digitCount; digit++)
            {
                _dayNums[digit].spriteName = string.Format("latter{0}", dayValArr[digit]);
                _dayNums[digit].MakePixelPerfect();
                Utility.SetActive(_dayNums[digit], true);
                if (digit != 0)
                {
                    widthVal += (_dayNums[digit].width + _dayNums[digit - 1].width) / 2;
                    _dayNums[digit].transform.localPosition = new Vector3(-widthVal, 0);
                }
            }

            // Moves the digit group right by half the total offset so the number sits centered, at
            // a fixed height of -27.
            _dayNumObject.transform.localPosition = new Vector3(widthVal / 2, -27);
        }
        else
        {
            _haveCouplePanel.SetActive(false);
            _noCouplePanel.SetActive(true);

            // If the player holds a valid item 1024, the witch and the with-item message are shown
            // instead of the letter.
            if (player.hasValidItem(1024))
            {
                _letter.SetActive(false);
                Utility.SetActive(_witch, true);
                _noCoupleMessage.text = LocalizerUtility.Localized("no_couple_with_item");

                int witchKey = 5215;
                ResourceUnit witchUnit = ResourceManager.Get().getUnitByID(witchKey);
                if (witchUnit != null)
                {
                    _witch.resourceSprite = witchUnit.sprite;
                    _witch.actionName = "Stand_Normal";
                    _witch.Play();
                    _witch.MakePixelPerfect();
                }
                else
                {
                    _witch.actionName = "Stand_Normal";
                    _witch.Play();
                }
            }
            else
            {
                // Without the item, the letter and the default no-couple message are shown.
                _letter.SetActive(true);
                Utility.SetActive(_witch, false);
                _noCoupleMessage.text = LocalizerUtility.Localized("no_couple_message");
            }
        }
    }

    // panel은 외부에서 세팅해주세요
    // panel에서 idx만 가져옴
    private void ShowTab(int idx)
    {
        int i = 0;
        
        // The selected tab's button gets the _02 sprite and all the others get _01. An idx outside
        // 0..tabs.Length-1 leaves every button unselected.
        for (; i < tabs.Length; ++i)
        {
            tabButtons[i].spriteName = "common_menubutton_01";
            if (i == idx)
            {
                tabButtons[i].spriteName = "common_menubutton_02";
            }
        }
        
        for (i = 0; i < tabs.Length; ++i)
        {
            // Only the panel at idx stays active, so the tabs never show together; an out-of-range
            // idx hides them all.
            NGUITools.SetActive(tabs[i].gameObject, i == idx);
        }
    }
    #endregion

    public void GoToShop()
    {
        // Opens the shop scene through the scene manager with fixed arguments 3 and 2.
        AwesomeSceneManager.Get().LoadShop(3, 2);
    }
}
