/*
 * Shows a popup that lists every server in ServerManager's map as a selectable channel cell, lets
 * the player pick one and switches to it. show records the current server as the selection and
 * calls RefreshServers. RefreshServers rebuilds the list by reusing existing child objects under
 * the table before creating new ones from the prefab, and AddChannel highlights the cell that
 * matches the selection. OnClickChannel moves the selection and OnClickLogin connects to it, while
 * cancel or back removes every highlight and hides the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using lesiam;

public class Panel_ChangeChannel : PopupPanel 
{
    #region UI처리관련 변수들
    [SerializeField] UITable channelTable;
    [SerializeField] Scene_Lobby _scene;
    [SerializeField] UILabel nowChannelLabel;
    #endregion

    #region 채널관련 변수들
    /// <summary>
    /// Set only by OnClickChannel; OnClickLogin passes it to CloseAndConnect.
    /// </summary>
    private ServerManager.Server _selectedServer;
    /// <summary>
    /// Compared against each cell's server id to decide which cell is highlighted; show resets it
    /// to the current server's id.
    /// </summary>
    private int _selectedServerId;

    public GameObject channelPrefab;
    public UIScrollView channelScrollview;
    /// <summary>
    /// Cells currently bound to servers, rebuilt by RefreshServers in ServerMap value order.
    /// </summary>
    private List<ChannelCell> serverCells = new List<ChannelCell>();
    #endregion

    #region 버튼리스너
    /// <summary>
    /// 취소 버튼 클릭
    /// </summary>
    public void OnClickCancel()
    {
        ChannelCell cc;
        // Removes the highlight from every cell; the selected id itself stays until the next show
        // resets it.
        for (int i = 0; i < serverCells.Count; ++i)
        {
            cc = serverCells[i];
            cc.SetSelected(false, false);
        }

        this.gameObject.SetActive(false);
    }
    #endregion

    #region 패널표시
    /// <summary>
    /// 표시
    /// </summary>
    /// <param name="scene"></param>
    public void show(Scene_Lobby scene)
    {
        _scene = scene;

        // Must be set before RefreshServers, because AddChannel highlights cells by comparing
        // against this id.
        _selectedServerId = GameManager.Get().channel.serverID;
        // Removes every "[num]" token from the channel name before it is displayed.
        SetNowChannelLabel(GameManager.Get().channel.name.Replace("[num]", String.Empty));

        gameObject.SetActive(true);

        RefreshServers();

        // Returns the scroll view to its start position after the rebuild.
        channelScrollview.SetDragAmount(0, 0, false);
        channelScrollview.ResetPosition();
        channelTable.Reposition();
    }
    #endregion

    #region 채널 데이터 갱신

    /// <summary>
    /// 현재 채널 이름 출력
    /// </summary>
    public void SetNowChannelLabel(string channelName)
    {
        // The localized "current" text is a format string; its first placeholder receives the
        // channel name, and the result is wrapped in << >>.
        nowChannelLabel.text = "<<" + string.Format(LocalizerUtility.Localized("current"), channelName) + ">>";
    }

    /// <summary>
    /// 채널 리스트 갱신
    /// </summary>
    public void RefreshServers()
    {
        //초기화
        List<UnityEngine.GameObject> channelChilds = new List<UnityEngine.GameObject>();

        //남아있는 오브젝트는 캐시로 돌림.
        for (int i = 0; i < channelTable.transform.childCount; ++i)
        {
            var child = channelTable.transform.GetChild(i);
            channelChilds.Add(child.gameObject);
        }

        serverCells.Clear();

        List<ServerManager.Server> servers = new List<ServerManager.Server>(ServerManager.Get().ServerMap.Values);
        GameObject channelObj = null;
        
        for (int i = 0; i < servers.Count; ++i)
        {
            channelObj = null;

            // Existing children are reused in order. With 5 children and 3 servers, the first 3
            // are rebound and the last 2 are hidden below. With 2 children and 4 servers, 2 are
            // reused and AddChannel creates 2 new ones.
            if (channelChilds.Count > 0)
            {
                channelObj = channelChilds[0];
                channelChilds.RemoveAt(0);
            }

            AddChannel(channelObj, servers[i]);
        }

        //쓰이지 않은 오브젝트는 비활성화.
        for (int i = 0; i < channelChilds.Count; ++i)
        {
            NGUITools.SetActive(channelChilds[i], false);
        }
        
        // Asks the table to lay out its children again, since cells may have been added, rebound
        // or hidden.
        channelTable.repositionNow = true;
    }
    #endregion

    #region 채널 버튼 동작
    
    public void OnClickChannel(ServerManager.Server server)
    {
        _selectedServer = server;
        _selectedServerId = server.id;

        ChannelCell cc;

        for (int i = 0; i < serverCells.Count; ++i)
        {
            cc = serverCells[i];

            //선택된 서버로 바꿔준다.
            cc.SetSelected(cc.server.id.Equals(_selectedServer.id), true);
        }
    }
    #endregion

    /// <summary>
    /// 채널 정보 생성 및 각 채널버튼 초기화
    /// </summary>
    /// <param name="server"></param>
    void AddChannel(GameObject obj, ServerManager.Server server)
    {
        ChannelCell channelCell;
        
        // A null object means no cached child was left, so a new cell is instantiated from the
        // prefab under the table.
        if (obj == null)
        {
            obj = NGUITools.AddChild(channelTable.gameObject, channelPrefab);
        }

        // A reused child may have been hidden by an earlier refresh.
        if (obj.activeSelf == false)
        {
            NGUITools.SetActive(obj, true);
        }

        channelCell = obj.GetComponent<ChannelCell>();
        channelCell.Init(this, channelScrollview, server);
        channelCell.SetSelected(server.id.Equals(_selectedServerId), false);

        serverCells.Add(channelCell);

        var servers = ServerManager.Get().ServerMap;

        // Adds the server to ServerMap only when its id is missing; an existing entry is left
        // unchanged.
        if (servers.ContainsKey(server.id) == false)
        {
            servers[server.id] = server;
        }

        // A server of type Default_Demo is stored on GameManager as curPLAZAServer; if several
        // match, the last one processed wins.
        if (server.type == (int)ServerType.Default_Demo)
        {
            GameManager.Get().curPLAZAServer = server;
        }
    }

    #region 버튼리스너 2

    /// <summary>
    /// 채널 접속 버튼 클릭
    /// </summary>
    public void OnClickLogin()
    {
        // show() sets _selectedServerId to the current server and only OnClickChannel changes it, so
        // connecting with no channel picked, or with the current one, does nothing.
        if (_selectedServerId == GameManager.Get().channel.serverID)
        {
            return;
        }

        // The click is ignored while the lobby scene reports that it is loading.
        if (_scene.isLoading())
        {
            return;
        }

        // Connecting is allowed only once the channel move cool time has dropped below zero;
        // otherwise a one-button alert is shown and nothing changes.
        if (ChangeChannelManager.channelMoveCoolTime < 0f)
        {
            GameManager.Get().ShowLoadingAlert(LocalizerUtility.Localized("connect_channel"));
            // Reaching this line requires the id check above to pass, and that happens only after
            // OnClickChannel has set _selectedServer since show.
            LoginManager.Get().CloseAndConnect(_selectedServer, true);
        }
        else
        {
            Singleton<PopupManager>.Get().ShowOneBtnAlert(LocalizerUtility.Localized("cannot_connect_server"), null);
        }
    }
    #endregion

    public override bool OnBack()
    {
        // Returns false when the panel is not open, so the press is reported as not handled here;
        // otherwise it acts like cancel and consumes the press.
        if (!isOpen)
            return false;

        OnClickCancel();

        return true;
    }
}
