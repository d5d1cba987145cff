/*
 * Runs the chat panel for both the lobby and the in-game screen, chosen by the serialized lobby
 * flag. Chat history is not kept here: it lives in the game manager's shared fixed-size list, so
 * it outlives this component. Incoming messages arrive through AddChat and are drawn either as a
 * single last-line label or as a scrollable table, filtered by per-channel listen flags. Outgoing
 * text goes from OnSubmitChatting through SendChatAndClear to SendChat, which builds a Say packet.
 * Awake picks the starting layout and channel, and later UI-size, mode and listen changes each
 * rebuild the visible text from the shared history.
 */
using UnityEngine;
using System.Collections;
using lesiam;
using System;

public class ChattingManager : MonoBehaviour, EventListener
{
	public enum Type
	{
		Room,
		Team,
		Clan,
		Megaphone, //확성기
        System,
        Whisper,

        Count
	}

    public enum UIType
    {
        OneLine,
        Default0,
        Default1, //기본보다 한줄 작은
        Default2, //기본
    }

    /// <summary>
    /// History cap used when the game manager asks for a minimal chat window; otherwise the default
    /// cap applies.
    /// </summary>
    public const int MAX_CHAT_COUNT_MIN = 13;
    public const int MAX_CHAT_COUNT_DEFAULT = 30;

    public int MAX_CHAT_COUNT
    {
        get
        {
            if (GameManager.Get() != null
                && GameManager.Get().ChatWindowHistoryMinimum)
                return MAX_CHAT_COUNT_MIN;

            return MAX_CHAT_COUNT_DEFAULT;
        }
    }


    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Get returns null before the panel wakes and after
    /// it is destroyed.
    /// </summary>
    static ChattingManager _singleton = null;

	[SerializeField] ChattingModeSelectButton[] _modeSelectBtns;
	[SerializeField] ChattingModeEnableButton[] _modeEnableBtns;
	
	[SerializeField] UIInput _input;
    [SerializeField] UIInput _inputOneLine;
    [SerializeField] UIScrollView _scrollView;
    [SerializeField] UIChatTable _table;
	[SerializeField] UnityEngine.GameObject _prefab;
	[SerializeField] UILabel _lastChat;


    [SerializeField]
    private bool _isLobby;

    [SerializeField]
    UnityEngine.GameObject _oneLineUI;
    [SerializeField]
    UnityEngine.GameObject _defaultUI;
    [SerializeField]
    Panel_MegaphoneAlert _megaphoneWarnAlert;
    [SerializeField]
    Panel_IngameChat_Small _ingameChatSmall;
    [SerializeField]
    Panel_IngameChat_Default _ingameChatDefault;

    /// <summary>
    /// Lobby steps only through OneLine, Default0 and Default1; in game it can reach Default2.
    /// ToBiggerUI and ToSmallerUI rely on the enum order.
    /// </summary>
    UIType _uiType;

    //online game setting
    Type _chattingMode;
    /// <summary>
    /// One flag per channel, indexed by the Type value; Count sizes the array, so a new channel
    /// must be added before Count.
    /// </summary>
    bool[] _isListening = new bool[(int)Type.Count];

    //test code for window
    [SerializeField]
    UnityEngine.GameObject _chatObjectForTest;
    [SerializeField]
    UnityEngine.UI.InputField _inputForTest;
    bool _duringChattingForTest = false;

    [SerializeField]
    UnityEngine.GameObject _keyboardChatGameObj;
    [SerializeField]
    UIChatTable _keyboardChatTable;
    /// <summary>
    /// True only while the in-game input has focus with keyboard chat on; AddChat then mirrors new
    /// messages into the keyboard table.
    /// </summary>
    bool _duringKeyboardChat = false;
    bool _isPlayerPanelOpened = false;

    public static ChattingManager Get()
    {
        return _singleton;
    }

    public ChattingManager.Type chattingMode
    { get { return _chattingMode; } }

    public Panel_IngameChat_Default ingameChatDefault
    {
        get { return _ingameChatDefault; }
    }

    /// <summary>
    /// Reads the game manager's list on every access, because InitializeSize can replace that list
    /// with a new one.
    /// </summary>
    FixedSizeList<ChatObject> chatList
    {
        get { return GameManager.Get().chatObjects; }
    }

