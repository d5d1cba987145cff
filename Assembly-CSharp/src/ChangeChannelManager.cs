/*
 * Keeps process-wide state for moving between channels and servers in one static instance: whether
 * a change is in progress, whether assets must reload, the saved login token and origin server, a
 * login-failure count, and queued alert popups. ChangeChannelSetting starts or ends a change and
 * derives needAssetLoad, and LobbySetting ends it after refreshing the lobby. CheckFollowRoom
 * reads the saved follow-room target: it reconnects at once when in the lobby (or when forced),
 * otherwise it loads the lobby and sets hasDelayedFollowRoom. A target that cannot be matched
 * clears savedFollowRoom. Popups saved with SavePopup are shown and cleared together by
 * ShowSavedPopup, under a lock on the list.
 */
using System.Collections.Generic;

public class ChangeChannelManager
{

    public bool isChangeChannel;

    public bool needAssetLoad;

    public bool hasDelayedFollowRoom;

    public string loginAuthenToken;

    public ServerManager.Server originServer;
    private int loginFailedNumber = 0;

    private List<PopupInfo> savedPopUp = new List<PopupInfo>();

    public ChangeChannelManager() { }

    private static ChangeChannelManager _singleton = new ChangeChannelManager();

    public static float channelMoveCoolTime = 0.0f;

    public static ChangeChannelManager Get()
    {
        return _singleton;
    }

    public int LoginFailedNumber
    {
        get { return loginFailedNumber; }
    }

    /// <summary>
    /// needAssetLoad is true only when a change starts and the current channel's type differs from
    /// type; with the default type of -1, a channel of type 1 gives true. If there is no channel,
    /// needAssetLoad keeps its previous value.
    /// </summary>
    public void ChangeChannelSetting(bool set, int type = -1)
    {
        isChangeChannel = set;

        if (isChangeChannel)
        {
            if (GameManager.Get().channel != null)
            {
                needAssetLoad = GameManager.Get().channel.type != type;
            }
        }
        else
        {
            needAssetLoad = false;
        }
    }

    public void SaveLoginInfo(string loginAuthenToken, ServerManager.Server originServer)
    {
        this.loginAuthenToken = loginAuthenToken;
        this.originServer = originServer;
    }

    /// <summary>
    /// Refreshes the channel label and room list only if a lobby exists, but ends the change state
    /// either way.
    /// </summary>
    public void LobbySetting()
    {
        if (Scene_Lobby.Get() != null)
        {
            Scene_Lobby.Get().SetChannelLabel();
            Scene_Lobby.Get().SendGetRoomsPacket();
        }

        isChangeChannel = false;

    }

    public void CheckFollowRoom(bool forceMoved = false)
    {
        FollowRoom followRoom = GameManager.Get().savedFollowRoom;

        Dictionary<int, ServerManager.Server> serverMap = ServerManager.Get().ServerMap;

        // Reset first so that a flag from an earlier call does not survive the early return below.
        hasDelayedFollowRoom = false;

        if (followRoom == null || serverMap == null)
        {
            return;
        }

        if (followRoom.followRoomType == FollowRoomType.SERVER)
        {
            if (serverMap.ContainsKey(followRoom.serverID))
            {
                // Outside the lobby without forceMoved, the connection is deferred: the lobby is
                // loaded and hasDelayedFollowRoom records the pending follow.
                if (forceMoved || GameManager.Get().currentScene is Scene_Lobby)
                {
                    LoginManager.Get().CloseAndConnect(serverMap[followRoom.serverID], true);
                }
                else
                {
                    hasDelayedFollowRoom = true;

                    AwesomeSceneManager.Get().LoadLobby(false);
                }
            }
            else
            {
                // A server ID missing from the map cannot be followed, so the saved target is
                // dropped.
                GameManager.Get().savedFollowRoom = null;
            }
        }
        else if (followRoom.followRoomType == FollowRoomType.TYPE)
        {
            FollowRoomByType(followRoom);
        }
    }

    /// <summary>
    /// Acts only on type 2, and follows only if curPLAZAServer is also type 2. Other types leave
    /// savedFollowRoom as it is.
    /// </summary>
    private void FollowRoomByType(FollowRoom followRoom)
    {
        if (followRoom.type == 2)
        {
            if (GameManager.Get().curPLAZAServer.type == 2)
            {
                if (GameManager.Get().currentScene is Scene_Lobby)
                {
                    LoginManager.Get().CloseAndConnect(GameManager.Get().curPLAZAServer, true);
                }
                else
                {
                    hasDelayedFollowRoom = true;

                    AwesomeSceneManager.Get().LoadLobby(false);
                }
            }
            else
            {
                GameManager.Get().savedFollowRoom = null;
            }

        }
    }

    public void SavePopup(string text, Panel_Alert.Callback func = null)
    {
        // Saving and showing both lock this list, so an add cannot interleave with the
        // show-and-clear pass.
        lock (savedPopUp)
        {
            PopupInfo info = new PopupInfo();
            info.text = text;
            info.onClickFunc = func;

            savedPopUp.Add(info);
        }
    }

    public void ShowSavedPopup()
    {
        lock (savedPopUp)
        {
            // Shows every queued popup in the order it was saved, then clears the list so each is
            // shown once.
            for (int i = 0; i < savedPopUp.Count; i++)
            {
                Singleton<PopupManager>.Get().ShowOneBtnAlert(savedPopUp[i].text, savedPopUp[i].onClickFunc);
            }
            savedPopUp.Clear();
        }
    }


    public void SetChannelMoveCoolTime()
    {
        // Only sets the static cooldown; this class never counts it down.
        channelMoveCoolTime = 2.5f;
    }

    public void IncreaseLoginFailedNumber()
    {
        loginFailedNumber++;
    }

    public void ResetLoginFailedNumber()
    {
        loginFailedNumber = 0;
    }
    
    /// <summary>
    /// True once ten or more failures have built up since the last reset. For example, nine
    /// failures give false and the tenth gives true.
    /// </summary>
    public bool IsEagerState()
    {
        return loginFailedNumber >= 10;
    }

    class PopupInfo
    {
        public Panel_Alert.Callback onClickFunc;
        public string text;

    }

}
