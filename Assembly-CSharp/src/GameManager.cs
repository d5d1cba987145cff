/*
 * Holds client-wide game state in one shared instance that is built when the type is first used
 * and returned by Get(). The constructor loads user settings from PlayerPrefs, and the setting
 * properties write changes back, sending audio changes to AudioController. handleLogined then
 * copies the server's key/value options into feature flags, builds MyPlayer, fills the gas event
 * table and requests general info. Methods that read loginResult or channel (IsEventJoined,
 * DuringHotTime, IsTestServer, IsPlayableMode) depend on that call having run, and alert and
 * emblem popups need root to be set. The class also keeps lock counters, popup stacks for
 * back-button handling, and PlayerPrefs-backed queues stored as '/'-joined strings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using lesiam;
using System.Text;

/// <summary>
/// The constructor is private and a single instance is made by the static initializer below, so
/// every caller shares the same settings and session state through Get().
/// </summary>
public class GameManager : EventDispatcher
{
    /// <summary>
    /// Turns the index of the direction key being held into a unit movement vector.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// -1 means no key is held; 0, 1, 2 and 3 give left, down, right and up.
        /// </summary>
        public int clickingKey = -1;

        public Vector2 GetDirection()
        {
            switch (this.clickingKey)
            {
                case -1:
                    return Vector2.zero;
                case 0:
                    return Vector2.left;
                case 1:
                    return Vector2.down;
                case 2:
                    return Vector2.right;
                case 3:
                    return Vector2.up;
            }
            // Any index outside -1..3 also gives zero, so an unknown key produces no movement.
            return Vector2.zero;
        }
    }

    public bool useGameServer = false;

    /// <summary>
    /// Built during type initialization, so the constructor and its PlayerPrefs reads run the first
    /// time anything touches GameManager.
    /// </summary>
    private static GameManager _singleton = new GameManager();
    /// <summary>
    /// Set by SetBJMode. 0 turns both BJ mode levels off, 1 turns on only BJModeLevel1, and 2 or
    /// more turns on both.
    /// </summary>
    private int _bjModeLevel = 0;
    /// <summary>
    /// Nesting counters: each lockScreen or lockRequest call needs a matching unlock. isLocked and
    /// isRequestLocked stay true while any lock is outstanding.
    /// </summary>
    private int lockCount;
    private int requestLockCount;
    private float _bgmVolume;
    private float _fxVolume;
    private bool _snowEffect;
    private bool _iosGiftEnabled;
    private bool _newmovepacketEnabled;
    private bool _newmovepacket2Enabled;
    private bool _selfAttackedEnabled;
    private bool _personalLadderEnabled;
    private bool _clanLadderEnabled;
    private bool _defense2Enabled;
    private bool _heroesEnabled;
    private bool _autoMoveEnabled;
    private bool _useNewDF2EP3Stage1Enabled;
    private bool _useDF2DieEffect;
    private bool _canGiftCash;
    private int _currentAttendance;
    private bool _useHitEffect;
    private bool _keyboardChat;
    private bool _redisRankingEnabled;
    private int _currentLadderSeason;
    private bool _singleStoryEnabled;
    private bool _useDefense2Skip;
    private bool _useUnitPooling;
    private bool _valentineEventEnabled;
    private bool _flipSpriteDirection;
    private bool _timeStampChecking;
    private bool _faqLinkEnabled;
    private bool _eventRankingEnabled;
    /// <summary>
    /// Anti-cheat wrapped values. The constructor loads them from PlayerPrefs with -1 as the "never
    /// set" default, and UpdateVideoAdvCount treats -1 that way.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _videoAdvCount;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredLong _lastVideoWatchedTime;
    public static GameManager Get() { return GameManager._singleton; }
    public Room room;

    public MyPlayer myPlayer { get; set; }
    public MyPlayerUnit myPlayerUnit { get; set; }
    public bool isLocked
    {
        get { return this.lockCount != 0; }
    }
    public bool isRequestLocked
    {
        get { return this.requestLockCount != 0; }
    }

    public bool BJModeLevel1
    {
        get { return this._bjModeLevel >= 1; }
    }

    public bool BJModeLevel2
    {
        get { return this._bjModeLevel >= 2; }
    }

    /// <summary>
    /// Each assignment writes through to PlayerPrefs but does not call PlayerPrefs.Save, unlike
    /// most settings below.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt videoAdvCount
    {
        get { return this._videoAdvCount; }
        set
        {
            this._videoAdvCount = value;
            PlayerPrefs.SetInt("videoAdvCount", this._videoAdvCount);
        }
    }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong lastVideoAdvWatchedTime
    {
        get { return this._lastVideoWatchedTime; }
        set
        {
            this._lastVideoWatchedTime = value;
            // PlayerPrefs has no long type, so the value is stored as a string and read back with
            // long.Parse in the constructor.
            PlayerPrefs.SetString("lastVideoAdvWatchedTime", this._lastVideoWatchedTime.ToString());
        }
    }

    /// <summary>
    /// Snow shows only when both the stored preference and GameData's particle setting are on. The
    /// setter changes and saves only the preference.
    /// </summary>
    public bool showSnow
    {
        get
        {
            return _snowEffect && GameData.Get().showParticleEffect;
        }
        set
        {
            this._snowEffect = value;
            PlayerPrefs.SetInt("SnowEffect", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Turning BGM off sets the category volume to 0 but keeps bgmVolume. Turning it back on
    /// restores the saved volume.
    /// </summary>
    public bool bgmEnabled
    {
        get { return this._bgmEnabled; }
        set
        {
            this._bgmEnabled = value;
            PlayerPrefs.SetInt("BGM", this._bgmEnabled ? 1 : 0);
            PlayerPrefs.Save();
            AudioController.SetCategoryVolume("BGM", value ? this.bgmVolume : 0f);
        }
    }
    public float bgmVolume
    {
        get { return this._bgmVolume; }
        // While BGM is disabled, volume changes are dropped entirely: they are neither stored nor
        // applied, so moving a slider while muted has no lasting effect.
        set
        {
            if (this._bgmEnabled)
            {
                this._bgmVolume = value;
                PlayerPrefs.SetFloat("BGMVolume", this._bgmVolume);
                PlayerPrefs.Save();
                AudioController.SetCategoryVolume("BGM", value);
            }
        }
    }

    /// <summary>
    /// Same pattern as BGM: disabling sets the FX category to 0, and enabling restores the stored
    /// fxVolume.
    /// </summary>
    public bool fxEnabled
    {
        get { return this._fxEnabled; }
        set
        {
            this._fxEnabled = value;
            PlayerPrefs.SetInt("FX", this._fxEnabled ? 1 : 0);
            PlayerPrefs.Save();
            AudioController.SetCategoryVolume("FX", value ? this.fxVolume : 0f);
        }
    }
    public float fxVolume
    {
        get { return this._fxVolume; }
        set
        {
            // Like bgmVolume, an FX volume set while FX is off is ignored.
            if (this._fxEnabled)
            {
                this._fxVolume = value;
                PlayerPrefs.SetFloat("FXVolume", this._fxVolume);
                PlayerPrefs.Save();
                AudioController.SetCategoryVolume("FX", value);
            }
        }
    }

    /// <summary>
    /// Each of these toggles keeps its own PlayerPrefs key and saves on every assignment. Each key
    /// must match the one the constructor reads.
    /// </summary>
    public bool inviteRoomEnabled
    {
        get { return this._inviteRoomEnabled; }
        set
        {
            this._inviteRoomEnabled = value;
            PlayerPrefs.SetInt("InviteRoom", this._inviteRoomEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool friendRequestEnabled
    {
        get { return this._friendRequestEnabled; }
        set
        {
            this._friendRequestEnabled = value;
            PlayerPrefs.SetInt("FriendRequest", this._friendRequestEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool HidePlayerListEnabled
    {
        get { return this._hidePlayerListEnabled; }
        set
        {
            this._hidePlayerListEnabled = value;
            PlayerPrefs.SetInt("HidePlayerList", this._hidePlayerListEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    public bool HidePlayerListAnimationEnabled
    {
        get { return this._hidePlayerListAnimationEnabled; }
        set
        {
            this._hidePlayerListAnimationEnabled = value;
            PlayerPrefs.SetInt("HidePlayerListAnimation", this._hidePlayerListAnimationEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool PlazaEmblemShowEnabled
    {
        get { return this._plazaEmblemShowEnabled; }
        set
        {
            this._plazaEmblemShowEnabled = value;
            PlayerPrefs.SetInt("PlazaEmblemShow", this._plazaEmblemShowEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool PlazaJoinMessageEnabled
    {
        get { return this._plazaJoinMessageEnabled; }
        set
        {
            this._plazaJoinMessageEnabled = value;
            PlayerPrefs.SetInt("PlazaJoinMessage", this._plazaJoinMessageEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool ControllerCenterCircleEnabled
    {
        get { return this._controllerCenterCircleEnabled; }
        set
        {
            this._controllerCenterCircleEnabled = value;
            PlayerPrefs.SetInt("ControllerCenterCircleEnabled", this._controllerCenterCircleEnabled ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    private bool _controllerCenterCircleEnabled = false;

    /// <summary>
    /// Writes and saves only when the value actually changes. The key spelling
    /// "ChatWindowHistoryMinmum" must stay identical to the read in the constructor.
    /// </summary>
    public bool ChatWindowHistoryMinimum
    {
        get { return _chatWindowHistoryMinimum; }
        set
        {
            if (_chatWindowHistoryMinimum != value)
            {
                _chatWindowHistoryMinimum = value;
                PlayerPrefs.SetInt("ChatWindowHistoryMinmum", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
    /// <summary>
    /// Also sizes chatObjects in the constructor (13 entries when true, 30 when false). Changing it
    /// later does not resize the existing list.
    /// </summary>
    private bool _chatWindowHistoryMinimum = true;

    public bool HideShadow
    {
        get { return _hideShadow; }
        set
        {
            if (_hideShadow != value)
            {
                _hideShadow = value;
                PlayerPrefs.SetInt("HideShadow", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
    private bool _hideShadow = false;

    /// <summary>
    /// Normally decided once from device memory in the constructor, then persisted. Setting it
    /// saves only on change.
    /// </summary>
    public bool HighEnd
    {
        get { return this._highEnd; }
        set
        {
            if (this._highEnd != value)
            {
                this._highEnd = value;
                PlayerPrefs.SetInt("HighEnd", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
    private bool _highEnd = false;

    /// <summary>
    /// False before login, while myPlayer is null. After login it depends on whether the player
    /// holds a valid item 9003.
    /// </summary>
    public bool hasRemoveADItem
    {
        get
        {
            return myPlayer != null && myPlayer.hasValidItem(9003);
        }
    }

    public bool UseHitEffect
    {
        get { return this._useHitEffect; }
        set
        {
            if (this._useHitEffect != value)
            {
                this._useHitEffect = value;
                PlayerPrefs.SetInt("UseHitEffect", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    public bool SingleModeChatOn
    {
        get { return this._singleModeChatOn; }
        set
        {
            if (this._singleModeChatOn != value)
            {
                this._singleModeChatOn = value;
                PlayerPrefs.SetInt("SingleModeChatOn", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    public bool KeyboardChat
    {
        get { return this._keyboardChat; }
        set
        {
            if (this._keyboardChat != value)
            {
                this._keyboardChat = value;
                PlayerPrefs.SetInt("KeyboardChat", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Starts at 5 and is not persisted, so it resets on every launch.
    /// </summary>
    public int ChatReportCount
    {
        get { return _chatReportCount; }
        set { _chatReportCount = value; }
    }
    public string ridePrefabName = "RidingBoard_New";
    public int ridePrefabID = 1700;

    public List<long> reportedRoom = new List<long>();

    /// <summary>
    /// Read-only server feature flags. They start from field defaults (several true, the rest false
    /// or -1) and handleLogined overwrites each one only if the login key/value list contains its
    /// key.
    /// </summary>
    public bool IOSGiftEnabled
    {
        get { return this._iosGiftEnabled; }
    }

    public bool CoupleEnabled
    {
        get { return this._coupleEnabled; }
    }

    public bool ClanRoomEnabled
    {
        get { return this._clanRoomEnabled; }

    }

    public bool PetEnabled
    {
        get { return this._petEnabled; }
    }

    public bool PlazaEnabled
    {
        get { return this._plazaEnabled; }

    }

    public bool ActionEnabled
    {
        get { return this._actionEnabled; }
    }

    public bool DecorateShopEnabled
    {
        get { return this._decorateShopEnabled; }
    }

    public bool FashionShowEnabled
    {
        get { return this._fashionShowEnabled; }
    }

    public bool RideEnabled
    {
        get { return this._rideEnabled; }

    }

    public bool NewMovePacketEnabled
    {
        get { return this._newmovepacketEnabled; }

    }

    public bool NewMovePacket2Enabled
    {
        get { return this._newmovepacket2Enabled; }

    }

    public bool SelfAttackedEnabled
    {
        get { return this._selfAttackedEnabled; }

    }

    public bool AutoMoveEnabled
    {
        get { return this._autoMoveEnabled; }
    }

    public bool UseNewDF2EP3Stage1Enabled
    {
        get { return this._useNewDF2EP3Stage1Enabled; }
    }

    public bool PersonalLadderEnabled
    {
        get { return this._personalLadderEnabled; }
    }

    public bool ClanLadderEnabled
    {
        get { return this._clanLadderEnabled; }
    }

    public bool Defense2Enabled
    {
        get { return this._defense2Enabled; }
    }

    public bool HeroesEnabled
    {
        get { return this._heroesEnabled; }
    }

    public bool UseDF2DieEffect
    {
        get { return this._useDF2DieEffect; }

    }

    public bool CanGiftCash
    {
        get { return this._canGiftCash; }

    }

    public int CurrentEvent
    {
        get { return _currentEvent; }
    }

    public int CurrentAttendance
    {
        get { return _currentAttendance; }
    }

    public int GasEvent
    {
        get { return _gasEvent; }
    }
    public string pushToken;

    public bool ValentineEventEnabled
    {
        get { return this._valentineEventEnabled; }
    }

    public int valentineMineral = 0;
    public int valentineEventSuccessNumber = 0;

    public bool FlipSpriteDirection
    {
        get { return this._flipSpriteDirection; }
    }

    public bool TimeStampChecking
    {
        get { return _timeStampChecking; }
    }

    public bool RedisRankingEnabled
    {
        get { return _redisRankingEnabled; }
    }

    public int CurrentLadderSeason
    {
        get { return this._currentLadderSeason; }
    }

    public bool SingleStoryEnabled
    {
        get { return _singleStoryEnabled; }
    }

    public bool UseDefense2Skip
    {
        get { return _useDefense2Skip; }
    }

    public bool UseUnitPooling
    {
        get { return _useUnitPooling; }
    }

    public bool FAQLinkEnabled
    {
        get { return _faqLinkEnabled; }
    }

    public bool EventRankingEnabled
    {
        get { return this._eventRankingEnabled; }
    }

    /// <summary>
    /// Returns -1 for a resource ID that has no entry. A cleared entry also reads -1, so callers
    /// cannot tell "cleared" from "never configured".
    /// </summary>
    public int GetGasEventValue(int resourceID)
    {
        if (GasEventDic.ContainsKey(resourceID))
        {
            return GasEventDic[resourceID];
        }
        return -1;
    }

    /// <summary>
    /// Marks an existing entry as -1 instead of removing it. An unknown ID is ignored.
    /// </summary>
    public void ClearGasEventValue(int resourceID)
    {
        if (GasEventDic.ContainsKey(resourceID))
        {
            GasEventDic[resourceID] = -1;
        }
    }

    public bool LogCallbackRegistered
    {
        get { return this._logCallbackRegistered; }
    }

    public UnityEngine.Texture2D adExitTexture;

    public FollowRoom savedFollowRoom;

    public int[] savedShopPos;

    public bool playerKicked;

    public string shopAction;

    /// <summary>
    /// Fixed-capacity histories created in the constructor; see _chatWindowHistoryMinimum for the
    /// chat capacity.
    /// </summary>
    public FixedSizeList<ChatObject> chatObjects;

    public FixedSizeList<ReportChat> reportChatObjects;

    public int accountType = 0;

    public ServerManager.Server curPLAZAServer;

    public bool hasLogined = false;

    private bool _bgmEnabled = true;

    private bool _fxEnabled = true;

    private bool _inviteRoomEnabled = true;

    private bool _friendRequestEnabled = true;

    private bool _hidePlayerListEnabled = true;

    private bool _hidePlayerListAnimationEnabled = true;

    private bool _plazaEmblemShowEnabled = true;

    private bool _plazaJoinMessageEnabled = true;

    private bool _coupleEnabled = true;

    private bool _clanRoomEnabled = true;

    private bool _petEnabled = true;

    private bool _plazaEnabled = true;

    private bool _actionEnabled = true;

    private bool _decorateShopEnabled = true;

    private bool _fashionShowEnabled = true;

    private bool _rideEnabled = true;

    /// <summary>
    /// -1 is the default until handleLogined reads CURRENT_EVENT / GAS_EVENT from the server.
    /// </summary>
    private int _currentEvent = -1;

    private bool _singleModeChatOn = true;

    private int _gasEvent = -1;

    private int _halloweenBossLife = -1;

    private int _chatReportCount = 5;

    public lesiam.LoginResult loginResult;

    public lesiam.TChannel channel;

    public bool isSceneInitLoaded = false;

    public UIPanel root;

    public Scene_Base currentScene;

    public int patchsetVersion;

    public bool skipNotice;

    public lesiam.TGameOptions gameOptions = new lesiam.TGameOptions();

    private bool _logCallbackRegistered = false;

    private Panel_Alert _loadingAlert;

    /// <summary>
    /// Keyed by gas item ID and rebuilt on every login from keys made of GAS_EVENT_PREFIX plus the
    /// item ID.
    /// </summary>
    public Dictionary<int, int> GasEventDic = new Dictionary<int, int>();

    /// <summary>
    /// Two separate back-button stacks. Both store GameObjects, and hidePopup looks only at the
    /// most recently added entry of each.
    /// </summary>
    private List<GameObject> popups = new List<GameObject>();

    private List<GameObject> popupPanels = new List<GameObject>();

    public string gameToken = string.Empty;

    public long roomID = -1L;

    public Controller controller = new Controller();

    /// <summary>
    /// In-memory copy of the "GetEmblemQueue" PlayerPrefs string. Load/Save convert between the
    /// two.
    /// </summary>
    private Queue<int> _emblemQueue = new Queue<int>();

    private List<string> _purchaseGifts = new List<string>();

    private List<string> _onestoreCashPurchaseStack = new List<string>();

    /// <summary>
    /// Loads every persisted setting. The second argument of each Get call is the value used when
    /// the key has never been written.
    /// </summary>
    private GameManager()
    {
        // When the value read through Module1.pp is anything but -1, it overrides the "BGM" key,
        // and a key from Module1.pq is then set to -1 and saved.
        int oldBgmEnabled = PlayerPrefs.GetInt(Module1.pp<string>(2359671662u), -1);
        if (oldBgmEnabled == -1)
        {
            _bgmEnabled = PlayerPrefs.GetInt("BGM", 1) == 1;
        }
        else
        {
            _bgmEnabled = oldBgmEnabled == 1;
            PlayerPrefs.SetInt(Module1.pq<string>(705570570u), -1);
            PlayerPrefs.Save();
        }
        // Same two-source lookup for BGM volume, using -1f as the "absent" marker compared
        // exactly.
        float oldBgmVolume = PlayerPrefs.GetFloat(Module1.pr<string>(235450122u), -1f);
        if (oldBgmVolume == -1f)
        {
            _bgmVolume = PlayerPrefs.GetFloat("BGMVolume", 1f);
        }
        else
        {
            _bgmVolume = oldBgmVolume;
            PlayerPrefs.SetFloat(Module1.pq<string>(2568079426u), -1f);
            PlayerPrefs.Save();
        }
        _fxEnabled = PlayerPrefs.GetInt("FX", 1) == 1;
        _fxVolume = PlayerPrefs.GetFloat("FXVolume", 1f);
        _controllerCenterCircleEnabled = PlayerPrefs.GetInt("ControllerCenterCircleEnabled", 0) == 1;
        _hideShadow = PlayerPrefs.GetInt("HideShadow", 0) == 1;
        _inviteRoomEnabled = PlayerPrefs.GetInt("InviteRoom", 1) == 1;
        _friendRequestEnabled = PlayerPrefs.GetInt("FriendRequest", 1) == 1;
        _hidePlayerListEnabled = PlayerPrefs.GetInt("HidePlayerList", 1) == 1;
        _hidePlayerListAnimationEnabled = PlayerPrefs.GetInt("HidePlayerListAnimation", 1) == 1;
        _plazaEmblemShowEnabled = PlayerPrefs.GetInt("PlazaEmblemShow", 1) == 1;
        _plazaJoinMessageEnabled = PlayerPrefs.GetInt("PlazaJoinMessage", 1) == 1;
        _chatWindowHistoryMinimum = PlayerPrefs.GetInt("ChatWindowHistoryMinmum", 1) == 1;
		_hideShadow = PlayerPrefs.GetInt("HideShadow", 0) == 1;
        // Decided once. On first run the HighEnd setter stores whether system memory is at least
        // 2048 MB (1536 MB gives false, 3072 MB gives true). Later runs read the stored value. If
        // reading the memory size throws, false is stored.
        if (!PlayerPrefs.HasKey("HighEnd"))
        {
            int mem = -1;
            try
            {
                mem = SystemInfo.systemMemorySize;
                Utility.Log("physical memory size : " + mem);
                HighEnd = mem >= 2048;
            }
            catch (Exception ex)
            {
                Utility.Log("handleLogined ex : " + ex);
                HighEnd = false;
            }
        }
        else
        {
            _highEnd = PlayerPrefs.GetInt("HighEnd", 1) == 1;
        }
        // An unset key yields "-1", meaning no video has been watched. long.Parse throws if the
        // stored text is not a number.
        this._lastVideoWatchedTime = long.Parse(PlayerPrefs.GetString("lastVideoAdvWatchedTime", "-1"));
        this._videoAdvCount = PlayerPrefs.GetInt("videoAdvCount", -1);
        _snowEffect = PlayerPrefs.GetInt("SnowEffect", 1) == 1;
        _useHitEffect = PlayerPrefs.GetInt("UseHitEffect", 1) == 1;
        _singleModeChatOn = PlayerPrefs.GetInt("SingleModeChatOn", 1) == 1;
        _keyboardChat = PlayerPrefs.GetInt("KeyboardChat", 0) == 1;
        // Capacity is 13 when minimum chat history is on and 30 otherwise.
        chatObjects = new FixedSizeList<ChatObject>(_chatWindowHistoryMinimum ? 13 : 30);
        reportChatObjects = new FixedSizeList<ReportChat>(30);
    }

    /// <summary>
    /// Assigns each flag to itself purely to run the setters, which push the stored volumes (or 0
    /// when disabled) into AudioController. The prefs are re-saved as a side effect.
    /// </summary>
    public void InitAudio()
    {
        this.bgmEnabled = this._bgmEnabled;
        this.fxEnabled = this._fxEnabled;
    }
    public void lockScreen()
    {
        this.lockCount++;
    }
    public void unlockScreen()
    {
        // The count is clamped at 0, so an extra unlock cannot make it negative and leave a later
        // lock looking already released.
        this.lockCount = Math.Max(0, --this.lockCount);
    }
    public void lockRequest()
    {
        this.requestLockCount++;
    }
    public void unlockRequest()
    {
        this.requestLockCount = Math.Max(0, --this.requestLockCount);
    }
    /// <summary>
    /// The same panel object is never added twice.
    /// </summary>
    public void addPopup(PopupPanel panel)
    {
        if (popupPanels.Contains(panel.gameObject))
            return;

        popupPanels.Add(panel.gameObject);
    }
    /// <summary>
    /// Duplicates are ignored. Each newly added popup's UIPanel gets depth 120 + 10 × count: the
    /// first gets 130, the third gets 150, so newer popups draw above older ones. Depths are not
    /// recomputed after removals.
    /// </summary>
    public void addPopup(GameObject obj)
    {
        if (popups.Contains(obj))
            return;

        popups.Add(obj);

        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = 120 + 10 * popups.Count;
        }
    }
    public void removePopup(GameObject obj)
    {
        popups.Remove(obj);
    }
    public void removePopup(PopupPanel panel)
    {
        popupPanels.Remove(panel.gameObject);
    }
    /// <summary>
    /// Counts only GameObject popups; entries in popupPanels do not make this true.
    /// </summary>
    public bool hasPopup()
    {
        return popups.Count != 0;
    }
    /// <summary>
    /// loginResult must be stored first because every TryGetValue helper below reads its key/value
    /// list. A key the server omits leaves the flag at its current value.
    /// </summary>
    public void handleLogined(lesiam.LoginResult loginResult)
    {
        this.loginResult = loginResult;

        this.TryGetValueBool(Packet.DefaultOptionKeys.DECORATE_SHOP_ENABLED, ref this._decorateShopEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.FASHION_SHOW_ENABLED, ref this._fashionShowEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.RIDE_ENABLED, ref this._rideEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.NEWMOVEPACKET_ENABLED, ref this._newmovepacketEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.NEWMOVEPACKET2_ENABLED, ref this._newmovepacket2Enabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.SELF_ATTACKED_ENABLED, ref this._selfAttackedEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.PERSONAL_LADDER_ENABLED, ref this._personalLadderEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.CLAN_LADDER_ENABLED, ref this._clanLadderEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.DEFENSE2_ENABLED, ref this._defense2Enabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.HEROES_ENABLED, ref this._heroesEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.AUTOMOVE_ENABLED, ref this._autoMoveEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.USE_NEWDF2EP3STAGE1, ref this._useNewDF2EP3Stage1Enabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.USE_DF2DIEEFFECT, ref this._useDF2DieEffect);
        this.TryGetValueBool(Packet.DefaultOptionKeys.CAN_GIFT_CASH, ref this._canGiftCash);
        this.TryGetValueInt(Packet.DefaultOptionKeys.CURRENT_EVENT, ref this._currentEvent);
        this.TryGetValueInt(Packet.DefaultOptionKeys.CURRENT_ATTENDANCE, ref this._currentAttendance);
        this.TryGetValueInt(Packet.DefaultOptionKeys.GAS_EVENT, ref this._gasEvent);
        this.TryGetValueBool(Packet.DefaultOptionKeys.VALENTINE_EVENT_ENABLED, ref this._valentineEventEnabled);
        this.TryGetValueInt(Module1.pp<string>(3787136567u), ref this.valentineEventSuccessNumber);
        this.TryGetValueBool(Packet.DefaultOptionKeys.FLIP_SPRITE_DIRECTION, ref this._flipSpriteDirection);
        this.TryGetValueBool(Packet.DefaultOptionKeys.TIME_STAMP_CHECKING, ref this._timeStampChecking);
        this.TryGetValueBool(Packet.DefaultOptionKeys.SINGLE_STORY_ENABLED, ref this._singleStoryEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.USE_DEFENSE2_SKIP, ref this._useDefense2Skip);
        this.TryGetValueBool(Packet.DefaultOptionKeys.USE_UNIT_POOLING, ref this._useUnitPooling);
        this.TryGetValueBool(Packet.DefaultOptionKeys.REDIS_RANKING_GET_ENABLED, ref this._redisRankingEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.FAQ_LINK_ENABLED, ref this._faqLinkEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.EVENT_RANKING_ENABLED, ref this._eventRankingEnabled);
        this.TryGetValueBool(Module1.pq<string>(1411055488u), ref this._iosGiftEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.COUPLE_ENABLED, ref this._coupleEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.CLAN_ROOM_ENABLED, ref this._clanRoomEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.PET_ENABLED, ref this._petEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.PLAZA_ENABLED, ref this._plazaEnabled);
        this.TryGetValueBool(Packet.DefaultOptionKeys.ACTION_ENABLED, ref this._actionEnabled);
        
        // A missing channel is replaced by a type-0 placeholder, so later reads of channel fields
        // do not hit null.
        this.channel = this.loginResult.channel;
        if (this.channel == null)
        {
            this.channel = new lesiam.TChannel();
            this.channel.type = 0;
        }

        // myPlayer is created before the push token is sent, because handlePushToken sends only
        // when myPlayer exists.
        this.myPlayer = new MyPlayer();
        this.myPlayer.HandleLoginResult(this.loginResult);

        // A token that arrived before login was stored but not sent; it is sent now.
        if (this.pushToken != null)
        {
            this.handlePushToken(this.pushToken);
        }

        // Rebuilt from scratch each login. A gas item with no server key gets -1, and a repeated
        // ID in GAS_ITEMS keeps its first value.
        this.GasEventDic.Clear();
        for (int i = 0; i < Constants.ItemID.GAS_ITEMS.Count; ++i)
        {
            int value = -1;
            this.TryGetValueInt(Packet.DefaultOptionKeys.GAS_EVENT_PREFIX + Constants.ItemID.GAS_ITEMS[i], ref value);
            if (!GasEventDic.ContainsKey(Constants.ItemID.GAS_ITEMS[i]))
            {
                GasEventDic.Add(Constants.ItemID.GAS_ITEMS[i], value);
            }
        }

        this._currentAttendance = 0;
        this._currentLadderSeason = this.loginResult.ladderSeason;

        {
            // General info is requested only after all session state above is in place.
            var packet = new lesiam.Packet();
            packet.type = lesiam.Packet.Type.REQUEST_GENERAL_INFO;

            ClientManager.SendPacket(packet);
        }
    }

    /// <summary>
    /// Converts the whole keyValues list to a map on every call. v is left untouched when the key
    /// is absent, so the caller's default survives.
    /// </summary>
    private void TryGetValueBool(string key, ref bool v)
    {
        var map = Utility.ToMap(this.loginResult.keyValues);
        if (map.ContainsKey(key))
        {
            v = Utility.BoolValue(map[key]);
        }
    }
    /// <summary>
    /// Integer counterpart of TryGetValueBool, with the same absent-key behavior.
    /// </summary>
    private void TryGetValueInt(string key, ref int v)
    {
        var map = Utility.ToMap(this.loginResult.keyValues);
        if (map.ContainsKey(key))
        {
            v = Utility.IntValue(map[key]);
        }
    }

    /// <summary>
    /// Drops only the channel and login result. Flags, myPlayer, room and popup lists keep their
    /// values.
    /// </summary>
    public void clear()
    {
        this.channel = null;
        this.loginResult = null;
    }
    public void handleJoinRoom(lesiam.TRoom troom)
    {
        this.room = new Room(troom);
    }
    /// <summary>
    /// Returns null without showing anything when root is not set. The INPUT button type loads a
    /// different prefab; all others use Popup/PopupAlert. The alert is parented under root.
    /// </summary>
    public Panel_Alert showAlert(string message, Panel_Alert.ButtonType buttonType = Panel_Alert.ButtonType.OKAY, Panel_Alert.Callback callback = null)
    {
        if (this.root != null)
        {
            GameObject prefab;
            if (buttonType == Panel_Alert.ButtonType.INPUT)
                prefab = Resources.Load(Module1.pr<string>(2027354126u)) as GameObject;
            else
                prefab = Resources.Load("Popup/PopupAlert") as GameObject;
            Panel_Alert alert = NGUITools.AddChild(this.root.gameObject, prefab).GetComponent<Panel_Alert>();
            alert.initialize(message, buttonType, callback);
            return alert;
        }
        return null;
    }
    /// <summary>
    /// Loads the prefab at the resource path in name. With buySkinAlert the Panel_BuySkin_Alert
    /// component on the same object is initialized instead of the base Panel_Alert, and it receives
    /// the two option labels.
    /// </summary>
    public Panel_Alert showCustomAlert(string name, string message, Panel_Alert.Callback callback = null, Panel_Alert.ButtonType buttonType = Panel_Alert.ButtonType.NONE, string optionLabel0 = null, string optionLabel1 = null, bool buySkinAlert = false)
    {
        if (this.root != null)
        {
            GameObject prefab = Resources.Load(name) as GameObject;
            Panel_Alert alert = NGUITools.AddChild(this.root.gameObject, prefab).GetComponent<Panel_Alert>();
            if(buySkinAlert)
                alert.GetComponent<Panel_BuySkin_Alert>().initializeInner (message, buttonType, callback, optionLabel0, optionLabel1);
            else
                alert.initialize(message, buttonType, callback, optionLabel0, optionLabel1);
            return alert;
        }
        return null;
    }
    /// <summary>
    /// Handles one back press and returns whether something consumed it. PopupManager popups come
    /// first: a one-button popup presses its button, a two-button popup presses its right button,
    /// and anything else is closed. The older lists are used only when PopupManager is empty.
    /// </summary>
    public bool hidePopup()
    {
        if (!Singleton<PopupManager>.Get().isEmpty)
        {
            PopupBase p = Singleton<PopupManager>.Get().Peak();
            if (p != null)
            {
                if (p is Popup_OneBtn)
                {
                    Popup_OneBtn b = p as Popup_OneBtn;
                    b.OnClickButton();
                    return true;
                }
                else if (p is Popup_TwoBtn)
                {
                    Popup_TwoBtn b = p as Popup_TwoBtn;
                    b.OnClickRightButton();
                    return true;
                }
                else
                    return Singleton<PopupManager>.Get().Close(p, true);
            }
            else
                return Singleton<PopupManager>.Get().Close();
        }
        else
        {
            // The top Panel_Alert is hidden unless it is a loading alert, but true is returned
            // either way, so a loading alert swallows the back press. A top popup without
            // Panel_Alert falls through to popupPanels.
            if (popups.Count != 0)
            {
                GameObject popup = popups[popups.Count - 1];
                Panel_Alert panel = popup.GetComponent<Panel_Alert>();
                if (panel != null)
                {
                    if (panel.IsLoading == false)
                    {
                        panel.hide();
                    }

                    return true;
                }
            }

            // The top PopupPanel decides through OnBack whether the press was handled.
            if (popupPanels.Count != 0)
            {
                GameObject popup = popupPanels[popupPanels.Count - 1];
                PopupPanel panel = popup.GetComponent<PopupPanel>();
                if (panel != null)
                {
                    return panel.OnBack();
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Persists right away so queued emblems survive a restart.
    /// </summary>
    public void AddEmblemQueue(int emblemId)
    {
        this._emblemQueue.Enqueue(emblemId);
        this.SaveEmblemQueue();
    }
    private void LoadEmblemQueue()
    {
        this._emblemQueue.Clear();
        var emblemStack = PlayerPrefs.GetString("GetEmblemQueue", String.Empty);
        // IDs are '/'-separated and empty parts are dropped, so an empty string gives an empty
        // queue. int.Parse throws on a non-numeric part.
        var emblems = emblemStack.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < emblems.Length; ++i)
        {
            this._emblemQueue.Enqueue(int.Parse(emblems[i]));
        }
    }
    /// <summary>
    /// Walks the queue by dequeuing and re-enqueueing each of its count items, so the order is
    /// unchanged after the pass. A queue of [5, 8] is saved as "5/8".
    /// </summary>
    private void SaveEmblemQueue()
    {
        var sb = new StringBuilder();
        var count = this._emblemQueue.Count;
        for (int i = 0; i < count; ++i)
        {
            int emblemId = this._emblemQueue.Dequeue();
            sb.Append(emblemId);
            if (i < count - 1)
            {
                sb.Append("/");
            }
            this._emblemQueue.Enqueue(emblemId);
        }
        PlayerPrefs.SetString("GetEmblemQueue", sb.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows at most one emblem per call and returns true only when it did. By default the queue is
    /// reloaded from PlayerPrefs first. The root check comes before dequeuing, so nothing is taken
    /// while there is no UI root.
    /// </summary>
    public bool ShowGetEmblemAnimation(bool loadEmblem = true)
    {
        if (loadEmblem) this.LoadEmblemQueue();
        if (this.root == null) return false;
        if (this._emblemQueue.Count <= 0) return false;

        // If the emblem ID is unknown, the ID has already left the in-memory queue but PlayerPrefs
        // is not rewritten, so a later call with loadEmblem reloads it.
        var emblem = ResourceManager.Get().GetEmblemByID(this._emblemQueue.Dequeue());
        if (emblem == null) return false;
        this.SaveEmblemQueue();

        GameObject prefab = Resources.Load("Popup/PopupGetEmblemAnimation") as GameObject;
        GameObject alert = NGUITools.AddChild(this.root.gameObject, prefab);
        var animation = alert.GetComponent<Panel_GetEmblemAnimation>();
        animation.emblemName.text = emblem.name;
        animation.emblemSprite.atlas = DataManager.@get().newEmblemAtlas;
        animation.emblemSprite.spriteName = emblem.imageName;
        alert.SetActive(true);
        return true;
    }

    /// <summary>
    /// The token is always remembered but sent only once myPlayer exists. Before login,
    /// handleLogined sends it later.
    /// </summary>
    public void handlePushToken(string pushToken)
    {
        this.pushToken = pushToken;
        Utility.Log("FCM Registered Token : " + pushToken);
        if (this.myPlayer != null)
        {
            var packet = new lesiam.Packet();
            packet.type = lesiam.Packet.Type.UPDATE_PUSH_TOKEN;
            var pkt = new lesiam.UpdatePushToken();
            pkt.pushToken = pushToken;
            Utility.AppendValue(packet, pkt);
			ClientManager.SendPacket (packet);
        }
    }
    /// <summary>
    /// Needs a live Scene_Game, since the new level is applied by refreshing its layouts right
    /// away.
    /// </summary>
    public void SetBJMode(int level)
    {
        this._bjModeLevel = level;

        Scene_Game.Get().refresh();
        Scene_Game.Get().UpdateUnitLayouts();
    }

    /// <summary>
    /// Refills videoAdvCount to GameData's videoAdvMaxReward when the count was never set, no watch
    /// time is recorded, or the last watch was on an earlier local calendar day. The stored time is
    /// read as DateTime ticks, so a watch at 23:00 yesterday followed by a check at 00:10 today
    /// triggers a refill.
    /// </summary>
    public void UpdateVideoAdvCount()
    {
        bool needUpdate = (int)this.videoAdvCount == -1;
        if ((long)this.lastVideoAdvWatchedTime == -1)
        {
            needUpdate = true;
        }
        else
        {
            DateTime beforeDateTime = new DateTime((long)this.lastVideoAdvWatchedTime);
            DateTime todayDateTime = DateTime.Now;
            if (beforeDateTime.Date < todayDateTime.Date)
            {
                needUpdate = true;
            }
        }

        if (needUpdate)
            this.videoAdvCount = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GameData.Get().videoAdvMaxReward;
    }

    // Real-money purchases are reported to Tapjoy in won; realPrice is kept in thousands.
    public void TapjoyTrackPurchase(ResourceItem item)
    {
        TapjoyUnity.Tapjoy.TrackPurchase(item.googleItemID, "KRW", (float)item.realPrice * 1000.0, null);
    }

    /// <summary>
    /// Keeps a single loading alert. A second call only replaces its text, and the text falls back
    /// to the "default_loading" string.
    /// </summary>
    public void ShowLoadingAlert(string text = null)
    {
        text = text ?? LocalizerUtility.Localized("default_loading");
        if (this._loadingAlert == null)
        {
            this._loadingAlert = this.showAlert(text, Panel_Alert.ButtonType.NONE);
        }
        else
        {
            this._loadingAlert.messageLabel.text = text;
        }
    }
    /// <summary>
    /// Clears the reference after hiding so the next ShowLoadingAlert creates a fresh alert.
    /// </summary>
    public void HideLoadingAlert()
    {
        if (this._loadingAlert == null) return;
        this._loadingAlert.hide();
        this._loadingAlert = null;
    }
    /// <summary>
    /// Entries have the form "itemID@targetPlayerId" and are joined by '/' in the
    /// "PurchaseGiftStack" key. Empty parts are dropped.
    /// </summary>
    public void LoadPurchaseGiftStack()
    {
        var stack = PlayerPrefs.GetString("PurchaseGiftStack", String.Empty);
        var stackArray = stack.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        this._purchaseGifts.Clear();
        for (int i = 0; i < stackArray.Length; ++i)
        {
            this._purchaseGifts.Add(stackArray[i]);
        }
    }
    /// <summary>
    /// Rebuilds the '/'-joined string with no trailing separator; ["a@1", "b@2"] becomes "a@1/b@2".
    /// </summary>
    public void SavePurchaseGiftStack()
    {
        var stack = string.Empty;
        for (int i = 0; i < this._purchaseGifts.Count; ++i)
        {
            stack = stack + this._purchaseGifts[i] + ((i != this._purchaseGifts.Count - 1) ? "/" : string.Empty);
        }
        PlayerPrefs.SetString("PurchaseGiftStack", stack);
    }
    public void AddPurchaseGiftStack(string googleItemID, long targetPlayerId)
    {
        this._purchaseGifts.Add(string.Format("{0}@{1}", googleItemID, targetPlayerId));
        this.SavePurchaseGiftStack();
    }
    /// <summary>
    /// Removes and persists the first entry whose text starts with googleItemID, then returns its
    /// target player ID. For "gem@42" it returns 42. It returns -1 when nothing matches or the
    /// entry has no part after '@'.
    /// </summary>
    public long ConsumePurchaseGiftStack(string googleItemID)
    {
        for (int i = 0; i < this._purchaseGifts.Count; i++)
        {
            if (_purchaseGifts[i].StartsWith(googleItemID))
            {
                string[] arr = _purchaseGifts[i].Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                _purchaseGifts.RemoveAt(i);
                SavePurchaseGiftStack();

                if (arr.Length >= 2)
                {
                    return long.Parse(arr[1]);
                }

                return -1L;
            }
        }

        return -1L;
    }

    /// <summary>
    /// Appends each stored entry to the in-memory list. Before each append, if the list is
    /// non-empty and its first entry's playerID equals myPlayer.id, the list is cleared. myPlayer
    /// must exist whenever the list is non-empty.
    /// </summary>
    public void LoadOnestoreCashPurchaseStack()
    {
        var stack = PlayerPrefs.GetString("OnestoreCashPurchase", String.Empty);
        var stackArray = stack.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < stackArray.Length; ++i)
        {
            if (this._onestoreCashPurchaseStack.Count > 0)
            {
                var itemObj = JsonUtility.FromJson<OnestoreCashItem>(this._onestoreCashPurchaseStack[0]);
                if(itemObj.playerID == this.myPlayer.id)
                {
                    this._onestoreCashPurchaseStack.Clear();
                }
            }

            this._onestoreCashPurchaseStack.Add(stackArray[i]);
        }
    }
    /// <summary>
    /// Writes the same '/'-joined format as the gift stack to the "OnestoreCashPurchase" key.
    /// </summary>
    private void SaveOnestoreCashPurchaseStack()
    {
        var stack = string.Empty;
        for (int i = 0; i < this._onestoreCashPurchaseStack.Count; ++i)
        {
            stack = stack + this._onestoreCashPurchaseStack[i] + ((i != this._onestoreCashPurchaseStack.Count - 1) ? "/" : string.Empty);
        }
        PlayerPrefs.SetString("OnestoreCashPurchase", stack);
    }
    /// <summary>
    /// Does nothing unless ONESTORE_RESTORE is on. Entries are JSON from JsonUtility and are served
    /// oldest-first by GetCurOnestoreRestoreItem and ConsumeOnestoreCashPurchaseStack.
    /// </summary>
    public void AddOnestoreCashPurchaseStack(string onstoreItemID, string signedData, string signature, long targetPlayerId = -1)
    {
        if (Constants.ONESTORE_RESTORE)
        {
            var cashItem = new OnestoreCashItem(this.myPlayer.id, onstoreItemID, signedData, signature, targetPlayerId);
            this._onestoreCashPurchaseStack.Add(JsonUtility.ToJson(cashItem));
            this.SaveOnestoreCashPurchaseStack();
        }
    }
    /// <summary>
    /// Parses the oldest entry again on each call without removing it.
    /// ConsumeOnestoreCashPurchaseStack must be called to move on.
    /// </summary>
    public OnestoreCashItem GetCurOnestoreRestoreItem()
    {
        if (!Constants.ONESTORE_RESTORE)
        {
            return null;
        }

        if(this._onestoreCashPurchaseStack == null || this._onestoreCashPurchaseStack.Count == 0)
        {
            return null;
        }

        return JsonUtility.FromJson<OnestoreCashItem>(this._onestoreCashPurchaseStack[0]);
    }
    /// <summary>
    /// Removes the oldest entry and persists the shortened list. A disabled feature or an empty
    /// list makes it a no-op.
    /// </summary>
    public void ConsumeOnestoreCashPurchaseStack()
    {
        if (!Constants.ONESTORE_RESTORE)
        {
            return;
        }

        if (this._onestoreCashPurchaseStack == null)
        {
            return;
        }

        if (this._onestoreCashPurchaseStack.Count == 0)
        {
            return;
        }

        this._onestoreCashPurchaseStack.RemoveAt(0);

        this.SaveOnestoreCashPurchaseStack();
    }

    /// <summary>
    /// Immutable record of one purchase whose values are all set by the constructor.
    /// </summary>
    public class OnestoreCashItem
    {
        public long playerID { get; private set; }
        public string onstoreItemID { get; private set; }
        public string signedData { get; private set; }
        public string signature { get; private set; }
        public long targetPlayerId { get; private set; }

        public OnestoreCashItem(long playerID, string onstoreItemID, string signedData, string signature, long targetPlayerId)
        {
            this.playerID = playerID;
            this.onstoreItemID = onstoreItemID;
            this.signedData = signedData;
            this.signature = signature;
            this.targetPlayerId = targetPlayerId;
        }
    }

    /// <summary>
    /// Linear exact-match search over the joined event names from login. Needs loginResult to be
    /// set.
    /// </summary>
    public bool IsEventJoined(string eventName)
    {
        for (int i = 0; i < this.loginResult.joinedEvents.Count; ++i)
        {
            if (eventName.Equals(this.loginResult.joinedEvents[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only while the current local time is strictly after hottimeFrom and strictly before
    /// hottimeTo. Any exception, including a missing loginResult, yields false.
    /// </summary>
    public bool DuringHotTime()
    {
        try
        {
            DateTime timeFrom = Utility.FromUnixTime(this.loginResult.hottimeFrom);
            DateTime timeTo = Utility.FromUnixTime(this.loginResult.hottimeTo);
            DateTime date = DateTime.Now;

            return timeFrom.CompareTo(date) < 0 && 0 < timeTo.CompareTo(date);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// A negative serverID on the current channel marks a test server. Needs channel to be set,
    /// which handleLogined ensures.
    /// </summary>
    public bool IsTestServer()
    {
        return this.channel.serverID < 0;
    }

    /// <summary>
    /// True when any mode in the login result carries modeId. Needs loginResult to be set.
    /// </summary>
    public bool IsPlayableMode(int modeId)
    {
        for (int i = 0; i < this.loginResult.modes.Count; ++i)
        {
            if (this.loginResult.modes[i].modeId == modeId)
            {
                return true;
            }
        }

        return false;
    }
}