    bool disableRoomChatting
    {
        get { return GameManager.Get() != null && GameManager.Get().room != null && GameManager.Get().room.disableRoomChatting; }
    }
    bool disableTeamChatting
    {
        get { return GameManager.Get().room != null && GameManager.Get().room.disableTeamChatting; }
    }
    bool isStarted
    {
        get { return Scene_Game.Get() != null && Scene_Game.Get().room != null && Scene_Game.Get().room.isStarted; }
    }

    /// <summary>
    /// In the lobby the main input is always used, even in one-line layout; in game the one-line
    /// layout has its own input field.
    /// </summary>
    public UIInput input
    {
        get
        {
            if (_isLobby)
                return _input;

            return _uiType == UIType.OneLine ? _inputOneLine : _input;
        }
    }

    UIChatTable table
    {
        get
        {
            return _isLobby ? _table : _ingameChatDefault.table;
        }
    }
    UIScrollView scrollView
    {
        get { return _isLobby ? _scrollView : _ingameChatDefault.scrollView; }
    }


    bool isKeyboardChatEnabled
    {
        get { return _isLobby == false; }
    }
	#region Unity Events

	/// <summary>
	/// Registers with both managers before anything else, and OnDestroy removes both listeners. The
	/// in-game branch passes false so the first mode-select button gets selected on the first
	/// refresh.
	/// </summary>
	public void Awake()
	{
		_singleton = this;

        ClientManager.Get().AddListener( this );
        GameManager.Get().addListener(this);

        if (_input != null)
        {
            _input.defaultText = LocalizerUtility.Localized("네트워크 채팅 메시지");
            if (isKeyboardChatEnabled)
            {
                _input.onSelect.Add(new EventDelegate(OnSelectInput));
                _input.onDeselect.Add(new EventDelegate(OnDeselectInput));
            }
        }

        if (_inputOneLine != null)
        {
            _inputOneLine.defaultText = LocalizerUtility.Localized("네트워크 채팅 메시지");
            if (isKeyboardChatEnabled)
            {
                _inputOneLine.onSelect.Add(new EventDelegate(OnSelectInput));
                _inputOneLine.onDeselect.Add(new EventDelegate(OnDeselectInput));
            }
        }

        if (_keyboardChatTable != null)
            _keyboardChatTable.SetSize(6);

        if (_isLobby)
        {
            _uiType = UIType.OneLine;
            InitializeLobby();
            RefreshOneLineUI();
        }
        else
        {
            _uiType = UIType.Default1;
            InitializeIngame();
            StartCoroutine(RefreshDefaultUI(false));
        }

        InitChatForWindow();
    }

    private void OnDestroy()
    {
        ClientManager.Get().RemoveListener(this);
        GameManager.Get().removeListener(this);
        _singleton = null;
    }

    /// <summary>
    /// Listen flags are set without refresh because the layout has not been drawn yet;
    /// RefreshOneLineUI draws it right after.
    /// </summary>
    void InitializeLobby()
	{
		SetListen( Type.Megaphone, true, false );
		SetListen( Type.System, true, false );
		SetListen( Type.Whisper, true, false );
        SetListen(Type.Clan, true, false);

        _chattingMode = Type.Clan;
        RefreshEnableBtns();
	}
    private void InitializeIngame()
    {
        // Room chat is muted only when the room disables it and the match has started; the default
        // mode falls back to Team in that same case.
        SetListen(Type.Room, ((disableRoomChatting && isStarted) == false), false);
        SetListen(Type.Megaphone, true, false);
        SetListen(Type.System, true, false);
        SetListen(Type.Whisper, true, false);
        SetListen(Type.Clan, true, false);

        _chattingMode = (disableRoomChatting && isStarted) ? Type.Team : Type.Room;

        RefreshEnableBtns();
    }

    /// <summary>
    /// When the cap changes, for example from 30 to 13, a new list keeps only the newest entries.
    /// With 30 stored, startIndex is 17 and indices 17 to 29 (13 items) are copied. The visible
    /// table is then resized to match.
    /// </summary>
    void InitializeSize()
    {
        if (GameManager.Get().chatObjects.limit != MAX_CHAT_COUNT)
        {
            FixedSizeList<ChatObject> fsList = new FixedSizeList<ChatObject>(MAX_CHAT_COUNT);

            FixedSizeList<ChatObject> originList = GameManager.Get().chatObjects;
            int startIndex = originList.Count > MAX_CHAT_COUNT ? originList.Count - MAX_CHAT_COUNT : 0;
            for (int i = startIndex; i < originList.Count; i++)
                fsList.Add(originList[i]);

            originList.Clear();
            GameManager.Get().chatObjects = fsList;
        }
        table.SetSize(MAX_CHAT_COUNT);
    }

