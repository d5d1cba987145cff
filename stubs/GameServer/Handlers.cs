// Stand-in for the game server: the answer to each request, computed from the request and the state.
using System;
using System.Collections.Generic;
using System.Linq;
using lesiam;

public partial class Handlers
{
    private const Packet.Type NAME_CHECK = (Packet.Type)242, NAME_CHECK_RESULT = (Packet.Type)126, SCENE_CHANGE = (Packet.Type)285;

    // The options this server runs with, as LoginResult.keyValues (read by GameManager.handleLogined).
    private static readonly string[] Options =
    {
        "DECORATE_SHOP_ENABLED=true", "FASHION_SHOW_ENABLED=true", "RIDE_ENABLED=true", "PET_ENABLED=true", "PLAZA_ENABLED=true",
        "ACTION_ENABLED=true", "COUPLE_ENABLED=true", "CLAN_ROOM_ENABLED=true", "PERSONAL_LADDER_ENABLED=true",
        "CLAN_LADDER_ENABLED=true", "DEFENSE2_ENABLED=true", "HEROES_ENABLED=true", "SINGLE_STORY_ENABLED=true",
        "EVENT_RANKING_ENABLED=true", "VALENTINE_EVENT_ENABLED=true", "CAN_GIFT_CASH=true", "FAQ_LINK_ENABLED=false",
        "AUTOMOVE_ENABLED=false", "USE_DEFENSE2_SKIP=true", "USE_NEWDF2EP3STAGE1=true", "USE_DF2DIEEFFECT=true",
        "NEWMOVEPACKET_ENABLED=false", "NEWMOVEPACKET2_ENABLED=false", "SELF_ATTACKED_ENABLED=true",
        "TIME_STAMP_CHECKING=false", "REDIS_RANKING_GET_ENABLED=false", "USE_UNIT_POOLING=false",
        "FLIP_SPRITE_DIRECTION=false", "CURRENT_EVENT=1", "CURRENT_ATTENDANCE=0", "GAS_EVENT=-1"
    };
    // The modes this server offers (Constants.GameMode, tutorials left out), in their list order.
    private static readonly int[] Modes = { 3, 6, 10, 11, 12, 13, 18, 19, 20, 21, 22, 23, 25, 26, 27, 30, 33, 34, 36, 37, 38, 39, 41 };

    private readonly State _state;
    private readonly DateTime _started = DateTime.Now;
    // The links open now, and each area's requests (by packet type) and operator lines (by their first word),
    // added by the Add*Routes of the area's own file.
    private readonly List<Connection> _connections = new List<Connection>();
    // True while a request is answered: what is sent meanwhile goes out once it is answered (Connection.Flush).
    public bool answering;
    private readonly Dictionary<Packet.Type, Action<Connection, Packet>> _routes = new Dictionary<Packet.Type, Action<Connection, Packet>>();
    private readonly Dictionary<string, Action<string[]>> _commands = new Dictionary<string, Action<string[]>>();

    public Handlers(State state)
    {
        _state = state;
        AddAccountRoutes();
        AddShopRoutes();
        AddSocialRoutes();
        AddOptionRoutes();
        AddRoomRoutes();
        AddModeRoutes();
    }

    partial void AddAccountRoutes();
    partial void AddShopRoutes();
    partial void AddSocialRoutes();
    partial void AddOptionRoutes();
    partial void AddRoomRoutes();
    partial void AddModeRoutes();
    // A player whose last link closed.
    partial void LoggedOut(Account account);

    // What waits for a player in a scene (SceneChange.scene): the alerts kept for the lobby, the room in the game scene.
    private void SceneChanged(Connection c, int scene)
    {
        SendWaitingAlerts(c, scene);
        EnterGameScene(c, scene);
    }

    public State state
    {
        get { return _state; }
    }

