using UnityEngine;
using lesiam;

public class Scene_Login : Scene_Base
{
	// GameClient sends the request named here once the session key arrives.
	public enum FuncType
	{
		Login,
		SignUp,
		Guest_SignUp,
		SNS_SignUp,
		QueryPlayer,
	}

	private const int GUEST_ACCOUNT_TYPE = 4;
	private const string GUEST_PASSWORD_KEY = "g_GuestPwd";

	private static Scene_Login _singleton;

	[SerializeField]
	private Panel_Terms _terms;
	[SerializeField]
	private Panel_LanguageSelect _languageSelect;
	[SerializeField]
	private Panel_SNSLogin _snsLogin;
	[SerializeField]
	private Panel_SNSSignUp _snsSignUp;
	[SerializeField]
	private Panel_ZHLogin _zhLogin;
	[SerializeField]
	private Panel_ZHSignUp _zhSignUp;

	public FuncType funcType = FuncType.Login;
	public string id;
	public string pwd;
	public string email;
	public string Name;
	public bool registerLadderID;
	public string idToZHSignUp;
	public string pwdToZHSignUp;
	public string emailToSNSSignUp;
	public string nicknameToSNSSignUp;
	public bool nameChecked;

	private string _nameToCheck;
	private bool _waitingQuery;

	public static Scene_Login Get()
	{
		return _singleton;
	}

	public override void Awake()
	{
		_singleton = this;
		base.Awake();
		// The flag set by an other-device login is cleared here, the one scene Scene_Base lets
		// open without the popup.
		ClientManager.Get().disconnectInClient = false;
	}

	public override void Start()
	{
		base.Start();
		ShowPanel(null);
		if (Global.GlobalManager.Get().GetUsableLanguage(Global.GlobalManager.Get().nation).Count > 1)
			_languageSelect.Show();
		else
			Utility.SetActive(_languageSelect, false);
		if (PlayerPrefs.GetInt("Term_Accept", 0) != 1)
		{
			_terms.Show();
			return;
		}
		Utility.SetActive(_terms, false);
		InitLoginType();
		CheckNetworkReachability(false);
	}

	public override void handleEvent(GameEvent e)
	{
		// The login scene opens and closes its own link, so a drop is no reason for the popup.
		if (e.type == GameEventType.SOCKET_DISCONNECTED)
			return;
		if (e.type == GameEventType.SOCKET_CONNECTED)
		{
			// The name check needs no session key, so it goes out as soon as the link is up.
			if (_nameToCheck != null)
			{
				NameCheck nameCheck = new NameCheck();
				nameCheck.name = _nameToCheck;
				ClientManager.SendPacket((Packet.Type)242, nameCheck);
			}
			return;
		}
		if (e.type == GameEventType.SOCKET_CONNECT_FAILED)
		{
			_nameToCheck = null;
			Singleton<PopupManager>.Get().HideLoadingAlert();
			Popup_OneBtn.Show(LocalizerUtility.Localized("Text_Error_Network_Disable249"));
			return;
		}
		if (e.type == GameEventType.SOCKET_GOT_PACKET)
		{
			Packet packet = e.args[0] as Packet;
			// LoginResult also answers CreateAccount (CREATE_LOGIN_RES).
			if (packet.type == Packet.Type.LoginResult)
			{
				LoginManager.Get().RecvLoginResult(Utility.GetExtensible<LoginResult>(packet));
				return;
			}
			if (packet.type == Packet.Type.QUERY_PLAYER_RES)
			{
				HandleQueryPlayerResult(Utility.GetExtensible<QueryPlayerResult>(packet));
				return;
			}
			if ((int)packet.type == 126)
			{
				HandleNameCheckResult(Utility.GetExtensible<NameCheckResult>(packet));
				return;
			}
		}
		base.handleEvent(e);
	}

	public void InitLoginType()
	{
		ShowSNSLogin();
	}

	public void ShowSNSLogin()
	{
		Singleton<PopupManager>.Get().HideLoadingAlert();
		hideLoadingAlert();
		ShowPanel(_snsLogin);
	}

	public void ShowZHLogin()
	{
		ShowPanel(_zhLogin);
		_zhLogin.SetSavedAccount(PlayerPrefs.GetString("g_LastId", string.Empty), string.Empty);
	}

	public void ShowZHSignUp()
	{
		ShowPanel(_zhSignUp);
		_zhSignUp.Init();
	}

	private void ShowPanel(Component panel)
	{
		Utility.SetActive(_snsLogin, panel == _snsLogin);
		Utility.SetActive(_snsSignUp, panel == _snsSignUp);
		Utility.SetActive(_zhLogin, panel == _zhLogin);
		Utility.SetActive(_zhSignUp, panel == _zhSignUp);
	}

	public void OnLoginFacebook()
	{
		GameManager.Get().accountType = 2;
		showLoadingAlert();
		FacebookManager.Get().Login(OnSNSLogined);
	}

	public void OnLoginGPGS()
	{
		GameManager.Get().accountType = 1;
		showLoadingAlert();
		GooglePlayManager.Get().Initialize();
		GooglePlayManager.Get().Login(OnSNSLogined);
	}