    void RefreshEnableBtns()
    {
        for (int i=0; i<_modeEnableBtns.Length; i++)
            _modeEnableBtns[i].RefreshSprite();
    }

    /// <summary>
    /// Whisper and any other unlisted type fall through to opaque white, even when halfAlpha is
    /// requested.
    /// </summary>
    public static Color GetChatColor( Type type, bool halfAlpha = false )
	{
		switch( type )
		{
            case Type.Room:
                return halfAlpha ? new Color(1f, 1f, 1f, 0.5f) : Color.white;
            case Type.Clan:
                return new Color(0.95686275f, 0.45490196f, 0.81960785f, halfAlpha ? 0.5f : 1f);
            case Type.Team:
                return new Color(0.6f, 0.8509804f, 0.91764706f, halfAlpha ? 0.5f : 1f);
            case Type.Megaphone:
                return new Color(0.9607843f, 0.5176471f, 0.0f, halfAlpha ? 0.5f : 1f);
            case Type.System:
                return new Color(1.0f, 0.99607843f, 0.0f, halfAlpha ? 0.5f : 1f);
		}

        return Color.white;
    }

    #endregion
    
	/// <summary>
	/// Sends nothing for blank or whitespace-only text. The text goes through the bad-word filter
	/// before it is packed, and the sender is tagged with the local player's id.
	/// </summary>
	public void SendChat( string text, Type type )
    {
        text = text.Trim();

        //nothing to send
        if (text.Length == 0)
            return;

        Packet packet = new Packet();
        packet.type = Packet.Type.Say;
        Say say = new Say();
		say.text	 = BadWordFilter.filterString( text );
		say.type	 = (int)type;
		say.playerID = GameManager.Get().myPlayer.id;
		
		Utility.AppendValue( packet, say );
		ClientManager.SendPacket( packet, true );
    }

    /// <summary>
    /// Switching mode turns listening on for that channel if it was off, which rebuilds the visible
    /// chat. Only the enable button of the chosen type is redrawn.
    /// </summary>
    public void SetChattingMode( Type type )
    {
        _chattingMode = type;

        for(int i=0; i<_modeSelectBtns.Length; i++)
        {
            ChattingModeSelectButton btn = _modeSelectBtns[i];
            if (btn.type != type)
                btn.OnDeselectBtn();
        }

        //메가폰 입력창 처리를 위해 바꾼다.
        if (type == Type.Megaphone)
            input.defaultText = string.Format(LocalizerUtility.Localized("확성기 채팅 메시지"), GameData.Get().megaPhonePrice);
        else
            input.defaultText = LocalizerUtility.Localized("네트워크 채팅 메시지");

        if (IsListening(type) == false)
            SetListen( type, true, true);

        for (int k = 0; k < _modeEnableBtns.Length; k++)
        {
            if (_modeEnableBtns[k].type != type)
                continue;

            _modeEnableBtns[k].RefreshSprite();
        }
    }

	/// <summary>
	/// In MiniTeam rooms, system messages also need the plaza join-message setting, so turning that
	/// setting off hides them without changing the stored flag.
	/// </summary>
	public bool IsListening( Type type )
	{
        if (type == Type.System
            && Scene_Game.Get() != null
            && Scene_Game.Get().room != null
            && Scene_Game.Get().room.mode == Constants.GameMode.MiniTeam)
            return _isListening[(int)type] && GameManager.Get().PlazaJoinMessageEnabled;
        
        return _isListening[(int)type];
	}

	/// <summary>
	/// With refresh false only the flag is stored. Otherwise the one-line label or the whole table
	/// is rebuilt from history so the filter change applies to past messages too.
	/// </summary>
	public void SetListen( Type type, bool set, bool refresh = true )
	{
		_isListening[(int)type] = set;
        if (refresh == false)
            return;

        if (_uiType == UIType.OneLine)
        {
            RefreshOneLineText();
            return;
        }

        if (_uiType != UIType.OneLine)
            RefreshTable(true);
	}