    // A line typed on the server's console: the operator's command word, then its arguments.
    public void Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        Action<string[]> command;
        lock (_state)
        {
            if (_commands.TryGetValue(words[0], out command))
                command(words);
            else
                Console.WriteLine("unknown command: " + line);
        }
    }

    // The link a player is logged in on now, or null.
    public Connection ConnectionOf(Account account)
    {
        return _connections.FindLast(c => c.account == account);
    }

    public void Opened(Connection c)
    {
        lock (_state)
            _connections.Add(c);
    }

    public void Handle(Connection c, Packet p)
    {
        lock (_state)
        {
            answering = true;
            try
            {
                HandleRequest(c, p);
            }
            finally
            {
                answering = false;
                c.Flush();
                foreach (Connection other in _connections)
                    other.Flush();
            }
        }
    }

    private void HandleRequest(Connection c, Packet p)
    {
        switch (p.type)
        {
        case Packet.Type.PING:
            // The client closes the link after 30 s without a PING from the server.
            c.Log("<- 146 Ping");
            c.Send(Packet.Type.PING, new Ping { time = (float)(DateTime.Now - _started).TotalSeconds }, string.Empty, false);
            break;
        case Packet.Type.CREATE_SIGNUP_REQ:
            OnCreateAccount(c, p.GetExtensible<CreateAccount>());
            break;
        case NAME_CHECK:
            OnNameCheck(c, p.GetExtensible<NameCheck>());
            break;
        case Packet.Type.QUERY_PLAYER_REQ:
            OnQueryPlayer(c, p.GetExtensible<QueryPlayer>());
            break;
        case Packet.Type.Login:
            OnLogin(c, p.GetExtensible<Login>());
            break;
        case Packet.Type.LoginGame:
            // Answered like Login, for the player it names (the client never sets the game token it carries).
            LoginGame loginGame = p.GetExtensible<LoginGame>();
            c.Log("<- 131 LoginGame playerID=" + loginGame.playerID + " roomID=" + loginGame.roomID);
            Account player = _state.FindByPlayerID(loginGame.playerID);
            if (player == null)
                SendLoginFailed(c, -7, "Unknown player.");
            else
                SendLogined(c, player);
            break;
        case Packet.Type.GET_FRIENDS:
            c.Log("<- 188 GetFriends");
            if (c.account != null)
                SendFriends(c);
            break;
        case Packet.Type.GET_ROOMS:
            c.Log("<- 158 GetRooms");
            var rooms = new GetRoomsResult();
            rooms.rooms.AddRange(_state.rooms);
            c.Send(Packet.Type.GET_ROOMS_RESULT, rooms, "rooms=" + rooms.rooms.Count, false);
            break;
        case Packet.Type.REQUEST_POSTBOX:
            c.Log("<- 255 RequestPostbox");
            if (c.account != null)
            {
                var postbox = new RequestPostboxResult();
                postbox.posts.AddRange(c.account.posts);
                c.Send(Packet.Type.REQUEST_POSTBOX_RESULT, postbox, "posts=" + postbox.posts.Count, false);
            }
            break;
        case SCENE_CHANGE:
            if (c.account != null)
                c.account.scene = p.GetExtensible<SceneChange>().scene;
            c.Log("<- 285 SceneChange scene=" + p.GetExtensible<SceneChange>().scene);
            SceneChanged(c, p.GetExtensible<SceneChange>().scene);
            break;
        default:
            Action<Connection, Packet> route;
            if (_routes.TryGetValue(p.type, out route))
                route(c, p);
            else
                c.Log("<- " + (int)p.type + " " + p.type + " (no answer)");
            break;
        }
    }

    public void Closed(Connection c)
    {
        lock (_state)
        {
            _connections.Remove(c);
            if (c.account != null && ConnectionOf(c.account) == null)
            {
                c.account.player.@public.nowAccess = false;
                LoggedOut(c.account);
            }
        }
    }

    private void OnCreateAccount(Connection c, CreateAccount request)
    {
        // An SNS sign-up names no ID: it is the account its name was checked for.
        string id = string.IsNullOrEmpty(request.userID) ? _state.signUpNames.FirstOrDefault(pair => pair.Value == request.name).Key : c.Decrypt(request.userID);
        string checkedName;
        string name = !string.IsNullOrEmpty(request.name) ? request.name : id != null && _state.signUpNames.TryGetValue(id, out checkedName) ? checkedName : id;
        c.Log("<- 121 CreateAccount userID=" + id + " name=" + name + " accountType=" + request.accountType);
        if (string.IsNullOrEmpty(id) || _state.accounts.ContainsKey(id))
            SendLoginFailed(c, -1, "This ID can't be used.");
        else if (_state.FindByName(name) != null)
            SendLoginFailed(c, -2, "This name is already taken.");
        else
        {
            _state.signUpNames.Remove(id);
            SendLogined(c, _state.Create(id, c.Decrypt(request.password), request.accountType, name));
        }
    }

    private void OnNameCheck(Connection c, NameCheck request)
    {
        c.Log("<- 242 NameCheck name=" + request.name + " type=" + request.type);
        bool free = !string.IsNullOrEmpty(request.name) && _state.FindByName(request.name) == null;
        if (free && request.type == 0)
        {
            c.checkedName = request.name;
            PairSignUp(c);
        }
        var result = new NameCheckResult { result = free ? 0 : -1, message = request.name + (free ? " is free." : " is already taken.") };
        if (request.type == 1 && c.account != null)
            // The shop's check (a rename): there the number is read as a BuyItemResult too, which carries the player.
            c.Send(NAME_CHECK_RESULT, new BuyItemResult { status = result.result, message = result.message, player = c.account.player }, "result=" + result.result, false);
        else
            c.Send(NAME_CHECK_RESULT, result, "result=" + result.result, false);
    }

    private void OnQueryPlayer(Connection c, QueryPlayer request)
    {
        Account account;
        if (request.type == (int)QueryPlayer.Type.ACCOUNT)
        {
            string id = c.Decrypt(request.value);
            if (!_state.accounts.TryGetValue(id ?? string.Empty, out account))
            {
                c.queriedAccount = id;
                PairSignUp(c);
            }
            c.Log("<- 127 QueryPlayer account=" + id);
        }
        else
        {
            account = _state.FindByName(request.value);
            c.Log("<- 127 QueryPlayer name=" + request.value);
        }
        var result = new QueryPlayerResult();
        if (account == null)
        {
            result.status = -1;
            result.message = "No such player.";
        }
        else
            result.player = PublicPlayer(account, false);
        c.Send(Packet.Type.QUERY_PLAYER_RES, result, "status=" + result.status, true);
    }

    // A link that checked a name and queried an unknown account keeps the name for that account's sign-up.
    private void PairSignUp(Connection c)
    {
        if (!string.IsNullOrEmpty(c.checkedName) && !string.IsNullOrEmpty(c.queriedAccount))
            _state.signUpNames[c.queriedAccount] = c.checkedName;
    }

    private void OnLogin(Connection c, Login request)
    {
        string id = c.Decrypt(request.userID);
        c.Log("<- 100 Login userID=" + id + " accountType=" + request.accountType + " changeChannel=" + request.changeChannel);
        Account account;
        if (id != null && _state.accounts.TryGetValue(id, out account) && account.password == c.Decrypt(request.password))
            SendLogined(c, account);
        else
            SendLoginFailed(c, -7, "Wrong ID or password.");
    }

    private void SendLogined(Connection c, Account account)
    {
        c.account = account;
        DateTime today = DateTime.Today;
        if (account.lastLoginDay != today)
        {
            account.dayContinued = account.lastLoginDay == today.AddDays(-1) ? account.dayContinued + 1 : 1;
            account.lastLoginDay = today;
        }
        TPlayerPublic pub = account.player.@public;
        pub.lastConnectedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        pub.nowAccess = true;
        account.player.@private.rank = LevelRanking().IndexOf(account.player) + 1;
        var result = new LoginResult
        {
            player = account.player,
            // As ServerList.xml names the channel.
            channel = new TChannel { serverID = c.channel, type = DataFiles.ChannelType(c.channel), name = "Channel " + c.channel },
            dayContinued = account.dayContinued,
            addFriendOption = account.addFriendOption,
            inviteRoomOption = account.inviteRoomOption,
            openLadderState = 1
        };
        TClan clan;
        if (_state.clans.TryGetValue(pub.clanID, out clan))
            result.clan = clan;
        foreach (string option in Options)
        {
            string[] pair = option.Split('=');
            result.keyValues.Add(new TKeyValue { key = pair[0], value = pair[1] });
        }
        for (int i = 0; i < Modes.Length; i++)
            result.modes.Add(new TMode { modeId = Modes[i], sort = i });
        result.availableStoryModes.AddRange(StoryModes);
        AddAccountLogin(c, account, result);
        c.Send(Packet.Type.LoginResult, result, "status=0 playerID=" + account.player.id + " name=" + pub.name + " dayContinued=" + account.dayContinued + " channel=" + c.channel, true);
    }

    private static void SendLoginFailed(Connection c, int status, string message)
    {
        c.Send(Packet.Type.LoginResult, new LoginResult { status = status, message = message }, "status=" + status, true);
    }

    private void SendFriends(Connection c)
    {
        var result = new GetFriendsResult { myComment = c.account.friendComment, showRecommendFriend = c.account.recommendedBy == null };
        long me = c.account.player.id;
        foreach (Account other in _state.accounts.Values)
        {
            bool mine = c.account.friends.Contains(other.player.id), theirs = other.friends.Contains(me);
            if (mine)
                result.players.Add(PublicPlayer(other, theirs));
            else if (theirs)
                result.incomingPlayers.Add(PublicPlayer(other, false));
        }
        c.Send(Packet.Type.GET_FRIENDS_RESULT, result, "friends=" + result.players.Count + " incoming=" + result.incomingPlayers.Count, false);
    }

    private static TPlayer PublicPlayer(Account account, bool biFriend)
    {
        return new TPlayer { id = account.player.id, @public = account.player.@public, friend = new TPlayerFriend { biFriend = biFriend, coupleName = account.player.@public.coupleName },
            detailInfo = new TPlayerDetailInfo { comment = account.friendComment, ladderRank = -1, rank = -1 } };
    }
}
