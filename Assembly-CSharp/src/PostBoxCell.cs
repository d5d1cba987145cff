/*
 * Drives one row of the mailbox list. Initialize binds a TPost and the owning Panel_PostBox, then
 * styles the row by post type: couple posts get the couple look, best-friend and all other posts
 * get the default look. InitializeVideoAdv instead sets up a row offering a rewarded video. OnGet
 * is the row's button handler and branches on the same post types: it opens the confession panels,
 * opens a link, asks whether to accept a best-friend request, or simply requests the post from the
 * server. Video rows try one ad manager, fall back to a second, and on success send a use-item
 * packet and refresh the parent. Both sprite atlases are cached in static fields shared by every
 * cell.
 */
using UnityEngine;
using lesiam;

public class PostBoxCell : MonoBehaviour
{
    /// <summary>
    /// Codes compared with TPost.type. Any value not listed here gets the default styling and, in
    /// OnGet, only a REQUEST_GET_POST.
    /// </summary>
    private const int POST_TYPE_COUPLE_REQUEST = 3;
    private const int POST_TYPE_COUPLE_NOTICE = 4;
    private const int POST_TYPE_LINK_ONCE = 5;
    private const int POST_TYPE_LINK = 6;
    private const int POST_TYPE_BESTFRIEND = 7;

    /// <summary>
    /// Result passed to the yes/no alert callback that counts as accepting. Any other result sends
    /// accept = false.
    /// </summary>
    private const int ALERT_RESULT_YES = 1;
    /// <summary>
    /// dataID sent in the USE_ITEM packet after a video is watched.
    /// </summary>
    private const int VIDEO_HEART_ITEM_ID = 1013;

    public UILabel content;
    public UILabel coupleContent;
    public UILabel remainTimeLabel;
    public UILabel remainTime;
    public UILabel getBtnLabel;
    public UISprite icon;
    public UIDragScrollView dragScrollView;
    public GameObject remainGameObj;
    public UISprite cellBackgroud;
    public UITexture coupleBackgroud;
    public UISprite iconBackground;
    public UISprite btnBackground;
    public UIImageButton imageBtn;
    public UISprite remainBackground;

    private Panel_PostBox _parent;
    private TPost _post;
    /// <summary>
    /// Set only by InitializeVideoAdv. Initialize resets it to false, so a reused cell goes back to
    /// handling posts. OnGet checks it before reading _post.
    /// </summary>
    private bool _isVideoAdv = false;

    /// <summary>
    /// The prefab is loaded on first access and kept in a static field, so all cells share one
    /// load. Later calls only fetch the UIAtlas component. A failed load leaves the cache null, so
    /// the next access tries again.
    /// </summary>
    public static UIAtlas NewUIAsset
    {
        get
        {
            if (_NEW_UI_ASSET == null)
            {
                _NEW_UI_ASSET = Resources.Load("Atlas/NewUI/CommonAtlas/NewUIAtlas", typeof(GameObject)) as GameObject;
            }
            return _NEW_UI_ASSET.GetComponent<UIAtlas>();
        }
    }

    /// <summary>
    /// Same lazy, shared caching as NewUIAsset, using the couple-system atlas prefab.
    /// </summary>
    public static UIAtlas CoupleSystemUI
    {
        get
        {
            if (_COUPLE_SYSTEM_UI == null)
            {
                _COUPLE_SYSTEM_UI = Resources.Load("Atlas/CoupleSystem/CoupleSystemAtlas", typeof(GameObject)) as GameObject;
            }
            return _COUPLE_SYSTEM_UI.GetComponent<UIAtlas>();
        }
    }

    public TPost post
    {
        get
        {
            return _post;
        }
    }

    private static GameObject _NEW_UI_ASSET;
    private static GameObject _COUPLE_SYSTEM_UI;

    /// <summary>
    /// Couple requests and notices get the couple layout, and every other type gets the default
    /// layout. Assigning the scroll view lets drags that start on this cell scroll the list.
    /// </summary>
    public void Initialize(TPost post, Panel_PostBox parent, UIDraggablePanel2 draggablePanel)
    {
        _post = post;
        _parent = parent;
        _isVideoAdv = false;

        if (_post.type == POST_TYPE_COUPLE_REQUEST || _post.type == POST_TYPE_COUPLE_NOTICE)
        {
            RefreshCouplePost();
        }
        else if (_post.type == POST_TYPE_BESTFRIEND)
        {
            // Refresh writes the "get" label, so the "accept" label must be set after it or it
            // would be overwritten.
            Refresh();
            getBtnLabel.text = LocalizerUtility.Localized("common.btn.accept");
        }
        else
        {
            Refresh();
        }

        dragScrollView.scrollView = draggablePanel;
    }