    /// <summary>
    /// An empty input is ignored. Megaphone messages first go through the daily warning check in
    /// MegaphoneChat.
    /// </summary>
    public void OnSubmitChatting()
    {
        if (Utility.IsNullOrEmpty(input.value))
            return;

        if (chattingMode == Type.Megaphone)
            MegaphoneChat();
        else
            SendChatAndClear();
    }

    /// <summary>
    /// The stored value is DateTime ticks. A missing or unparsable value leaves 0, which is far in
    /// the past, so the alert shows. If the stored time is 10:00 UTC and it is now 09:00 UTC the
    /// next day, the stored time plus one day is still ahead, so the message is sent straight away.
    /// </summary>
    void MegaphoneChat()
    {
        long dateLong;
        long.TryParse(PlayerPrefs.GetString("Megaphone_No_Alert.DateTime", "0"), out dateLong);

        DateTime prevTime = new DateTime(dateLong);
        DateTime curTime = DateTime.UtcNow;
        prevTime = prevTime.AddDays(1);
        if (prevTime < curTime)
        {
            if( _megaphoneWarnAlert != null )
                _megaphoneWarnAlert.Show();
        }
        else
        {
            SendChatAndClear();
        }
    }
    /// <summary>
    /// Reads the label text rather than the input value. It strips the special marker character and
    /// cuts the text to 60 through ZHSubstring before sending, then clears the input.
    /// </summary>
    public void SendChatAndClear()
	{
        input.label.text = input.label.text.Replace(Utility.specialChracterForUnityText.ToString(), string.Empty);

        SendChat( Utility.ZHSubstring(input.label.text, 60, false), chattingMode );
		input.value = null;
    }
	#region Private
    /// <summary>
    /// Each entry is added without a scroll reset, and the view resets once at the end. Entries on
    /// muted channels are skipped by AddChatToTable.
    /// </summary>
    public void RefreshTable(bool removeAll)
    {
        if (removeAll)
            RemoveTable();

        for (int i = 0; i < chatList.Count; i++)
            AddChatToTable(chatList[i], false);

        scrollView.ResetPosition();
    }

    void RemoveTable()
	{
        table.Clear();
    }
    void AddChatToTable( ChatObject obj, bool resetView = true)
	{
        if (IsListening(obj.type) == false)
            return;

        table.Add(ChatObjectToString(obj));

        if (resetView)
            scrollView.ResetPosition();
    }

    /// <summary>
    /// Returns at the top size, which is Default1 in the lobby and Default2 in game. It also
    /// returns when the object is inactive, because the refresh runs as a coroutine and Unity
    /// cannot start one on an inactive object.
    /// </summary>
    public void ToBiggerUI()
    {
        if (_isLobby)
        {
            if (_uiType == UIType.Default1)
                return;
        }
        else if (_uiType == UIType.Default2)
            return;

        if (Utility.IsActive(gameObject) == false)
            return;

        _uiType++;

        StartCoroutine(RefreshDefaultUI());
    }

    /// <summary>
    /// Going down one step from Default0 reaches OneLine, which is refreshed directly and not
    /// through the coroutine.
    /// </summary>
    public void ToSmallerUI()
    {
        if (_uiType == UIType.OneLine)
            return;

        if (Utility.IsActive(gameObject) == false)
            return;

        _uiType--;

        if (_uiType == UIType.OneLine)
            RefreshOneLineUI();
        else
            StartCoroutine(RefreshDefaultUI());
    }
    public void SetOneLineUI()
    {
        if (_uiType == UIType.OneLine)
            return;

        _uiType = UIType.OneLine;
        RefreshOneLineUI();
    }

    void RefreshOneLineUI()
    {
        _oneLineUI.SetActive(true);
        _defaultUI.SetActive(false);

        if (_ingameChatSmall != null)
            _ingameChatSmall.RefreshUI();

        RefreshOneLineText();
    }

    /// <summary>
    /// Walks the history from newest to oldest and shows the first message on a channel being
    /// listened to. If none qualifies, or the history is empty, the label is cleared.
    /// </summary>
    void RefreshOneLineText()
    {
        string text = string.Empty;
        if (chatList.Count > 0)
        {
            for (int i = chatList.Count - 1; i >= 0; i--)
            {
                ChatObject chatObject = chatList[i];
                if ( IsListening( chatObject.type ) == false )
                    continue;


                text = ChatObjectToString(chatObject);
                break;
            }
        }
        _lastChat.text = text;
    }