	public void OnLoginGameCenter()
	{
		GameManager.Get().accountType = 3;
		showLoadingAlert();
		GameCenterManager.Get().Login(OnSNSLogined);
	}

	private void OnSNSLogined(bool result)
	{
		hideLoadingAlert();
		if (!result)
			return;
		int accountType = GameManager.Get().accountType;
		id = accountType == 1 ? GooglePlayManager.Get().GetID() : accountType == 2 ? FacebookManager.Get().GetID() : GameCenterManager.Get().GetID();
		pwd = string.Empty;
		// LoginManager marks an account that joined from this device; only an unknown one is
		// asked about first.
		if (PlayerPrefs.GetInt("JoinMember" + id + accountType, -1) != -1)
		{
			Login(true);
			return;
		}
		_waitingQuery = true;
		funcType = FuncType.QueryPlayer;
		Connect();
	}

	public void OnLoginGuest()
	{
		GameManager.Get().accountType = GUEST_ACCOUNT_TYPE;
		id = AndroidManager.GenerateDeviceUniqueIdentifier(false);
		pwd = PlayerPrefs.GetString(GUEST_PASSWORD_KEY, string.Empty);
		if (Utility.IsNullOrEmpty(pwd))
		{
			pwd = System.Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(GUEST_PASSWORD_KEY, pwd);
			PlayerPrefs.Save();
		}
		email = string.Empty;
		Name = string.Empty;
		funcType = PlayerPrefs.GetInt("JoinMember" + id + GUEST_ACCOUNT_TYPE, -1) == -1 ? FuncType.Guest_SignUp : FuncType.Login;
		Connect();
	}

	public void Login(bool isSNS)
	{
		if (!isSNS)
		{
			id = _zhLogin.Id;
			pwd = _zhLogin.Password;
		}
		funcType = FuncType.Login;
		Connect();
	}

	public void TrySignUp(bool isSNS)
	{
		if (isSNS)
		{
			funcType = FuncType.SNS_SignUp;
		}
		else
		{
			GameManager.Get().accountType = 0;
			idToZHSignUp = _zhSignUp.Id;
			pwdToZHSignUp = _zhSignUp.Password;
			// Later logins (a channel change) use the new account.
			id = idToZHSignUp;
			pwd = pwdToZHSignUp;
			funcType = FuncType.SignUp;
		}
		Connect();
	}

	// A fresh link carries the check; its session request is the account query, which is ignored
	// unless a login asked for it. The ID sign-up's check queries the ID typed, which the server
	// keeps the name for.
	public void TryNameCheck(string name)
	{
		_nameToCheck = name;
		if (Utility.IsActive(_zhSignUp))
			id = _zhSignUp.Id;
		funcType = FuncType.QueryPlayer;
		Connect();
	}

	private void HandleNameCheckResult(NameCheckResult result)
	{
		_nameToCheck = null;
		Singleton<PopupManager>.Get().HideLoadingAlert();
		nameChecked = LMPacketResult.isSuccess(result.result);
		Popup_OneBtn.Show(result.message);
	}

	private void HandleQueryPlayerResult(QueryPlayerResult result)
	{
		if (!_waitingQuery)
			return;
		_waitingQuery = false;
		Singleton<PopupManager>.Get().HideLoadingAlert();
		if (LMPacketResult.isSuccess(result.status) && result.player != null)
		{
			Login(true);
			return;
		}
		ShowPanel(_snsSignUp);
		_snsSignUp.Initialize(this, GameManager.Get().accountType);
	}

	private void Connect()
	{
		Singleton<PopupManager>.Get().ShowLoadingAlert(null);
		LoginManager.Get().CloseAndConnect(SelectServer());
	}

	// The last server logged in to comes first, then any server that has not failed. When all have
	// failed they are tried again.
	private ServerManager.Server? SelectServer()
	{
		ServerManager manager = ServerManager.Get();
		string last = PlayerPrefs.GetString("_FenceHost_", PlayerPrefs.GetString("g_LastLoginServer", string.Empty));
		ServerManager.Server? first = null;
		foreach (ServerManager.Server server in manager.ServerMap.Values)
		{
			string host = Utility.IsNullOrEmpty(server.domain) ? server.address : server.domain;
			if (manager.failedServerList.Contains(host))
				continue;
			if (host == last)
				return server;
			if (!first.HasValue)
				first = server;
		}
		if (!first.HasValue && manager.failedServerList.Count > 0)
		{
			manager.failedServerList.Clear();
			return SelectServer();
		}
		return first;
	}

	public void StartLoadChannelAsset()
	{
		// Signed up or logged in: the next link (a channel change) logs in.
		funcType = FuncType.Login;
		if (GameManager.Get().accountType == GUEST_ACCOUNT_TYPE)
		{
			PlayerPrefs.SetInt("JoinMember" + id + GUEST_ACCOUNT_TYPE, GUEST_ACCOUNT_TYPE);
			PlayerPrefs.Save();
		}
		AwesomeSceneManager.Get().LoadLobby(false);
	}
}