    /// <summary>
    /// _post is left as it was. OnGet never reads it for this row because _isVideoAdv is checked
    /// first.
    /// </summary>
    public void InitializeVideoAdv(Panel_PostBox parent, UIDraggablePanel2 draggablePanel)
    {
        _parent = parent;
        _isVideoAdv = true;

        RefreshVideoAdv();

        dragScrollView.scrollView = draggablePanel;
    }

    private void Refresh()
    {
        if (_post == null)
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("common.alert.null_post"), Panel_Alert.ButtonType.OKAY);
            return;
        }

        // The atlas is switched before any sprite names are set, because NGUI resolves sprite
        // names in the sprite's current atlas.
        SetAtlas(NewUIAsset);

        Utility.SetActive(cellBackgroud, true);
        Utility.SetActive(content, true);
        Utility.SetActive(coupleContent, false);
        remainGameObj.SetActive(true);
        coupleBackgroud.gameObject.SetActive(false);

        // Truncated to whole seconds. For example, untilAt 1000 with a current time of 400.5 gives
        // 599, which ItemBeautyTime formats.
        long remainSec = (long)(_post.untilAt - Utility.getTime());
        // The bracketed hex codes are NGUI inline colour tags. The couple layout uses the same
        // pattern with different colours.
        remainTimeLabel.text = string.Format("[FFFFFF]{0}[26E8FF] ", LocalizerUtility.Localized("common.remaining_time")); ;
        remainTime.text = string.Format("[B46BFF]{0}", Utility.ItemBeautyTime(remainSec));

        getBtnLabel.text = LocalizerUtility.Localized("common.btn.get");

        // Link posts (types 5 and 6) show the gift icon, and every other default-layout post shows
        // the generic icon.
        icon.spriteName = (_post.type == POST_TYPE_LINK_ONCE || _post.type == POST_TYPE_LINK) ? "Icon_Gift" : "CommonIcon_52";
        icon.MakePixelPerfect();

        btnBackground.spriteName = "CommonBtn_01";
        imageBtn.normalSprite = "CommonBtn_03";
        imageBtn.hoverSprite = "CommonBtn_02";
        imageBtn.pressedSprite = "CommonBtn_02";
        imageBtn.disabledSprite = "CommonBtn_01";

        remainBackground.spriteName = "CommonInpMint_01";

        // Leading and trailing whitespace in the server message is removed before it is shown.
        content.text = (_post.message).Trim();

        icon.transform.localPosition = new Vector2(5, -5);
        iconBackground.spriteName = "CommonBox_01";
        iconBackground.transform.localPosition = new Vector2(-260, 2);
    }

    /// <summary>
    /// Mirror of Refresh for couple posts. It swaps which background and content label are visible
    /// and uses couple-atlas sprite names and colours.
    /// </summary>
    private void RefreshCouplePost()
    {
        if (_post == null)
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("common.alert.null_post"), Panel_Alert.ButtonType.OKAY);
            return;
        }

        SetAtlas(CoupleSystemUI);

        Utility.SetActive(cellBackgroud, false);
        Utility.SetActive(content, false);
        Utility.SetActive(coupleContent, true);
        remainGameObj.SetActive(true);
        coupleBackgroud.gameObject.SetActive(true);

        long remainSec = (long)(_post.untilAt - Utility.getTime());
        remainTimeLabel.text = string.Format("[FFFFFF]{0}[FB4F72] ", LocalizerUtility.Localized("common.remaining_time")); ;
        remainTime.text = string.Format("[FFE91B]{0}", Utility.ItemBeautyTime(remainSec));

        getBtnLabel.text = LocalizerUtility.Localized("common.btn.move");

        icon.spriteName = "CoupleIcon_06";
        icon.MakePixelPerfect();

        btnBackground.spriteName = "CoupleBtn_04";
        imageBtn.normalSprite = "CoupleBtn_05";
        imageBtn.hoverSprite = "CoupleBtn_04";
        imageBtn.pressedSprite = "CoupleBtn_09";
        imageBtn.disabledSprite = "CoupleBtn_05";

        remainBackground.spriteName = "CoupleBox_04";

        coupleContent.text = (_post.message).Trim();

        icon.transform.localPosition = new Vector2(1, -3);
        iconBackground.spriteName = "CoupleBox_01";
        iconBackground.transform.localPosition = new Vector2(-260, 0);
    }

    private void RefreshBestFriendPost()
    {
    }

    /// <summary>
    /// Video rows have no expiry, so the remaining-time group is hidden and the label shows a
    /// localized offer instead of a post message.
    /// </summary>
    private void RefreshVideoAdv()
    {
        SetAtlas(NewUIAsset);

        Utility.SetActive(cellBackgroud, true);
        Utility.SetActive(content, true);
        Utility.SetActive(coupleContent, false);
        remainGameObj.SetActive(false);
        coupleBackgroud.gameObject.SetActive(false);

        getBtnLabel.text = LocalizerUtility.Localized("common.btn.use");

        icon.spriteName = "CommonIcon_74";
        icon.MakePixelPerfect();

        btnBackground.spriteName = "CommonBtn_03";
        imageBtn.normalSprite = "CommonBtn_05";
        imageBtn.hoverSprite = "CommonBtn_01";
        imageBtn.pressedSprite = "CommonBtn_01";
        imageBtn.disabledSprite = "CommonBtn_02";
        content.text = LocalizerUtility.Localized("common.heart_video_adv");

        icon.transform.localPosition = new Vector2(5, -1);
        iconBackground.spriteName = "CommonBoxTitle_01";
        iconBackground.transform.localPosition = new Vector2(-260, 2);
    }

    /// <summary>
    /// Only these four sprites change atlas. The two cell backgrounds and the two content labels
    /// are switched by toggling which one is active.
    /// </summary>
    private void SetAtlas(UIAtlas atlas)
    {
        icon.atlas = atlas;
        iconBackground.atlas = atlas;
        btnBackground.atlas = atlas;
        remainBackground.atlas = atlas;
    }

    public void OnGet()
    {
        if (_isVideoAdv)
        {
            ShowVideoAds();
            return;
        }

        if (_post == null)
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("common.alert.null_post"), Panel_Alert.ButtonType.OKAY);
            return;
        }

        if (_post.type == POST_TYPE_COUPLE_REQUEST || _post.type == POST_TYPE_COUPLE_NOTICE)
        {
            // The player counts as already in a couple when their public coupleName is non-empty.
            bool isRegistered = Utility.IsNullOrEmpty(GameManager.Get().myPlayer.tplayer.@public.coupleName) == false;

            // A registered player receiving a new request declines it automatically and sends
            // REQUEST_GET_POST, without opening the panel. Notices (type 4) still open the panel.
            if (_post.type == POST_TYPE_COUPLE_REQUEST && isRegistered)
            {
                GameManager.Get().showAlert(LocalizerUtility.Localized("common.alert.already_couple"), Panel_Alert.ButtonType.OKAY);
                ClientManager.SendPacket(Packet.Type.ANSWER_CONFESSION, new AnswerConfession() { playerID = _post.fromPlayerID, accept = false });
                ClientManager.SendPacket(Packet.Type.REQUEST_GET_POST, new RequestGetPost() { postID = _post.postID });
                return;
            }

            // Two prefabs are needed: the NGUI panel goes under the lobby scene object, and the UI
            // object goes under confessionCanvas. SetParent with false keeps the prefab's local
            // layout. Init then links both to this post.
            Scene_Lobby scene = Scene_Lobby.Get();
            GameObject ui = Resources.Load("Prefabs/Panel/Panel_Confession_UI", typeof(GameObject)) as GameObject;
            GameObject panel = Resources.Load("Prefabs/Panel/Panel_Confession", typeof(GameObject)) as GameObject;
            Panel_Confession panelConfession = NGUITools.AddChild(scene.gameObject, panel).GetComponent<Panel_Confession>();
            Panel_Confession_UI confessionUi = Instantiate(ui).GetComponent<Panel_Confession_UI>();
            confessionUi.transform.SetParent(scene.confessionCanvas.transform, false);
            panelConfession.transform.localPosition = new Vector2(0, 40);
            panelConfession.Init(confessionUi, _post);
        }
        else if (_post.type == POST_TYPE_LINK_ONCE || _post.type == POST_TYPE_LINK)
        {
            // param holds the URL. Only LINK_ONCE also requests the post, so a LINK post can be
            // opened again.
            Application.OpenURL(_post.param);

            if (_post.type == POST_TYPE_LINK_ONCE)
            {
                ClientManager.SendPacket(Packet.Type.REQUEST_GET_POST, new RequestGetPost() { postID = _post.postID });
            }
        }
        else if (_post.type == POST_TYPE_BESTFRIEND)
        {
            // If a best friend is already registered, the request is declined and the post
            // requested with no prompt.
            if (Scene_Lobby.Get().bestFriendState == Constants.BestFriendState.Registered)
            {
                GameManager.Get().showAlert(LocalizerUtility.Localized("common.alert.buy_couple"), Panel_Alert.ButtonType.OKAY);
                ClientManager.SendPacket(Packet.Type.ANSWER_BESTFRIEND, new AnswerBestFriend() { playerID = _post.fromPlayerID, accept = false });
                ClientManager.SendPacket(Packet.Type.REQUEST_GET_POST, new RequestGetPost() { postID = _post.postID });
                return;
            }

            // The callback runs after the yes/no choice. It sends the answer, with accept true
            // only for ALERT_RESULT_YES, and requests the post whichever answer was given.
            GameManager.Get().showCustomAlert("", LocalizerUtility.Localized("common.alert.get_heart"), new Panel_Alert.Callback
            (
                delegate(Panel_Alert alert, int result)
                {
                    ClientManager.SendPacket(Packet.Type.ANSWER_BESTFRIEND, new AnswerBestFriend() { playerID = _post.fromPlayerID, accept = result == ALERT_RESULT_YES });
                    ClientManager.SendPacket(Packet.Type.REQUEST_GET_POST, new RequestGetPost() { postID = _post.postID });
                }
            ), Panel_Alert.ButtonType.YES_NO, LocalizerUtility.Localized("common.confirm_accept_apply_gift"), LocalizerUtility.Localized("common.do_not_retry"), false);
        }
        else
        {
            // Plain posts are collected by sending only the post ID.
            ClientManager.SendPacket(Packet.Type.REQUEST_GET_POST, new RequestGetPost() { postID = _post.postID });
        }
    }

    private void ShowVideoAds()
    {
        ShowAdmob();
    }

    /// <summary>
    /// Fallback chain: if the Admob manager fails it calls ShowTapjoy, and if that fails too
    /// OnVideoAdAllFailed shows an alert. Success from either one reaches OnVideoAdSuccess.
    /// </summary>
    private void ShowAdmob()
    {
        AdmobVideoAdManager.Get().ShowAd(OnVideoAdSuccess, ShowTapjoy);
    }

    private void ShowTapjoy()
    {
        TapjoyVideoAdManager.Get().ShowAd(OnVideoAdSuccess, OnVideoAdAllFailed);
    }

    /// <summary>
    /// Builds the USE_ITEM packet for the heart item, records the watch time as DateTime ticks,
    /// uses up one of videoAdvCount, then has the parent panel rebuild its list and badge before
    /// telling the player.
    /// </summary>
    private void OnVideoAdSuccess()
    {
        Packet packet = new Packet();
        packet.type = Packet.Type.USE_ITEM;
        UseItem item = new UseItem();
        item.dataID = VIDEO_HEART_ITEM_ID;
        Utility.AppendValue(packet, item);

        ClientManager.SendPacket(packet, true);

        GameManager.Get().lastVideoAdvWatchedTime = System.DateTime.Now.Ticks;
        GameManager.Get().videoAdvCount--;

        _parent.Refresh();
        _parent.RefreshBadge();

        GameManager.Get().showAlert(LocalizerUtility.Localized("common.alert.get_heart"), Panel_Alert.ButtonType.OKAY);
    }

    private void OnVideoAdAllFailed()
    {
        GameManager.Get().showAlert(LocalizerUtility.Localized("common.adv_failed"), Panel_Alert.ButtonType.OKAY);
    }
}