    /// <summary>
    /// Resizes history first so the table limit matches the current cap. The megaphone check uses
    /// the enable-button array at the same index as the select buttons, so both arrays must stay
    /// parallel. The table rebuild waits until the end of the frame, after the panels switched on
    /// above.
    /// </summary>
    IEnumerator RefreshDefaultUI(bool dontChangeBtns = true)
    {
        InitializeSize();

        _oneLineUI.SetActive(false);
        _defaultUI.SetActive(true);

        if(_ingameChatDefault != null)
            _ingameChatDefault.RefreshUI(_uiType);

        if (dontChangeBtns == false)
            _modeSelectBtns[0].OnSelectBtn();

        if (GameManager.Get() != null
            && GameManager.Get().myPlayer != null
            && GameManager.Get().myPlayer.tplayer.@private.cashMoney < GameData.Get().megaPhonePrice)
        {
            for (int i = 0; i < _modeSelectBtns.Length; i++)
            {
                if (_modeEnableBtns[i].type == ChattingManager.Type.Megaphone)
                    _modeSelectBtns[i].SetDisable(true);
            }
        }

        yield return new WaitForEndOfFrame();

        RefreshTable(true);
    }
    #endregion
    #region EventListener Members

    public void handleEvent( GameEvent e )
	{
        if (e.type == GameEventType.ROOM_STATE_CHANGED)
        {
            RefreshGameStarted();
            return;
        }

        if ( e.type == GameEventType.SOCKET_GOT_PACKET )
		{
			// PlayerUpdated replaces the local player's data, then recomputes whether the
			// megaphone button can be used from cash against the megaphone price.
			Packet packet = e.args[0] as Packet;

            if (packet.type == Packet.Type.PlayerUpdated)
            {
                PlayerUpdated p = Utility.GetExtensible<PlayerUpdated>(packet);
                GameManager.Get().myPlayer.tplayer = p.player;

                for (int i = 0; i < _modeSelectBtns.Length; i++)
                {
                    if (_modeEnableBtns[i].type != ChattingManager.Type.Megaphone)
                        continue;

                    _modeSelectBtns[i].SetDisable(GameManager.Get().myPlayer.tplayer.@private.cashMoney < GameData.Get().megaPhonePrice);
                }

                // A player who can no longer pay while in megaphone mode is moved back to the
                // first mode button, and every other button is deselected.
                if (GameManager.Get().myPlayer.tplayer.@private.cashMoney < GameData.Get().megaPhonePrice
                    && chattingMode == ChattingManager.Type.Megaphone)
                {
                    _modeSelectBtns[0].OnSelectBtn();
                    for (int i = 1; i < _modeSelectBtns.Length; i++)
                        _modeSelectBtns[i].OnDeselectBtn();
                }
            }
        }
	}

	#endregion
	#region External
	/// <summary>
	/// Adds to the shared history first. The default layout drops the oldest entry once the count
	/// passes MAX_CHAT_COUNT, while the one-line layout only updates the last-line label.
	/// </summary>
	public void AddChat( ChatObject obj )
    {
        chatList.Add(obj);
        if(_uiType == UIType.OneLine)
        {
            if (_duringKeyboardChat == true)
                AddChatToKeyboardTable(obj);

            RefreshOneLineText();
        }
        else
        {
            if (chatList.Count > MAX_CHAT_COUNT)
                chatList.Remove(chatList[0]);

            if (_duringKeyboardChat == true)
                AddChatToKeyboardTable(obj);

            AddChatToTable(obj);
        }
    }

    /// <summary>
    /// System messages are not recorded for reports. Each call removes at most one oldest entry,
    /// keeping the list near the default cap of 30.
    /// </summary>
    public void AddReportChat(ReportChat obj)
    {
        if (obj.type != Type.System)
            GameManager.Get().reportChatObjects.Add(obj);

        if (GameManager.Get().reportChatObjects.Count > MAX_CHAT_COUNT_DEFAULT)
            GameManager.Get().reportChatObjects.RemoveAt(0);
    }

    public void AddChat(string text, Color color, Type type = Type.System)
    {
        AddChat(new ChatObject(text, color, type));
    }

