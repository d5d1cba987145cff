/*
 * Drives the client's two-stage login: CloseAndConnect picks a target server and step,
 * PostCloseAndConnect runs capacity, inspection and level gates before opening a lobby connection,
 * and SendLoginRequest reports the current step to the server. When the login server answers
 * successfully, RecvLoginResult stores the returned token and address, switches to
 * ConnectToOriginalServer and connects again; a second success caches login details and hands
 * control to the current scene. Failures show an alert (deferred via SavePopup while in the
 * lobby), may mark the server as failed, and return to the login screen. State shared across these
 * calls lives in _originServer, _loginStep, _loginAuthenToken and the err flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Runtime.InteropServices;
using lesiam;
using ProtoBuf;
using Global;

public class LoginManager
{
	private enum LoginStep
	{
		NotUseLoginServer = 0,
		ConnectToLoginServer = 1,
		ConnectToOriginalServer = 2,
	}

	private string _id;
	private string _email;
	private ServerManager.Server _originServer;
	/// <summary>
	/// Sent to the server as its integer value (0, 1 or 2) in Login.loginServerStep, so the enum
	/// order matters.
	/// </summary>
	private LoginManager.LoginStep _loginStep;
	private string _loginAuthenToken;
	/// <summary>
	/// Set by CancelConnect and cleared at the start of every PostCloseAndConnect; it stops that
	/// call from connecting once any gate has cancelled.
	/// </summary>
	private bool err = false;
	/// <summary>
	/// Ignores its button arguments and always opens the store page.
	/// </summary>
	Panel_Alert.Callback NotSupportVersionCallBack = delegate( Panel_Alert a, int b )
		{
			Application.OpenURL("market://details?id=com.lanvato.lec");
			return;
		};
	/// <summary>
	/// Only button result 1 resets asset bundle loading and reloads the Login scene; any other
	/// result just closes the alert.
	/// </summary>
	Panel_Alert.Callback NotSupportPatchCallBack = delegate( Panel_Alert alert, int result )
		{
			if (result == 1) {
				AssetBundleManager.get().ResetLoad(true);
				SceneManager.LoadScene("Login");
			}
			return;
		};
	private static LoginManager _singleton = new LoginManager();
	public static LoginManager Get()
	{
		return LoginManager._singleton;
	}
	public LoginManager()
	{
	}
	public ServerManager.Server GetOriginServer()
	{
		return this._originServer;
	}
	/// <summary>
	/// A null selection shows an alert and returns to SNS login without touching any state. On a
	/// channel change the current token and origin server are saved first, so
	/// MaintainCurrentSetting can restore them if the new connection is cancelled.
	/// </summary>
	public void CloseAndConnect(ServerManager.Server? selectedServer, bool isChangeChannel = false)
	{
		ServerManager.Server server;
		if (!selectedServer.HasValue)
		{
			Singleton<PopupManager>.Get().ShowOneBtnAlert(LocalizerUtility.Localized("hwi1BCaak8YwXB3kXRmt+dF5ZtoHitL20AQmDTuex4i0L7ug8IyR2Q=="), null);
			Scene_Login.Get().ShowSNSLogin();
			return;
		}
		if (isChangeChannel)
		{
			ChangeChannelManager.Get().SaveLoginInfo(this._loginAuthenToken, this._originServer);
		}
		this._originServer = selectedServer.Value;
		// Cleared so a token from a previous server is never sent to the newly selected one.
		this._loginAuthenToken = null;
		ChangeChannelManager.Get().ChangeChannelSetting(isChangeChannel, this._originServer.type);
		if (this._originServer.useLoginServer)
		{
			this._loginStep = LoginManager.LoginStep.ConnectToLoginServer;
			Utility.Log("[LoginManager.CloseAndConnect]use loginServer");
			server = ServerManager.Get().GetLoginServer();
		}
		else
		{
			Utility.Log("[LoginManager.CloseAndConnect]not use loginServer");
			this._loginStep = LoginManager.LoginStep.NotUseLoginServer;
			server = this._originServer;
		}
		this.PostCloseAndConnect(server);
	}
	private void PostCloseAndConnect(ServerManager.Server server)
	{
		err = false;
		// Only on the second hop (original server) is the loading alert hidden and reshown.
		if (_loginStep == LoginStep.ConnectToOriginalServer)
		{
			Singleton<PopupManager>.Get().HideLoadingAlert();
			Singleton<PopupManager>.Get().ShowLoadingAlert(null);
		}
		// Used only when the server gives no positive port: login server 8233, otherwise 8283.
		var defaultPort = _loginStep == LoginStep.ConnectToLoginServer ? 8233 : 8283;
		// Near-full check, e.g. maxUserCount 1000 and userCount 905 gives 905 >= 900, so the
		// connection is cancelled while fewer than 10 failures are recorded; from 10 failures on
		// it proceeds unless userCount reaches 1000.
		if (server.userCount >= server.maxUserCount - 100)
		{
			if (ChangeChannelManager.Get().LoginFailedNumber < 10 || server.userCount >= server.maxUserCount)
			{
				CancelConnect(LocalizerUtility.Localized("lWyP0aIZRmSnk23xEK9lQA=="));
				ChangeChannelManager.Get().IncreaseLoginFailedNumber();
			}
		}
		else if (server.DuringInspection() && !Constants.DEVELOPMENT_MODE)
		{
			CancelConnect(LocalizerUtility.Localized(server.inspection));
		}
		else if (ChangeChannelManager.Get().isChangeChannel)
		{
			MyPlayer myPlayer = GameManager.Get().myPlayer;
			// Level limits apply only on a channel change with a loaded player; minLevel 1 or less
			// and maxLevel 0 or less disable each bound.
			if (myPlayer != null)
			{
				if (server.minLevel > 1 && myPlayer.tplayer.@public.level < server.minLevel)
				{
					CancelConnect(string.Format(LocalizerUtility.Localized("7IAjX2zB0O+GLqd3+IGOxA=="), server.minLevel));
				}
				else if (server.maxLevel > 0 && myPlayer.tplayer.@public.level > server.maxLevel)
				{
					CancelConnect(string.Format(LocalizerUtility.Localized("TqcaLDn492NXHAh/zWmLp+ExM9hu425PltnFwncxhBQ="), server.maxLevel));
				}
			}
		}
		if (!err)
		{
			// A non-empty domain is preferred over the raw address.
			var host = !Utility.IsNullOrEmpty(server.domain) ? server.domain : server.address;
			var port = server.port > 0 ? server.port : defaultPort;

			ClientManager.ConnectLobby(host, port);
		}
	}
	private void CancelConnect(string text)
	{
		Singleton<PopupManager>.Get().HideLoadingAlert();
		Singleton<PopupManager>.Get().ShowOneBtnAlert(text, null);
		MaintainCurrentSetting();
		this.err = true;
	}
	/// <summary>
	/// On a channel change, restores the token and server saved by CloseAndConnect and refreshes
	/// the open channel panel; otherwise it clears the channel-change setting with type -1.
	/// </summary>
	private void MaintainCurrentSetting()
	{
		if (ChangeChannelManager.Get().isChangeChannel)
		{
			this._originServer = ChangeChannelManager.Get().originServer;
			this._loginAuthenToken = ChangeChannelManager.Get().loginAuthenToken;
			if (Scene_Lobby.Get() != null && Utility.IsActive(Scene_Lobby.Get().changeChannelPannel))
			{
				Scene_Lobby.Get().changeChannelPannel.RefreshServers();
			}
		}
		else
		{
			ChangeChannelManager.Get().ChangeChannelSetting(false, -1);
		}
	}
	public void SendLoginGameRequest()
	{
		Debug.Log("SendLoginGameRequest");
		LoginGame loginGame = new LoginGame();
		// Requires GameManager's myPlayer to be set already.
		loginGame.playerID = GameManager.Get().myPlayer.id;
		loginGame.roomID = GameManager.Get().roomID;
		loginGame.token = GameManager.Get().gameToken;
		ClientManager.SendPacket(Packet.Type.LoginGame, loginGame);
	}
	public void SendLoginRequest(string id, string pwd, bool registerLadderID, bool isChangeChannel = false)
	{
		this._id = id;
		Login login = new Login();
		login.userID = id;
		login.password = pwd;
		lesiam.TGameOptions gameOptions = new lesiam.TGameOptions();
		gameOptions.lang = ((int)Global.GlobalManager.Get().language);
		login.options = gameOptions;
		login.clientVersion = Utility.GetVersionInt(CurrentBundleVersion.version);
		login.deviceID = AndroidManager.GenerateDeviceUniqueIdentifier(false);
		login.registerLadderID = registerLadderID;
		login.patchVersion = GameManager.Get().patchsetVersion;
		login.accountType = GameManager.Get().accountType;
		login.changeChannel = isChangeChannel;
		login.please = ChangeChannelManager.Get().IsEagerState();
		login.loginServerStep = (int)this._loginStep;
		// The login server receives the target server id; the original server receives the token
		// issued on the first hop, if any.
		if (this._loginStep == LoginManager.LoginStep.ConnectToLoginServer)
		{
			login.loginServerID = this._originServer.id;
		}
		else if (this._loginStep == LoginManager.LoginStep.ConnectToOriginalServer && this._loginAuthenToken != null)
		{
			login.loginAuthenToken = this._loginAuthenToken;
		}
		if (GameManager.Get().accountType == 1)
		{
			login.email = GooglePlayManager.Get().email;
			this._email = login.email;
		}
		// Reported client OS is 3 for the ONESTORE build, otherwise 1.
		if (Constants.ONESTORE)
		{
			login.clientOS = 3;
		}
		else
		{
			login.clientOS = 1;
		}
		ClientManager.SendPacket(Packet.Type.Login, login);
		return;
	}
	/// <summary>
	/// From the login scene, channel assets are loaded; in the lobby, a full reload happens only if
	/// assets are needed, otherwise the move cooldown starts and the scene change is sent; any
	/// other scene is logged as an error and the lobby is loaded.
	/// </summary>
	public void HandleSucceedLogin()
	{
		if (GameManager.Get().currentScene is Scene_Login)
		{
			Scene_Login.Get().StartLoadChannelAsset();
		}
		else if (GameManager.Get().currentScene is Scene_Lobby)
		{
			if (ChangeChannelManager.Get().needAssetLoad)
			{
				AwesomeSceneManager.Get().LoadLobby(false);
			}
			else
			{
				ChangeChannelManager.Get().SetChannelMoveCoolTime();
				Scene_Lobby.Get().CheckFollowRoom();
				Scene_Lobby.Get().SendSceneChangePacket();
			}
		}
		else
		{
			Utility.LogError("[LoginManager.HandleSucceedLogin]잘못된 상황 []");
			AwesomeSceneManager.Get().LoadLobby(false);
		}
	}
	public void RecvLoginResult(LoginResult ll)
	{
		if (LMPacketResult.isSuccess(ll.status))
		{
			// First hop succeeded: Server is a value type (it is used as Nullable), so these
			// writes change only this manager's copy, redirecting it to the address and port the
			// login server returned before connecting again. The early return leaves
			// isChangeChannel and the failure counter untouched for the second hop.
			if (_loginStep == LoginStep.ConnectToLoginServer)
			{
				this._loginAuthenToken = ll.loginAuthenToken;
				this._originServer.address = ll.loginIp;
				this._originServer.port = ll.loginPort;
				this._loginStep = LoginManager.LoginStep.ConnectToOriginalServer;
				this.PostCloseAndConnect(this._originServer);
				return;
			}
			// Account types 1, 2 and 3 each record that this account has joined, keyed by its SNS
			// id.
			if (GameManager.Get().accountType == 1)
			{
				Utility.Log("[LoginManager.RecvLoginResult]GooglePlay");
				CacheAlreadyJoinMember(GooglePlayManager.Get().GetID(), 1);
			}
			else if (GameManager.Get().accountType == 2)
			{
				Utility.Log("[LoginManager.RecvLoginResult]Facebook");
				CacheAlreadyJoinMember(FacebookManager.Get().GetID(), 2);
			}
			else if (GameManager.Get().accountType == 3)
			{
				Utility.Log("[LoginManager.RecvLoginResult]GameCenter");
				CacheAlreadyJoinMember(GameCenterManager.Get().GetID(), 3);
			}
			this.CacheLastLoginInfo();
			GameManager.Get().inviteRoomEnabled = ll.inviteRoomOption;
			GameManager.Get().friendRequestEnabled = ll.addFriendOption;
			GameManager.Get().ChatReportCount = ll.chatReportCount;
			GameManager.Get().handleLogined(ll);
			GameManager.Get().reportChatObjects.Clear();
			GameManager.Get().reportedRoom.Clear();
			ChangeChannelManager.Get().LobbySetting();
			if (Scene_Lobby.Get() != null && Utility.IsActive(Scene_Lobby.Get().changeChannelPannel))
			{
				Scene_Lobby.Get().changeChannelPannel.OnClickCancel();
			}

			if (Constants.USE_XIGNCODE)
			{
				Packet.Type type = Packet.Type.LadderXigncode;
				RequestValidateApk requestValidateApk = new RequestValidateApk();
				requestValidateApk.cookie = AndroidManager.GetXigncodeCookie2(ll.xigncodeSeed);
				ClientManager.SendPacket(type, requestValidateApk);
				AndroidManager.SetXigncodeUserInfo();
			}
			this.HandleSucceedLogin();
			Singleton<PopupManager>.Get().HideLoadingAlert();
		}
		else if (ll.status == -8)
		{
			Singleton<PopupManager>.Get().HideLoadingAlert();
			if (GameManager.Get().currentScene is Scene_Lobby)
			{
				ChangeChannelManager.Get().SavePopup(ll.message, NotSupportVersionCallBack);
			}
			else
			{
				Singleton<PopupManager>.Get().ShowOneBtnAlert(ll.message, NotSupportVersionCallBack);
			}
		}
		else if (ll.status == -338)
		{
			Singleton<PopupManager>.Get().HideLoadingAlert();
			if (GameManager.Get().currentScene is Scene_Lobby)
			{
				ChangeChannelManager.Get().SavePopup(ll.message, NotSupportPatchCallBack);
			}
			else
			{
				Singleton<PopupManager>.Get().ShowOneBtnAlert(ll.message, NotSupportPatchCallBack);
			}
		}
		else
		{
			// Any other failure is posted as an error report; Google accounts include the stored
			// email.
			if (GameManager.Get().accountType == 1)
			{
				ExceptionHandler.Get().PostError("AccountMismatching" + this._id + "_" + this._email);
			}
			else if (GameManager.Get().accountType == 2)
			{
				ExceptionHandler.Get().PostError("AccountMismatching" + this._id);
			}
			Singleton<PopupManager>.Get().HideLoadingAlert();
			if (GameManager.Get().currentScene is Scene_Lobby)
			{
				ChangeChannelManager.Get().SavePopup(ll.message, null);
			}
			else
			{
				Singleton<PopupManager>.Get().ShowOneBtnAlert(ll.message, null);
			}
			// On the login scene, or for statuses ForbiddenServerStatus accepts, both the address
			// and the domain of the server are added to the failed list.
			if (GameManager.Get().currentScene is Scene_Login || LMPacketResult.ForbiddenServerStatus(ll.status))
			{
				if (!Utility.IsNullOrEmpty(this._originServer.address))
				{
					ServerManager.Get().failedServerList.Add(this._originServer.address);
				}
				if (!Utility.IsNullOrEmpty(this._originServer.domain))
				{
					ServerManager.Get().failedServerList.Add(this._originServer.domain);
				}
			}
		}
		// Reached after the final success or after any failure, ending the channel-change attempt.
		ChangeChannelManager.Get().isChangeChannel = false;
		ChangeChannelManager.Get().ResetLoginFailedNumber();
		if (LMPacketResult.isSuccess(ll.status))
		{
			return;
		}
		// Failure only: drops the saved follow room and returns to SNS login if the active scene
		// is named "dummy", otherwise reloads Login.
		GameManager.Get().savedFollowRoom = null;
		Scene scene = SceneManager.GetActiveScene();
		if (scene.name == "dummy")
		{
			Scene_Login.Get().ShowSNSLogin();
		}
		else
		{
			SceneManager.LoadScene("Login");
		}
	}
	private void CacheAlreadyJoinMember(string id, int accountType)
	{
		// Key joins id and type, e.g. id "abc" with type 2 gives "JoinMemberabc2"; it is written
		// only when absent, as GetInt's default -1 signals.
		string key = "JoinMember" + id + accountType;
		if (PlayerPrefs.GetInt(key, -1) == -1)
		{
			PlayerPrefs.SetInt(key, accountType);
			PlayerPrefs.Save();
		}
	}
	private void CacheLastLoginInfo()
	{
		// Exactly one of the two host keys is kept: the domain when present, otherwise the
		// address.
		if (Utility.IsNullOrEmpty(this._originServer.domain))
		{
			PlayerPrefs.SetString("g_LastLoginServer", this._originServer.address);
			PlayerPrefs.DeleteKey("_FenceHost_");
		}
		else
		{
			PlayerPrefs.SetString("_FenceHost_", this._originServer.domain);
			PlayerPrefs.DeleteKey("g_LastLoginServer");
		}
		PlayerPrefs.SetInt("g_LastLoginType", GameManager.Get().accountType);
		PlayerPrefs.SetString("g_LastId", Scene_Login.Get().id);
		PlayerPrefs.Save();
	}
}
