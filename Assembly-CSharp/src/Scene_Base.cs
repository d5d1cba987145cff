/*
 * Base MonoBehaviour for every scene. On Awake it registers with the client and game managers,
 * records which scene is in front, frees assets left by the previous scene and reports the scene
 * to the server. Socket packets reach handleEvent. They are either stored in the shared static
 * WAITING_PACKETS list while gatheringPackets is set, or handled at once: player and option
 * updates, server alerts, chat, friend, follow and purchase results, and server questions. The
 * next scene's Start replays the stored packets. LateUpdate drives the client manager each frame,
 * reacts to the disconnect flag set by handleEvent, drains queued alerts and forwards Escape to
 * OnBack.
 */
using System.Collections;
using System.Collections.Generic;
using Global;
using lesiam;
using ProtoBuf;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Base : MonoBehaviour, EventListener
{
    private const string CONNECTED_BY_OTHER_DEVICE = "ConnectedByOtherDevice";
    [SerializeField]
    protected Canvas _canvas = (Canvas)null;
    /// <summary>
    /// Shared by all scene instances so packets survive a scene switch. handleEvent fills it while
    /// gatheringPackets is true, Start replays and clears it, and LateUpdate clears it when a
    /// disconnect is handled.
    /// </summary>
    protected static List<Packet> WAITING_PACKETS = new List<Packet>();
    /// <summary>
    /// Set by handleEvent on SOCKET_DISCONNECTED and consumed by LateUpdate, so the disconnect
    /// popup logic runs once per disconnect, during the frame update.
    /// </summary>
    protected static bool socketDisconnected = false;
    protected static bool gotPushToken = false;
    /// <summary>
    /// Per instance and initially false. LateUpdate sets it after an unexpected disconnect, and
    /// from then on this instance buffers incoming packets instead of handling them.
    /// </summary>
    protected bool gatheringPackets = false;
    /// <summary>
    /// Asset names that the next scene's Awake unloads and then clears.
    /// </summary>
    protected static List<string> needToUnload = new List<string>();
    /// <summary>
    /// Maps each loaded Unity Scene to the first Scene_Base that woke in it. A key is added only
    /// once, and LateUpdate uses the map to find the front scene again.
    /// </summary>
    private static Dictionary<Scene, Scene_Base> _sceneDict = new Dictionary<Scene, Scene_Base>();
    /// <summary>
    /// The most recently awakened scene. OnBackBase compares against it so that only the front
    /// scene treats back input as its own.
    /// </summary>
    private static Scene_Base _currentForegroundScene;
    [HideInInspector]
    public Panel_Alert loadingAlert = null;
    protected GameObject snowParticle;
    /// <summary>
    /// Server alerts that arrived while CanShowAlert returned false. LateUpdate shows them once
    /// showing becomes possible.
    /// </summary>
    private Queue<Alert> alertQueue = new Queue<Alert>();

    public Canvas canvas => this._canvas;

    /// <summary>
    /// Returns true only when a loading alert exists and its GameObject is active. A hidden,
    /// missing or destroyed alert gives false.
    /// </summary>
    public bool isLoading()
    {
        if (this.loadingAlert != null && this.loadingAlert.gameObject != null)
            return this.loadingAlert.gameObject.activeSelf;
        return false;
    }

    public virtual void Awake()
    {
        Application.targetFrameRate = 60;
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on while a scene runs.
        Screen.sleepTimeout = -1;
        // Every scene except login sends the player back to login when the client is flagged as
        // disconnected. Start repeats this check.
        if (!(this is Scene_Login) && ClientManager.Get().disconnectInClient)
            this.HandleLoginedOtherDevice();
        // Only when a single scene is loaded does this component become GameManager's root panel
        // and current scene. Scenes loaded additively, with a count above 1, leave the root scene
        // in place.
        if (SceneManager.sceneCount == 1)
        {
            GameManager.Get().root = this.GetComponent<UIPanel>();
            GameManager.Get().currentScene = this;
        }
        Scene_Base._currentForegroundScene = this;
        // The last scene in SceneManager's list is taken as the one this component woke in.
        Scene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        if (!Scene_Base._sceneDict.ContainsKey(scene))
            Scene_Base._sceneDict.Add(scene, this);
        Singleton<PopupManager>.Get().ClearNullPopups();
        ClientManager.Get().AddListener((EventListener)this);
        GameManager.Get().addListener((EventListener)this);
        GoogleAnalytics instance = GoogleAnalytics.instance;
        if (instance != null)
            instance.LogScreen(Application.loadedLevelName);
        // currentScene can still be the root scene here, so an additive scene picks up its Canvas
        // according to the root scene's kind.
        if (Constants.Scene.IsUGUIScene(GameManager.Get().currentScene))
            this._canvas = this.GetComponent<Canvas>();
        if (Scene_Base.needToUnload.Count > 0)
            AssetBundleManager.get().UnloadAssets(Scene_Base.needToUnload, false);
        // The list is cleared whether or not anything was unloaded, so names are never unloaded
        // twice.
        Scene_Base.needToUnload.Clear();
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        float aspect = (float)screenWidth / (float)screenHeight;
        // 1.3333334 is 4:3. A 1024x768 screen gives 1.333 and pins the UIRoot height to 768
        // pixels. A 1920x1080 screen gives 1.78 and keeps the default scaling.
        if (aspect <= 1.3333334f)
        {
            UIRoot root = this.GetComponent<UIRoot>();
            if (root != null)
            {
                root.maximumHeight = screenHeight;
                root.manualHeight = screenHeight;
            }
        }
        // Asset bundles recorded by the scene manager during the previous scene are released, and
        // the list is cleared so the next switch starts empty.
        if (AwesomeSceneManager.Get() != null && AwesomeSceneManager.Get().listAssetBundles != null && AwesomeSceneManager.Get().listAssetBundles.Count != 0)
        {
            AssetBundleManager.get().UnloadAll(AwesomeSceneManager.Get().listAssetBundles, false, GameData.Get().unloadMapsAtSceneSwtich);
            AwesomeSceneManager.Get().listAssetBundles.Clear();
        }
        // Reported last, after listeners are registered and assets are freed.
        this.SendSceneChangePacket();
    }

    public virtual void Start()
    {
        if (!(this is Scene_Login) && ClientManager.Get().disconnectInClient)
            this.HandleLoginedOtherDevice();
        // Packets buffered during a previous scene's disconnect are replayed in arrival order. A
        // new instance has gatheringPackets false, so they are handled rather than buffered again,
        // including by overridden handleEvent methods.
        for (int index = 0; index < Scene_Base.WAITING_PACKETS.Count; ++index)
        {
            Packet waitingPacket = Scene_Base.WAITING_PACKETS[index];
            this.handleEvent(new GameEvent(GameEventType.SOCKET_GOT_PACKET, waitingPacket, null));
        }
        // Cleared after the loop, so each buffered packet is replayed by exactly one scene's
        // Start.
        Scene_Base.WAITING_PACKETS.Clear();
    }

    public virtual void OnDestroy()
    {
        // Unregistering stops the destroyed scene from receiving further events.
        ClientManager.Get().RemoveListener((EventListener)this);
        GameManager.Get().removeListener((EventListener)this);
    }

    public virtual void LateUpdate()
    {
        // The client manager is ticked here, once per frame per active scene.
        ClientManager.Get().LateUpdate();
        if (Scene_Base.socketDisconnected)
        {
            // Reset before acting so that one disconnect event produces one popup.
            Scene_Base.socketDisconnected = false;
            Scene_Base.WAITING_PACKETS.Clear();
            // A disconnect started by the client itself or caused by a channel change needs no
            // popup or buffering.
            if (!ClientManager.Get().disconnectInClient && !ChangeChannelManager.Get().isChangeChannel)
            {
                // From here on, packets wait in WAITING_PACKETS until the next scene's Start
                // replays them.
                this.gatheringPackets = true;
                // The popup is skipped only in the scene whose name matches this stored string.
                if (Application.loadedLevelName != Module1.pp<string>(2899630111u))
                {
                    // Game scenes turn off their controller before the modal popup so play input
                    // stops.
                    if (this is Scene_Game)
                        Scene_Game.Get().SetController(false);
                    // The popup's only action returns to the login scene.
                    Popup_OneBtn popup_OneBtn = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_OneBtn>(PopupManager.Type.Popup_OneBtn, true, true);
                    if (popup_OneBtn != null)
                        popup_OneBtn.Initialize(LocalizerUtility.Localized("Text_YSNotify806"), (System.Action)(() => AwesomeSceneManager.Get().LoadLogin(true)), null, null);
                }
            }
        }
        // Development-only keyboard shortcuts, active while Left Control is held: they switch the
        // nation and the window resolution.
        if (Constants.DEVELOPMENT_MODE && Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKey(KeyCode.K))
                Global.GlobalManager.Get().nation = Nations.KOREA;
            if (Input.GetKey(KeyCode.T))
                Global.GlobalManager.Get().nation = Nations.TAIWAN;
            if (Input.GetKey(KeyCode.E))
                Global.GlobalManager.Get().nation = Nations.USA;
            if (Input.GetKeyDown(KeyCode.F1))
                Screen.SetResolution(800, 480, false);
            if (Input.GetKeyDown(KeyCode.F2))
                Screen.SetResolution(1280, 720, false);
            if (Input.GetKeyDown(KeyCode.F3))
                Screen.SetResolution(1920, 1080, false);
            if (Input.GetKeyDown(KeyCode.F4))
                Screen.SetResolution(2560, 1440, false);
        }
        // Escape reaches the virtual OnBack; on Android the hardware back button also arrives as
        // Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
            this.OnBack();
        // Queued alerts are shown all at once, in arrival order, as soon as the scene allows them.
        if (this.alertQueue.Count > 0 && this.CanShowAlert())
        {
            while (this.alertQueue.Count > 0)
                this.HandleAlert(this.alertQueue.Dequeue());
        }
        // The cooldown counts down in real seconds and stops at -1. For example, 0.5 reaches 0
        // after about 30 frames at 60 fps.
        ChangeChannelManager.channelMoveCoolTime -= Time.deltaTime;
        if (ChangeChannelManager.channelMoveCoolTime < -1f)
            ChangeChannelManager.channelMoveCoolTime = -1f;
        // A destroyed foreground scene compares equal to null under Unity's rules. The front scene
        // is then recovered from the map using the last loaded scene.
        if (Scene_Base._currentForegroundScene == null)
        {
            Scene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
            Scene_Base._currentForegroundScene = Scene_Base._sceneDict[scene];
        }
    }

    /// <summary>
    /// Hook called from LateUpdate when Escape is pressed; the base does nothing.
    /// </summary>
    public virtual void OnBack()
    {
    }

    /// <summary>
    /// Returns true when this is not the front scene or any loading is in progress, so back input
    /// is absorbed. Otherwise it returns what GameManager.hidePopup reports.
    /// </summary>
    protected bool OnBackBase()
    {
        if (Scene_Base._currentForegroundScene != this)
            return true;
        if (this.isLoading() || AwesomeSceneManager.Get().isLoading || Singleton<PopupManager>.Get().Contains(PopupManager.Type.Popup_Loading))
            return true;
        return GameManager.Get().hidePopup();
    }

    /// <summary>
    /// Alerts are held back in the notice scene and while a game scene shows credits; other scenes
    /// show them immediately.
    /// </summary>
    private bool CanShowAlert()
    {
        if (this is Scene_Notice)
            return false;
        Scene_Game sceneGame = this as Scene_Game;
        if (sceneGame != null && sceneGame.duringCredits)
            return false;
        return true;
    }

    public virtual void handleEvent(GameEvent e)
    {
        // Read once before dispatch. The buy and gift result branches do nothing while this popup
        // is open.
        bool gasPopupOpened = Singleton<PopupManager>.Get().Contains(PopupManager.Type.Popup_Gas);
        if (e.type == GameEventType.FOLLOW_ROOM)
        {
            // FOLLOW_ROOM is ignored in the scene whose name matches this stored string.
            if (Application.loadedLevelName == Module1.ps<string>(4134637617u))
                return;
            FollowRoom followRoom = e.args[0] as FollowRoom;
            GameManager.Get().savedFollowRoom = followRoom;
            // A room on the current channel's server is entered by loading the lobby. With no
            // channel or another server, ChangeChannelManager handles the move.
            if (GameManager.Get().channel != null && followRoom.serverID == GameManager.Get().channel.serverID)
                AwesomeSceneManager.Get().LoadLobby(false);
            else
                ChangeChannelManager.Get().CheckFollowRoom(false);
        }
        else if (e.type == GameEventType.SOCKET_DISCONNECTED)
        {
            // Only the flag is set here; LateUpdate does the rest.
            Scene_Base.socketDisconnected = true;
        }
        else if (e.type == GameEventType.SOCKET_GOT_PACKET)
        {
            Packet packet = e.args[0] as Packet;
            // While gathering, packets of every type are stored and none are handled.
            if (this.gatheringPackets)
            {
                Scene_Base.WAITING_PACKETS.Add(packet);
                return;
            }
            if (packet.type == Packet.Type.PlayerUpdated)
            {
                PlayerUpdated playerUpdated = Utility.GetExtensible<PlayerUpdated>(packet);
                // Failures in assigning the updated player are logged with both the local player
                // and the received one, and are not rethrown.
                try
                {
                    GameManager.Get().myPlayer.tplayer = playerUpdated.player;
                }
                catch (System.Exception ex)
                {
                    Utility.Log(ex);
                    Utility.Log("Not exist player. target = " + GameManager.Get().myPlayer);
                    Utility.Log("Not exist player. target = " + playerUpdated.player);
                }
            }
            else if ((int)packet.type == 208)
            {
                GameManager.Get().gameOptions = Utility.GetExtensible<UpdatedGameOptions>(packet).options;
            }
            else if ((int)packet.type == 160)
            {
                // Packet type 160 is parsed as a server alert and shown now, or queued for
                // LateUpdate.
                Alert alert = Utility.GetExtensible<Alert>(packet);
                if (this.CanShowAlert())
                    this.HandleAlert(alert);
                else
                    this.alertQueue.Enqueue(alert);
            }
            else if (packet.type == Packet.Type.GET_FRIENDS_RESULT)
            {
                GetFriendsResult friends = Utility.GetExtensible<GetFriendsResult>(packet);
                if (LMPacketResult.isSuccess(friends.status))
                    GameManager.Get().myPlayer.handleGetFriendsResult(friends);
            }
            else if ((int)packet.type == 210)
            {
                SendInviteRoomResult inviteResult = Utility.GetExtensible<SendInviteRoomResult>(packet);
                GameManager.Get().showAlert(inviteResult.message, Panel_Alert.ButtonType.OKAY, null);
            }
            else if ((int)packet.type == 239)
            {
                GetEmblemAlert emblemAlert = Utility.GetExtensible<GetEmblemAlert>(packet);
                for (int index = 0; index < emblemAlert.emblemIDs.Count; ++index)
                    GameManager.Get().AddEmblemQueue(emblemAlert.emblemIDs[index]);
            }
            else if (packet.type == Packet.Type.Say)
            {
                Say say = Utility.GetExtensible<Say>(packet);
                // An empty unit name shows the bare text. Otherwise unit name and text are
                // combined by this stored format string.
                string text = string.IsNullOrEmpty(say.unitName) ? say.text : string.Format(Module1.ps<string>(3567727050u), say.unitName, say.text);
                // Text is escaped for NGUI markup unless unitID is -1.
                if (say.unitID != -1)
                    text = Utility.escapeNGUISymbols(text);
                // The color is packed as 0xRRGGBB. For example, 0xFF8000 gives r = 255/255 = 1, g
                // = 128/255 ≈ 0.502 and b = 0, with alpha fixed at 1.
                ChatObject chatObject = new ChatObject(text, new Color((float)(say.color >> 16 & 255u) / 255f, (float)(say.color >> 8 & 255u) / 255f, (float)(say.color & 255u) / 255f, 1f), (ChattingManager.Type)say.type);
                // Chat type 4, and any entry whose type maps to System, is not kept for reporting.
                if (say.type != 4)
                {
                    ReportChat reportChat = new ReportChat(say.unitName, say.text, say.playerID, (ChattingManager.Type)say.type, Utility.GetNowTimeInServer());
                    if (reportChat.type != ChattingManager.Type.System)
                    {
                        GameManager.Get().reportChatObjects.Add(reportChat);
                        if (ChattingManager.Get() != null)
                            ChattingManager.Get().AddReportChat(reportChat);
                    }
                }
                // Without a ChattingManager the line is stored on GameManager instead of being
                // dropped.
                if (ChattingManager.Get() != null)
                    ChattingManager.Get().AddChat(chatObject);
                else
                    GameManager.Get().chatObjects.Add(chatObject);
            }
            else if ((int)packet.type == 290)
            {
                ChatReportResult reportResult = Utility.GetExtensible<ChatReportResult>(packet);
                if (LMPacketResult.isSuccess(reportResult.status))
                {
                    GameManager.Get().showAlert(LocalizerUtility.Localized("Text_JoinClan369"), Panel_Alert.ButtonType.OKAY, null);
                    // A successful report raises the report count by one.
                    GameManager.Get().ChatReportCount = GameManager.Get().ChatReportCount + 1;
                }
                else
                    GameManager.Get().showAlert(reportResult.message, Panel_Alert.ButtonType.OKAY, null);
            }
            else if ((int)packet.type == 203)
            {
                FollowFriendResult followResult = Utility.GetExtensible<FollowFriendResult>(packet);
                // The loading alert is hidden before the result, whether it succeeded or not.
                this.hideLoadingAlert();
                if (LMPacketResult.isSuccess(followResult.status))
                {
                    // The follow target is built from the current channel's server ID and the room
                    // data in the result. Loading the lobby then uses savedFollowRoom.
                    GameManager.Get().savedFollowRoom = new FollowRoom(GameManager.Get().channel.serverID, followResult.roomID, followResult.mode, false, followResult.hasSecret, FollowRoomType.ID, 0);
                    AwesomeSceneManager.Get().LoadLobby(false);
                }
                else
                    GameManager.Get().showAlert(followResult.message, Panel_Alert.ButtonType.OKAY, null);
            }
            else if ((int)packet.type == 314)
            {
                this.HandleLoginedOtherDevice();
            }
            else if (packet.type == Packet.Type.GIFT_ITEM_RESULT)
            {
                if (!gasPopupOpened)
                {
                    Singleton<PopupManager>.Get().CloseLoading();
                    GiftItemResult giftResult = Utility.GetExtensible<GiftItemResult>(packet);
                    // Status 0 is success. Status -79 also consumes the waiting purchase before
                    // the failure message is shown.
                    if (giftResult.status != 0)
                    {
                        if (giftResult.status == -79)
                            this.ConsumeWaitingPurchase();
                        GameManager.Get().showAlert(giftResult.message, Panel_Alert.ButtonType.OKAY, null);
                    }
                    else
                        GameManager.Get().ClearGasEventValue(giftResult.itemID);
                }
            }
            else if (packet.type == Packet.Type.BUY_ITEM_RESULT)
            {
                if (!gasPopupOpened)
                {
                    Singleton<PopupManager>.Get().CloseLoading();
                    BuyItemResult buyResult = Utility.GetExtensible<BuyItemResult>(packet);
                    if (buyResult.status != 0)
                    {
                        if (buyResult.status == -79)
                            this.ConsumeWaitingPurchase();
                        else if (!Constants.ONESTORE && AndroidIAPManager.Get().ShowDefaultAlert)
                            AndroidIAPManager.Get().ServerValidationFailed();
                        GameManager.Get().showAlert(buyResult.message, Panel_Alert.ButtonType.OKAY, null);
                    }
                    else
                    {
                        // The gas event value is cleared only for item 3203, and only when IsGas
                        // also accepts that item.
                        if (Constants.ItemID.IsGas(buyResult.itemID) && buyResult.itemID == 3203)
                            GameManager.Get().ClearGasEventValue(buyResult.itemID);
                        // On success the returned player state replaces the local one. The top bar
                        // is refreshed, and banner ads follow whether the player owns the
                        // remove-ad item.
                        GameManager.Get().myPlayer.tplayer = buyResult.player;
                        this.RefreshTopbar();
                        AndroidManager.ShowBannerAd(GameManager.Get().hasRemoveADItem);
                    }
                }
            }
            else if ((int)packet.type == 320)
            {
                AskQuestion question = Utility.GetExtensible<AskQuestion>(packet);
                string left = LocalizerUtility.Localized("Text_Button_Ok74");
                string right = LocalizerUtility.Localized("Text_Cancel25");
                // The localized OK and Cancel labels are replaced only when the server sends
                // exactly two answers.
                if (question.answers != null && question.answers.Count == 2)
                {
                    left = question.answers[0];
                    right = question.answers[1];
                }
                // The same callback serves both buttons, and result says which one was pressed. It
                // answers with packet type 321 carrying the question's askID. Result 1 also closes
                // the single-game panel when a game scene exists.
                Panel_Alert.Callback callback = (alert, result) =>
                {
                    Packet answerPacket = new Packet();
                    answerPacket.type = (Packet.Type)321;
                    AnswerQuestion report = new AnswerQuestion();
                    report.answerButton = result;
                    report.askID = question.askID;
                    Utility.AppendValue(answerPacket, report);
                    ClientManager.SendPacket(answerPacket, true);
                    if (result == 1)
                    {
                        Scene_Game scene = Scene_Game.Get();
                        if (scene != null)
                            scene.SingleGamePanelPanel.OnClose();
                    }
                    this.hideLoadingAlert();
                };
                Singleton<PopupManager>.Get().ShowTwoBtnCustomAlert(Module1.pr<string>(3664712062u), question.message, left, right, callback, callback);
            }
        }
        else if (e.type == GameEventType.PURCHASE_COMPLETED)
        {
            if (Constants.ONESTORE)
            {
                // In ONESTORE builds the purchased item comes from the current restore entry. A
                // missing entry or unknown product sends nothing.
                GameManager.OnestoreCashItem curOnestoreRestoreItem = GameManager.Get().GetCurOnestoreRestoreItem();
                ResourceItem resourceItem = curOnestoreRestoreItem != null ? ResourceManager.Get().GetItemByProductID(curOnestoreRestoreItem.onstoreItemID) : null;
                if (resourceItem != null)
                {
                    GameManager.Get().TapjoyTrackPurchase(resourceItem);
                    // A target player ID of -1 means an ordinary purchase; any other ID sends the
                    // item as a gift. e.args carries the signed data and the signature.
                    if (curOnestoreRestoreItem.targetPlayerId != -1L)
                        this.SendGiftItem(resourceItem.id, curOnestoreRestoreItem.targetPlayerId, e.args[0] as string, e.args[1] as string);
                    else
                        this.SendBuyItemRequest(resourceItem.id, -1, null, e.args[0] as string, e.args[1] as string, -1, 0);
                }
            }
            else if (!Utility.IsNullOrEmpty(AndroidIAPManager.Get().waitingSKU))
            {
                // Returns the gift target stored for this SKU, or -1 when the purchase is not a
                // gift.
                long giftTargetID = GameManager.Get().ConsumePurchaseGiftStack(AndroidIAPManager.Get().waitingSKU);
                ResourceItem itemByProductId = ResourceManager.Get().GetItemByProductID(AndroidIAPManager.Get().waitingSKU);
                if (itemByProductId != null)
                {
                    GameManager.Get().TapjoyTrackPurchase(itemByProductId);
                    if (giftTargetID != -1L)
                        this.SendGiftItem(itemByProductId.id, giftTargetID, e.args[0] as string, e.args[1] as string);
                    else
                        this.SendBuyItemRequest(itemByProductId.id, -1, null, e.args[0] as string, e.args[1] as string, -1, 0);
                }
                // Validation is marked complete even when the SKU matches no item.
                AndroidIAPManager.Get().ServerValidationCompleted(true);
            }
        }
        else if (e.type == GameEventType.PURCHASE_CANCELLED)
        {
            this.hideLoadingAlert();
        }
        else if (e.type == GameEventType.PURCHASE_FAILED)
        {
            this.hideLoadingAlert();
            // A failed purchase clears the ONESTORE purchase stack, or reports a failed validation
            // to the IAP manager.
            if (Constants.ONESTORE)
                GameManager.Get().ConsumeOnestoreCashPurchaseStack();
            else
                AndroidIAPManager.Get().ServerValidationCompleted(false);
        }
    }

    private void ConsumeWaitingPurchase()
    {
        // A waiting SKU is consumed through the in-app purchase client; otherwise the ONESTORE
        // purchase stack is consumed.
        if (!Utility.IsNullOrEmpty(AndroidIAPManager.Get().waitingSKU))
            AndroidInAppPurchaseManager.Client.Consume(AndroidIAPManager.Get().waitingSKU);
        else
            GameManager.Get().ConsumeOnestoreCashPurchaseStack();
    }

    private void HandleAlert(Alert serverAlert)
    {
        // Alert types 1 to 3 ask a yes/no question, and only result 1 acts. Any other type shows a
        // plain one-button message.
        if (serverAlert.type == 1)
        {
            Singleton<PopupManager>.Get().ShowTwoBtnAlert(serverAlert.text, (alert, result) =>
            {
                if (result != 1)
                    return;
                Packet packet = new Packet();
                // Accepting sends packet type 163 with the alert's param1 as the clan ID.
                packet.type = (Packet.Type)163;
                AcceptClanInvite report = new AcceptClanInvite();
                report.clanID = serverAlert.param1;
                Utility.AppendValue(packet, report);
                ClientManager.SendPacket(packet, true);
            });
        }
        else if (serverAlert.type == 2)
        {
            Singleton<PopupManager>.Get().ShowTwoBtnAlert(serverAlert.text, (alert, result) =>
            {
                if (result != 1)
                    return;
                // Accepting leaves the current room before loading the shop.
                ClientManager.SendPacket(Packet.Type.MSG_LEAVE_ROOM, new LeaveRoom());
                AwesomeSceneManager.Get().LoadShop(-1, -1);
            });
        }
        else if (serverAlert.type == 3)
        {
            // Type 3 alerts are dropped in game scenes.
            if (this is Scene_Game)
                return;
            Panel_Alert panelAlert = Singleton<PopupManager>.Get().ShowTwoBtnAlert(serverAlert.text, (alert, result) =>
            {
                if (result != 1)
                    return;
                // param1 is the server ID and param2 the room ID. Dispatching FOLLOW_ROOM routes
                // the request through handleEvent like any other follow request.
                FollowRoom followRoom = new FollowRoom((int)serverAlert.param1, serverAlert.param2, -1, true, false, FollowRoomType.ID, 0);
                GameManager.Get().dispatchEvent(new GameEvent(GameEventType.FOLLOW_ROOM, followRoom, null));
            });
            // The lab scene needs the alert raised to the front layer to be visible.
            if (GameManager.Get().currentScene is Scene_Lab)
                panelAlert.SetFrontLayer();
        }
        else
            Singleton<PopupManager>.Get().ShowOneBtnAlert(serverAlert.text, null);
    }

    public virtual Panel_Alert showLoadingAlert(string text = null)
    {
        if (text == null)
            text = LocalizerUtility.Localized("Text_Loading56");
        // An alert with no buttons cannot be dismissed by the user; hideLoadingAlert removes it. A
        // new call replaces the stored reference without hiding the previous alert.
        this.loadingAlert = GameManager.Get().showAlert(text, Panel_Alert.ButtonType.NONE, null);
        return this.loadingAlert;
    }

    public virtual void hideLoadingAlert()
    {
        if (this.loadingAlert != null)
        {
            // Hiding and then clearing the reference makes repeated calls harmless.
            this.loadingAlert.hide();
            this.loadingAlert = null;
        }
    }

    protected void PlayBGM(string name)
    {
        AudioObject currentMusic = AudioController.GetCurrentMusic();
        // The music is left untouched when the requested track is already playing, so it does not
        // restart.
        if (currentMusic == null || currentMusic.audioID != name)
            AudioController.PlayMusic(name);
    }

    public virtual void OnApplicationFocus(bool focus)
    {
        // Runs on both focus gain and focus loss.
        this.checkNoticeEventReward();
    }

    protected void checkNoticeEventReward()
    {
        // Three sources are checked: other notice ads, the notice event when it has a package ID,
        // and the cross-reward app IDs. A cross-reward ID serves as both the event name and the
        // app ID.
        LoginResult loginResult = GameManager.Get().loginResult;
        if (loginResult != null)
        {
            for (int index = 0; index < loginResult.otherNoticeADs.Count; ++index)
            {
                TNoticeAD noticeAd = loginResult.otherNoticeADs[index];
                this.checkCrossRewardAppID(noticeAd.eventID, noticeAd.packageName);
            }
            if (loginResult.noticeEvent != null && !string.IsNullOrEmpty(loginResult.noticeEvent.packageID))
                this.checkCrossRewardAppID(loginResult.noticeEvent.id, loginResult.noticeEvent.packageID);
            for (int index = 0; index < loginResult.crossRewardAppIDs.Count; ++index)
            {
                string crossRewardAppId = loginResult.crossRewardAppIDs[index];
                this.checkCrossRewardAppID(crossRewardAppId, crossRewardAppId);
            }
        }
    }

    private void checkCrossRewardAppID(string eventID, string appID)
    {
        // The event is reported only when the related app is installed on the device.
        if (!AndroidManager.isAppInstalled(appID))
            return;
        Packet report = new Packet();
        report.type = Packet.Type.ANNOUNCE;
        JoinEvent joinEvent = new JoinEvent();
        joinEvent.name = eventID;
        joinEvent.deviceID = AndroidManager.GenerateDeviceUniqueIdentifier(false);
        Utility.AppendValue(report, joinEvent);
        ClientManager.SendPacket(report, true);
    }

    public virtual void doTest()
    {
    }

    public void doReloadStrings()
    {
        Localizer.Get().Initialize();
    }

    public void JoinClanRoom()
    {
        // Dispatched as FOLLOW_ROOM so the same handleEvent routing applies.
        FollowRoom followRoom = new FollowRoom(-1, -5000L, -1, false, false, FollowRoomType.TYPE, 2);
        GameManager.Get().dispatchEvent(new GameEvent(GameEventType.FOLLOW_ROOM, followRoom, null));
    }

    public void SendSceneChangePacket()
    {
        Packet report = new Packet();
        report.type = (Packet.Type)285;
        SceneChange sceneChange = new SceneChange();
        // The notice scene returns before anything is sent.
        if (this is Scene_Notice)
            return;
        // The first matching type wins. A subclass not listed here sends the SceneChange with its
        // scene field left at its default value.
        if (this is Scene_Login)
            sceneChange.scene = 9;
        else if (this is Scene_Game)
            sceneChange.scene = 4;
        else if (this is Scene_Lobby)
            sceneChange.scene = 8;
        else if (this is Scene_Shop)
            sceneChange.scene = 14;
        else if (this is Scene_Collection)
            sceneChange.scene = 2;
        else if (this is Scene_Ranking)
            sceneChange.scene = 12;
        else if (this is Scene_Setting)
            sceneChange.scene = 13;
        else if (this is Scene_Lab)
            sceneChange.scene = 6;
        else if (this is Scene_Friend)
            sceneChange.scene = 3;
        else if (this is Scene_Clan)
            sceneChange.scene = 1;
        Utility.AppendValue(report, sceneChange);
        ClientManager.SendPacket(report, true);
    }

    public void SendBuyItemRequest(int dataID, int param1 = 0, string param2 = null, string signedData = null, string signature = null, int option = -1, int eventBuy = 0)
    {
        Packet packet = new Packet();
        packet.type = Packet.Type.BUY_ITEM;
        BuyItem buyItem = new BuyItem();
        buyItem.dataID = dataID;
        buyItem.param1 = param1;
        buyItem.param2 = param2;
        buyItem.signedData = signedData;
        buyItem.signature = signature;
        buyItem.option = option;
        buyItem.eventBuy = eventBuy;
        // The store flag goes with every buy request, and the server receives the signed data and
        // signature unchanged.
        buyItem.onestore = Constants.ONESTORE;
        Utility.AppendValue(packet, buyItem);
        ClientManager.SendPacket(packet, true);
    }

    public void SendGiftItem(int dataID, long targetID, string signedData, string signature)
    {
        Packet packet = new Packet();
        packet.type = (Packet.Type)253;
        GiftItem giftItem = new GiftItem();
        giftItem.dataID = dataID;
        // Gifts always send -1 for both param1 and option.
        giftItem.param1 = -1;
        giftItem.signedData = signedData;
        giftItem.signature = signature;
        giftItem.option = -1;
        giftItem.targetID = targetID;
        giftItem.onestore = Constants.ONESTORE;
        Utility.AppendValue(packet, giftItem);
        ClientManager.SendPacket(packet, true);
    }

    protected GameObject ShowParticle(Vector3 pos, Quaternion rotation, Vector3 scale)
    {
        // Returns null when the prefab named in GameData is missing.
        GameObject original = Resources.Load<GameObject>(GameData.Get().particleEffectName);
        if ((UnityEngine.Object)original != (UnityEngine.Object)null)
        {
            GameObject gameObject = Object.Instantiate((Object)original, pos, rotation) as GameObject;
            gameObject.SetActive(true);
            if (Constants.Scene.IsUGUIScene(GameManager.Get().currentScene))
                gameObject.AddComponent<ParticleSortingLayer>().order = 1;
            gameObject.transform.localScale = scale;
            // The scale argument applies only before parenting. Once under the canvas, the object
            // moves 30 units up locally and always ends with a local scale of 4 on each axis.
            gameObject.transform.SetParent(this.canvas.transform);
            gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(0.0f, 30f, 0.0f);
            gameObject.transform.localScale = Vector3.one * 4f;
            return gameObject;
        }
        return null;
    }

    protected void ShowBackgroundParticle()
    {
        // The snow particle is created once and reactivated on later calls.
        if ((UnityEngine.Object)this.snowParticle != (UnityEngine.Object)null)
        {
            this.snowParticle.SetActive(true);
        }
        else
        {
            this.snowParticle = this.ShowParticle(new Vector3(0.0f, 1.2f, -1f), Quaternion.Euler(Vector3.zero), Vector3.one);
        }
    }

    public void RefreshTopbar()
    {
        // Both top bar kinds are refreshed when present; a missing one is skipped.
        if ((UnityEngine.Object) Panel_TopBar.Get() != (UnityEngine.Object) null)
            Panel_TopBar.Get().Reload();
        if (!((UnityEngine.Object) Topbar.Get() != (UnityEngine.Object) null))
            return;
        Topbar.Get().RefreshMoney();
    }

    public void SetActiveAfterFrame(GameObject gameObject, bool set)
    {
        this.StartCoroutine(this.SetActiveAfterFrameInner(gameObject, set));
    }

    /// <summary>
    /// Waits until the end of the current frame. The null check covers an object destroyed in the
    /// meantime.
    /// </summary>
    private IEnumerator SetActiveAfterFrameInner(GameObject gameObject, bool set)
    {
        yield return new WaitForEndOfFrame();
        if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
            gameObject.SetActive(set);
    }

    public bool CheckNetworkReachability(bool forceQuit = false)
    {
        bool isNetworkReachable = Utility.IsNetworkReachable();
        // When the network is unreachable, a popup is shown and false is returned. Its button
        // quits the application only when forceQuit is true.
        if (!isNetworkReachable)
            Popup_OneBtn.Show(LocalizerUtility.Localized("Text_Error_Network_Disable249"), (System.Action)(() =>
            {
                if (!forceQuit)
                    return;
                Application.Quit();
            }), null, null);
        return isNetworkReachable;
    }

    public void DoAfterFrame(System.Action action)
    {
        this.StartCoroutine(this.DoAfterFrameInner(action));
    }

    private IEnumerator DoAfterFrameInner(System.Action action)
    {
        // The action runs at the end of the current frame, not at the call.
        yield return new WaitForEndOfFrame();
        action();
    }

    private void HandleLoginedOtherDevice()
    {
        // The client is flagged disconnected first, so any scene that wakes later also returns to
        // login.
        ClientManager.DisconnectInClient();
        Popup_OneBtn.Show(LocalizerUtility.Localized("OVERLAP_LOGIN_TEXT"), (System.Action)(() => AwesomeSceneManager.Get().LoadLogin(true)), null, null);
    }
}