    /// <summary>
    /// Wraps the text in NGUI color markup, hex color and then closing tag. The message body goes
    /// through CloseNGUISymbols first so it cannot break that markup.
    /// </summary>
    string ChatObjectToString(ChatObject obj)
    {
        return string.Format("[{0}]{1}[-]", Utility.ColorToHex(obj.Color), Utility.CloseNGUISymbols(obj.Text));
    }

    /// <summary>
    /// Shows the local player's remaining cash as a local system message; nothing is sent to the
    /// server.
    /// </summary>
    public void ShowLeftGas()
    {
        int cashMoney = GameManager.Get().myPlayer.tplayer.@private.cashMoney;
        string text = string.Format(LocalizerUtility.Localized("잔여 캐시 안내 문구"),  cashMoney );
        AddChat(text, ChattingManager.GetChatColor(ChattingManager.Type.System), ChattingManager.Type.System);
    }
    /// <summary>
    /// Skipped when the object is inactive, which also keeps the coroutine from being started on a
    /// disabled object.
    /// </summary>
    public void RefreshGameStarted()
    {
        if (gameObject.activeSelf == false ) return;

        if (_uiType == UIType.OneLine)
            RefreshOneLineUI();
        else
            StartCoroutine(RefreshDefaultUI());

    }

    public void RefreshDisableRoom()
    {
        if (_ingameChatDefault != null)
            _ingameChatDefault.RefreshUI(_uiType);
    }

    /// <summary>
    /// Only in game with the keyboard-chat setting on. It shows the overlay, refills it from the
    /// full filtered history, and hides the red player panel if it is open, remembering that so
    /// deselect can toggle it back.
    /// </summary>
    void OnSelectInput()
    {
        if (_isLobby)
            return;

        if (GameManager.Get().KeyboardChat == false)
            return;

        _duringKeyboardChat = true;
        _keyboardChatGameObj.SetActive(true);
        ClearKeyboardChatting();

        InitializeKeyboardChatting();

        if (Scene_Game.Get().redPanelToggle)
        {
            _isPlayerPanelOpened = true;
            Scene_Game.Get().ToggleRedPanel(true);
        }

        Scene_Game.Get().ShowScreenshotButton(false);
    }

    /// <summary>
    /// The keyboard-chat flag guard makes the teardown run once per select. It hides the overlay,
    /// toggles the red panel again only if select had toggled it, clears the overlay and shows the
    /// screenshot button again.
    /// </summary>
    void OnDeselectInput()
    {
        if (_isLobby)
            return;

        if (GameManager.Get().KeyboardChat == false)
            return;

        if (_duringKeyboardChat == false)
            return;

        _duringKeyboardChat = false;
        _keyboardChatGameObj.SetActive(false);

        if (_isPlayerPanelOpened)
        {
            _isPlayerPanelOpened = false;
            Scene_Game.Get().ToggleRedPanel(true);
        }
        ClearKeyboardChatting();
        Scene_Game.Get().ShowScreenshotButton(true);
    }

    /// <summary>
    /// Disabling the panel ends any keyboard chat, so the overlay and red panel state are not left
    /// behind.
    /// </summary>
    private void OnDisable()
    {
        OnDeselectInput();
    }
    void AddChatToKeyboardTable(ChatObject obj)
    {
        if (IsListening(obj.type) == false)
            return;

        _keyboardChatTable.Add(ChatObjectToString(obj));
    }

    void ClearKeyboardChatting()
    {
        if (_keyboardChatTable != null)
            _keyboardChatTable.Clear();
    }

    /// <summary>
    /// Copies the whole history in order; AddChatToKeyboardTable drops muted channels.
    /// </summary>
    void InitializeKeyboardChatting()
    {
        ChatObject obj;
        for (int i=0; i< chatList.Count; i++)
        {
            obj = chatList[i];
            AddChatToKeyboardTable(obj);
        }
    }

    #endregion


    #region TestCode
    /// <summary>
    /// Hides the test chat object when one is assigned; the other test handlers below do nothing
    /// beyond their null check.
    /// </summary>
    void InitChatForWindow()
    {
        if (_chatObjectForTest == null)
            return;

        _chatObjectForTest.SetActive(false);
    }

    public void OnClickChatForWindow()
    {
        if (_chatObjectForTest == null)
            return;
    }

    public void OnChatChangedForWindow()
    {
        if (_chatObjectForTest == null)
            return;
    }

    public void OnChatEndEditForWindow()
    {
        if (_chatObjectForTest == null)
            return;
    }
    #endregion
}
