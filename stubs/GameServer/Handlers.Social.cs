// Stand-in for the game server: clans, friends, couples and best friends, chat and reports, answered from the state.
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using lesiam;

public partial class Handlers
{
    private const Packet.Type ALERT = (Packet.Type)160, ACCEPT_CLAN_INVITE = (Packet.Type)163, CHAT_REPORT_RESULT = (Packet.Type)290;
    // TPost.type of a couple request, of the notice that it was accepted (PostBoxCell, Panel_Confession) and of a
    // best-friend pick.
    private const int PostCoupleRequest = 3, PostCoupleAccepted = (int)Packet.Type.PKT_GS_SE_COUPLE_ACCEPT, PostBestFriend = 7;
    // Say.type (ChattingManager.Type) and the colour of each, as 0xRRGGBB (ChattingManager.GetChatColor).
    private const int ChatRoom = 0, ChatTeam = 1, ChatClan = 2, ChatMegaphone = 3, ChatSystem = 4;
    private static readonly uint[] ChatColors = { 0xFFFFFF, 0x99D9EA, 0xF474D1, 0xF58400, 0xFFFE00 };
    // SceneChange.scene of the lobby (Scene_Base.SendSceneChangePacket).
    private const int LobbyScene = 8;

    partial void AddSocialRoutes()
    {
        _itemUses[1003] = (account, request) => IncreaseClanMembers(account);
        _routes[Packet.Type.GET_CLAN] = (c, p) =>
        {
            c.Log("<- 196 GetClan");
            TClan clan = _state.ClanOf(c.account);
            if (clan != null)
            {
                // The master first, then the sub-masters, then the members, each in the order they joined.
                List<TPlayer> ranked = clan.players.OrderBy(m => m.id == clan.ownerID ? 0 : m.clan.permission == 1 ? 1 : 2).ToList();
                clan.players.Clear();
                clan.players.AddRange(ranked);
            }
            c.Send(Packet.Type.GET_CLAN_RESULT, new GetClanResult { clan = clan }, clan == null ? "no clan" : "clan=" + clan.name + " members=" + clan.players.Count, false);
        };
        _routes[Packet.Type.CREATE_CLAN] = (c, p) =>
        {
            string name = (p.GetExtensible<CreateClan>().name ?? string.Empty).Trim();
            c.Log("<- 165 CreateClan name=" + name);
            TPlayerPrivate wallet = c.account.player.@private;
            string refusal = name.Length == 0 ? "Enter the clan's name." : _state.ClanOf(c.account) != null ? "You are in a clan already."
                : _state.FindClanByName(name) != null ? "The name " + name + " is taken." : wallet.gameMoney < State.ClanPrice ? "A clan costs " + State.ClanPrice + " minerals." : null;
            if (refusal == null)
            {
                wallet.gameMoney -= State.ClanPrice;
                _state.CreateClan(name, c.account);
                SendPlayer(c);
            }
            Answer(c, Packet.Type.CREATE_CLAN_RESULT, new CreateClanResult(), refusal, "The clan " + name + " is yours.");
        };
        _routes[Packet.Type.INVITE_CLAN] = (c, p) =>
        {
            string name = p.GetExtensible<InviteClan>().userName;
            c.Log("<- 169 InviteClan userName=" + name);
            TClan clan = _state.ClanOf(c.account);
            Account invited = _state.FindByName(name);
            string refusal = !IsClanAdmin(clan, c.account) ? "Only the master and sub-masters invite." : invited == null ? "No such player."
                : _state.ClanOf(invited) != null ? name + " is in a clan already." : clan.players.Count >= clan.maxPlayers ? "The clan is full." : null;
            if (refusal == null)
                SendClanInvite(invited, clan);
            Answer(c, Packet.Type.INVITE_CLAN_RESULT, new InviteClanResult(), refusal, name + " is invited.");
        };
        _routes[ACCEPT_CLAN_INVITE] = (c, p) =>
        {
            long id = p.GetExtensible<AcceptClanInvite>().clanID;
            c.Log("<- 163 AcceptClanInvite clanID=" + id);
            TClan clan;
            _state.clans.TryGetValue(id, out clan);
            string refusal = clan == null || !c.account.clanInvites.Contains(id) ? "The invitation is no longer open." : _state.ClanOf(c.account) != null ? "You are in a clan already."
                : clan.players.Count >= clan.maxPlayers ? "The clan is full." : null;
            if (refusal == null)
                _state.JoinClan(clan, c.account, 0);
            Answer(c, Packet.Type.ACCEPT_CLAN_INVITE_RESULT, new AcceptClanInviteResult(), refusal, "Welcome to " + (clan != null ? clan.name : null) + ".");
        };
        _routes[Packet.Type.UNREGISTER_CLAN] = (c, p) =>
        {
            c.Log("<- 171 UnregisterClan");
            TClan clan = _state.ClanOf(c.account);
            string refusal = clan == null ? "You are in no clan." : clan.ownerID == c.account.player.id ? "The master hands the clan over or disbands it." : null;
            if (refusal == null)
                _state.LeaveClan(clan, c.account);
            Answer(c, Packet.Type.UNREGISTER_CLAN_RESULT, new UnregisterClanResult(), refusal, "You left the clan.");
        };
        _routes[Packet.Type.DEPOSIT_CLAN_GAME_MONEY] = (c, p) =>
        {
            int amount = p.GetExtensible<DepositClanGameMoney>().amount;
            c.Log("<- 194 DepositClanGameMoney amount=" + amount);
            TClan clan = _state.ClanOf(c.account);
            string refusal = clan == null ? "You are in no clan." : amount <= 0 ? "Enter the minerals to give." : amount > c.account.player.@private.gameMoney ? "You have not that many minerals." : null;
            if (refusal == null)
            {
                c.account.player.@private.gameMoney -= amount;
                Member(clan, c.account).clan.depositGameMoney += amount;
                clan.gameMoney += amount;
                while (clan.level < State.ClanMaxLevel && clan.gameMoney >= clan.nextGameMoney)
                    clan.nextGameMoney = State.NextClanMoney(++clan.level);
                SendPlayer(c);
            }
            Answer(c, Packet.Type.DEPOSIT_CLAN_GAME_MONEY_RESULT, new DepositClanGameMoneyResult(), refusal, amount + " minerals given to the clan.");
        };
        _routes[Packet.Type.CHANGE_CLAN_MARK] = (c, p) =>
        {
            ChangeClanMark mark = p.GetExtensible<ChangeClanMark>();
            c.Log("<- 183 ChangeClanMark mark=" + mark.mark0ID + " background=" + mark.mark1ID);
            TClan clan = _state.ClanOf(c.account);
            // The mark and the background picked are paid for in minerals, as the client showed before it asked.
            int price = DataFiles.ClanMarkPrice(mark.mark0ID) + DataFiles.ClanMarkPrice(mark.mark1ID);
            string refusal = !IsClanMaster(clan, c.account) ? "Only the master changes the mark."
                : c.account.player.@private.gameMoney < price ? "The mark costs " + price + " minerals." : null;
            if (refusal == null)
            {
                c.account.player.@private.gameMoney -= price;
                SendPlayer(c);
                clan.mark0ID = mark.mark0ID;
                clan.mark0Color = mark.mark0Color;
                clan.mark1ID = mark.mark1ID;
                clan.mark1Color = mark.mark1Color;
            }
            Answer(c, Packet.Type.CHANGE_CLAN_MARK_RESULT, new ChangeClanMarkResult(), refusal, "The clan's mark is changed.");
        };
        _routes[Packet.Type.CHANGE_CLAN_NAME] = (c, p) =>
        {
            string name = (p.GetExtensible<ChangeClanName>().name ?? string.Empty).Trim();
            c.Log("<- 190 ChangeClanName name=" + name);
            TClan clan = _state.ClanOf(c.account);
            string refusal = !IsClanMaster(clan, c.account) ? "Only the master renames the clan." : name.Length == 0 ? "Enter the clan's name."
                : _state.FindClanByName(name) != null ? "The name " + name + " is taken." : null;
            if (refusal == null)
            {
                clan.name = name;
                foreach (TPlayer member in clan.players)
                    member.@public.clanName = name;
            }
            Answer(c, Packet.Type.CHANGE_CLAN_NAME_RESULT, new ChangeClanNameResult { clan = refusal == null ? clan : null }, refusal, "The clan is now " + name + ".");
        };
        _routes[Packet.Type.SET_CLAN_COMMENT] = (c, p) =>
        {
            string comment = p.GetExtensible<SetClanComment>().comment;
            c.Log("<- 181 SetClanComment comment=" + comment);
            TClan clan = _state.ClanOf(c.account);
            string refusal = !IsClanAdmin(clan, c.account) ? "Only the master and sub-masters write the notice." : null;
            if (refusal == null)
                clan.comment = comment ?? string.Empty;
            Answer(c, Packet.Type.SET_CLAN_COMMENT_RESULT, new SetClanCommentResult(), refusal, "The notice is saved.");
        };
        _routes[Packet.Type.BAN_CLAN_MEMBER] = (c, p) =>
        {
            long id = p.GetExtensible<BanClanMember>().playerID;
            c.Log("<- 173 BanClanMember playerID=" + id);
            TClan clan = _state.ClanOf(c.account);
            TPlayer member = clan != null ? clan.players.Find(m => m.id == id) : null;
            string refusal = !IsClanAdmin(clan, c.account) ? "Only the master and sub-masters ban." : member == null ? "No such member."
                : id == clan.ownerID || !IsClanMaster(clan, c.account) && member.clan.permission == 1 ? "You can't ban " + member.@public.name + "." : null;
            if (refusal == null)
                _state.LeaveClan(clan, _state.FindByPlayerID(id));
            Answer(c, Packet.Type.BAN_CLAN_MEMBER_RESULT, new BanClanMemberResult(), refusal, member != null ? member.@public.name + " is banned." : null);
        };
        _routes[Packet.Type.SETCLAN_AS] = (c, p) =>
        {
            SetClanMemberAs request = p.GetExtensible<SetClanMemberAs>();
            c.Log("<- 176 SetClanMemberAs userName=" + request.userName + " userID=" + request.userID + " permission=" + request.permission);
            TClan clan = _state.ClanOf(c.account);
            Account named = request.userName != null ? _state.FindByName(request.userName) : _state.accounts.GetValueOrDefault(request.userID ?? string.Empty);
            TPlayer member = clan != null && named != null ? Member(clan, named) : null;
            string refusal = !IsClanMaster(clan, c.account) ? "Only the master names sub-masters." : member == null || member.id == clan.ownerID ? "No such member." : null;
            if (refusal == null)
                member.clan.permission = request.permission;
            Answer(c, Packet.Type.SETCLAN_AS_RESULT, new SetClanMemberAsResult(), refusal, member != null ? member.@public.name + (request.permission == 1 ? " is a sub-master." : " is a member.") : null);
        };
        _routes[Packet.Type.clanMasterApproval] = (c, p) =>
        {
            string name = p.GetExtensible<ChangeClanMaster>().userName;
            c.Log("<- 192 ChangeClanMaster userName=" + name);
            TClan clan = _state.ClanOf(c.account);
            Account named = _state.FindByName(name);
            TPlayer member = clan != null && named != null ? Member(clan, named) : null;
            string refusal = !IsClanMaster(clan, c.account) ? "Only the master hands the clan over." : member == null || member.clan.permission != 1 ? "Only a sub-master becomes the master." : null;
            if (refusal == null)
            {
                clan.ownerID = member.id;
                member.clan.permission = 0;
                Member(clan, c.account).clan.permission = 1;
            }
            Answer(c, Packet.Type.CHANGE_CLAN_MASTER_RESULT, new ChangeClanMasterResult(), refusal, name + " is the clan's master.");
        };
        _routes[Packet.Type.DESTROY_CLAN] = (c, p) =>
        {
            c.Log("<- 167 DestroyClan");
            TClan clan = _state.ClanOf(c.account);
            string refusal = !IsClanMaster(clan, c.account) ? "Only the master disbands the clan." : null;
            if (refusal == null)
                _state.DestroyClan(clan);
            Answer(c, Packet.Type.DESTROY_CLAN_RESULT, new DestroyClanResult(), refusal, "The clan is disbanded.");
        };
        _routes[Packet.Type.ADD_FRIEND] = (c, p) =>
        {
            AddFriend request = p.GetExtensible<AddFriend>();
            c.Log("<- 200 AddFriend playerID=" + request.playerID + " name=" + request.name + " userID=" + request.userID);
            Account other = request.playerID != 0 ? _state.FindByPlayerID(request.playerID) : request.name != null ? _state.FindByName(request.name.Trim())
                : _state.accounts.GetValueOrDefault((request.userID ?? string.Empty).Trim());
            string name = other != null ? other.player.@public.name : null;
            string refusal = other == null ? "No such player." : other == c.account ? "You can't add yourself." : c.account.friends.Contains(other.player.id) ? name + " is on your list already." : null;
            bool mutual = other != null && other.friends.Contains(c.account.player.id);
            if (refusal == null)
            {
                c.account.friends.Add(other.player.id);
                SendFriendsTo(other);
            }
            Answer(c, Packet.Type.ADD_FRIEND_RESULT, new AddFriendResult(), refusal, mutual ? "You and " + name + " are friends." : "A friend request went to " + name + ".");
        };
        _routes[Packet.Type.REMOVE_FRIEND] = (c, p) =>
        {
            long id = p.GetExtensible<RemoveFriend>().playerID;
            c.Log("<- 211 RemoveFriend playerID=" + id);
            Account other = _state.FindByPlayerID(id);
            string refusal = other == null || !c.account.friends.Contains(id) && !other.friends.Contains(c.account.player.id) ? "No such friend." : null;
            if (refusal == null)
            {
                c.account.friends.Remove(id);
                other.friends.Remove(c.account.player.id);
                SendFriendsTo(other);
            }
            Answer(c, Packet.Type.REMOVE_FRIEND_RESULT, new RemoveFriendResult(), refusal, other != null ? other.player.@public.name + " is off your list." : null);
        };
        _routes[Packet.Type.SET_FRIEND_COMMENT] = (c, p) =>
        {
            c.account.friendComment = p.GetExtensible<SetFriendComment>().text;
            c.Log("<- 213 SetFriendComment text=" + c.account.friendComment);
            Answer(c, Packet.Type.SET_FRIEND_COMMENT_RESULT, new SetFriendCommentResult(), null, "Your word to friends is saved.");
        };
        _routes[Packet.Type.SET_RECOMMEND_FRIEND] = (c, p) =>
        {
            string id = (p.GetExtensible<SetRecommendFriend>().userID ?? string.Empty).Trim();
            c.Log("<- 215 SetRecommendFriend userID=" + id);
            string refusal = c.account.recommendedBy != null ? "You named who brought you already." : !_state.accounts.ContainsKey(id) ? "No such player." : id == c.account.userID ? "You can't name yourself." : null;
            if (refusal == null)
                c.account.recommendedBy = id;
            Answer(c, Packet.Type.SET_RECOMMEND_FRIEND_RESULT, new SetRecommendFriendResult(), refusal, "Thanks: " + id + " brought you.");
        };
        _routes[Packet.Type.CONFESSION] = (c, p) =>
        {
            long id = p.GetExtensible<SendConfession>().playerID;
            c.Log("<- 217 SendConfession playerID=" + id);
            Account other = _state.FindByPlayerID(id);
            string refusal = !AreFriends(c.account, other) ? "Only a friend who added you too." : c.account.player.@public.coupleName != string.Empty || other.player.@public.coupleName != string.Empty ? "One of you is a couple already." : null;
            if (refusal == null && !c.account.confessions.Contains(id))
            {
                c.account.confessions.Add(id);
                SendPost(other, PostCoupleRequest, c.account, c.account.player.@public.name + " asks you to be a couple.");
            }
            Answer(c, Packet.Type.SEND_CONFESSION_RESULT, new SendConfessionResult(), refusal, "Your letter went to " + (other != null ? other.player.@public.name : null) + ".");
        };
        // Panel_Confession's answer (PKT_CL_AW_COUPLE_REQACCEPT, or ANSWER_CONFESSION when the post box declines by itself).
        _routes[Packet.Type.ANSWER_CONFESSION] = (c, p) =>
        {
            AnswerConfession answer = p.GetExtensible<AnswerConfession>();
            c.Log("<- 246 AnswerConfession playerID=" + answer.playerID + " accept=" + answer.accept);
            Account other = _state.FindByPlayerID(answer.playerID);
            if (other == null || !other.confessions.Remove(c.account.player.id) || !answer.accept || c.account.player.@public.coupleName != string.Empty || other.player.@public.coupleName != string.Empty)
                return;
            foreach (Account[] pair in new[] { new[] { c.account, other }, new[] { other, c.account } })
            {
                pair[0].player.@public.coupleName = pair[1].player.@public.name;
                pair[0].player.@public.coupleAvatarID = pair[1].player.@private.humanAvatarID;
                pair[0].player.@public.coupleDay = 1;
                if (ConnectionOf(pair[0]) != null)
                    SendPlayer(ConnectionOf(pair[0]));
            }
            SendPost(other, PostCoupleAccepted, c.account, c.account.player.@public.name + " said yes.");
        };
        _routes[Packet.Type.SELECT_BEST_FRIEND] = (c, p) =>
        {
            long id = p.GetExtensible<SendSelectBestFriend>().playerID;
            c.Log("<- 244 SendSelectBestFriend playerID=" + id);
            Account other = _state.FindByPlayerID(id);
            string refusal = !AreFriends(c.account, other) ? "Only a friend who added you too." : !string.IsNullOrEmpty(c.account.player.@private.bestFriendName) || !string.IsNullOrEmpty(other.player.@private.bestFriendName) ? "One of you has a best friend already." : null;
            if (refusal == null && !c.account.bestFriendRequests.Contains(id))
            {
                c.account.bestFriendRequests.Add(id);
                SendPost(other, PostBestFriend, c.account, c.account.player.@public.name + " picks you as best friend.");
            }
            Answer(c, Packet.Type.SEND_SELECT_BEST_FRIEND_RESULT, new SendSelectBestFriendResult(), refusal, "Your pick went to " + (other != null ? other.player.@public.name : null) + ".");
        };
        _routes[Packet.Type.ANSWER_BESTFRIEND] = (c, p) =>
        {
            AnswerBestFriend answer = p.GetExtensible<AnswerBestFriend>();
            c.Log("<- 247 AnswerBestFriend playerID=" + answer.playerID + " accept=" + answer.accept);
            Account other = _state.FindByPlayerID(answer.playerID);
            if (other == null || !other.bestFriendRequests.Remove(c.account.player.id) || !answer.accept || !string.IsNullOrEmpty(c.account.player.@private.bestFriendName) || !string.IsNullOrEmpty(other.player.@private.bestFriendName))
                return;
            foreach (Account[] pair in new[] { new[] { c.account, other }, new[] { other, c.account } })
            {
                pair[0].player.@private.bestFriendName = pair[1].player.@public.name;
                if (ConnectionOf(pair[0]) != null)
                    SendPlayer(ConnectionOf(pair[0]));
            }
        };
        _routes[Packet.Type.Say] = (c, p) =>
        {
            Say say = p.GetExtensible<Say>();
            c.Log("<- 111 Say type=" + say.type + " text=" + say.text);
            TPlayer me = c.account.player;
            TRoom room = _state.rooms.Find(r => r.players.Exists(q => q.id == me.id));
            TClan clan = _state.ClanOf(c.account);
            string refusal = say.type == ChatClan && clan == null ? "You are in no clan." : say.type == ChatMegaphone && me.@private.cashMoney < State.MegaphonePrice ? "The megaphone costs " + State.MegaphonePrice + " gas."
                : say.type != ChatRoom && say.type != ChatTeam && say.type != ChatClan && say.type != ChatMegaphone ? "No such chat." : null;
            if (refusal != null)
            {
                c.Send(Packet.Type.Say, new Say { type = ChatSystem, unitID = -1, text = refusal, color = 0xFFFE00 }, refusal, false);
                return;
            }
            if (say.type == ChatMegaphone)
            {
                me.@private.cashMoney -= State.MegaphonePrice;
                SendPlayer(c);
            }
            var line = new Say { type = say.type, playerID = me.id, unitName = me.@public.name, text = say.text, color = ChatColors[say.type] };
            _state.chats.Add(line);
            // A room's line goes to its players (a team's to the team's), the lobby's to those in no room, a clan's to its
            // members, the megaphone's to everyone.
            var sent = new List<Account>();
            foreach (Connection to in _connections.ToArray())
            {
                if (to.account == null || sent.Contains(to.account) || ConnectionOf(to.account) != to)
                    continue;
                TPlayer them = to.account.player;
                TRoom theirRoom = _state.rooms.Find(r => r.players.Exists(q => q.id == them.id));
                bool forThem = say.type switch
                {
                    ChatMegaphone => true,
                    ChatClan => clan.players.Exists(m => m.id == them.id),
                    ChatRoom => theirRoom == room,
                    _ => theirRoom == room && room != null && Team(room, them.id) == Team(room, me.id)
                };
                if (!forThem)
                    continue;
                sent.Add(to.account);
                to.Send(Packet.Type.Say, line, me.@public.name + ": " + line.text, false);
            }
        };
        _routes[Packet.Type.CL_CHAT_REPORT] = (c, p) =>
        {
            ChatReport report = p.GetExtensible<ChatReport>();
            c.Log("<- 289 ChatReport reportUserID=" + report.reportUserID + " type=" + report.type + " chats=" + report.chats.Count + " message=" + report.message);
            Account reported = _state.FindByPlayerID(report.reportUserID);
            string refusal = reported == null ? "No such player." : reported == c.account ? "You can't report yourself." : null;
            if (refusal == null)
                _state.chatReports.Add(report);
            Answer(c, CHAT_REPORT_RESULT, new ChatReportResult(), refusal, "Your report on " + (reported != null ? reported.player.@public.name : null) + " is received.");
        };
        // The client records a room it reported and waits for no answer.
        _routes[Packet.Type.CL_ROOM_REPORT] = (c, p) =>
        {
            RoomReport report = p.GetExtensible<RoomReport>();
            c.Log("<- 204 RoomReport roomID=" + report.roomID + " type=" + report.type + " comment=" + report.comment + (_state.rooms.Exists(r => r.id == report.roomID) ? " (kept)" : " (no such room)"));
            if (_state.rooms.Exists(r => r.id == report.roomID))
                _state.roomReports.Add(report);
        };
        _routes[Packet.Type.ReportPlayer] = (c, p) =>
        {
            ReportPlayer report = p.GetExtensible<ReportPlayer>();
            c.Log("<- 219 ReportPlayer playerID=" + report.playerID + " reason=" + report.reason);
            Account reported = _state.FindByPlayerID(report.playerID);
            string refusal = reported == null ? "No such player." : reported == c.account ? "You can't report yourself." : null;
            if (refusal == null)
                _state.playerReports.Add(report);
            Answer(c, Packet.Type.REPORT_RESULT, new ReportPlayerResult(), refusal, "Your report on " + (reported != null ? reported.player.@public.name : null) + " is received.");
        };
        // money NAME MINERALS [GAS]: the operator gives a player minerals (and gas) for a clan, a donation or the megaphone.
        _commands["money"] = words =>
        {
            Account account = words.Length >= 3 ? _state.FindByName(words[1]) : null;
            int minerals, gas = 0;
            if (account == null || !int.TryParse(words[2], out minerals) || words.Length > 3 && !int.TryParse(words[3], out gas))
            {
                Console.WriteLine("usage: money NAME MINERALS [GAS] (a player's nickname)");
                return;
            }
            account.player.@private.gameMoney += minerals;
            account.player.@private.cashMoney += gas;
            Console.WriteLine(account.player.@public.name + " has " + account.player.@private.gameMoney + " minerals and " + account.player.@private.cashMoney + " gas.");
            if (ConnectionOf(account) != null)
                SendPlayer(ConnectionOf(account));
        };
    }

    // Item 1003 (Scene_Clan.OnClickIncreaseMembers) grows the buyer's clan, through the shop's BuyItem. Null, or why it
    // can't be bought.
    public string IncreaseClanMembers(Account account)
    {
        TClan clan = _state.ClanOf(account);
        if (!IsClanMaster(clan, account))
            return "Only the clan's master buys more members.";
        clan.maxPlayers += State.ClanMoreMembers;
        return null;
    }

    // A clan invitation (Alert type 1, param1 = the clan), shown to the player now if they are on, or once they reach the
    // lobby.
    private void SendClanInvite(Account invited, TClan clan)
    {
        if (!invited.clanInvites.Contains(clan.id))
            invited.clanInvites.Add(clan.id);
        invited.waitingAlerts.Add(new Alert { type = 1, text = "The clan " + clan.name + " invites you.", param1 = clan.id });
        if (ConnectionOf(invited) != null)
            SceneChanged(ConnectionOf(invited), LobbyScene);
    }

    private void SendWaitingAlerts(Connection c, int scene)
    {
        if (scene != LobbyScene || c.account == null)
            return;
        foreach (Alert alert in c.account.waitingAlerts)
            c.Send(ALERT, alert, "type=" + alert.type + " param1=" + alert.param1, false);
        c.account.waitingAlerts.Clear();
    }

    // The other side's friend list changed: it is sent to them if they are on.
    private void SendFriendsTo(Account account)
    {
        if (ConnectionOf(account) != null)
            SendFriends(ConnectionOf(account));
    }

    // A post, shown in the player's post box now if they are on.
    private void SendPost(Account to, int type, Account from, string message)
    {
        _state.Post(to, type, from, message);
        if (ConnectionOf(to) == null)
            return;
        var postbox = new RequestPostboxResult();
        postbox.posts.AddRange(to.posts);
        ConnectionOf(to).Send(Packet.Type.REQUEST_POSTBOX_RESULT, postbox, "posts=" + postbox.posts.Count, false);
    }

    private static int? Team(TRoom room, long playerID)
    {
        return room.players.Find(q => q.id == playerID)?.game?.team;
    }

    private static bool AreFriends(Account account, Account other)
    {
        return other != null && account.friends.Contains(other.player.id) && other.friends.Contains(account.player.id);
    }

    private static TPlayer Member(TClan clan, Account account)
    {
        return clan.players.Find(m => m.id == account.player.id);
    }

    private static bool IsClanMaster(TClan clan, Account account)
    {
        return clan != null && clan.ownerID == account.player.id;
    }

    private static bool IsClanAdmin(TClan clan, Account account)
    {
        return IsClanMaster(clan, account) || clan != null && Member(clan, account).clan.permission == 1;
    }

    private static void SendPlayer(Connection c)
    {
        c.Send(Packet.Type.PlayerUpdated, new PlayerUpdated { player = c.account.player }, "minerals=" + c.account.player.@private.gameMoney + " gas=" + c.account.player.@private.cashMoney, false);
    }

    // Every result carries its status and message: 0 and what was done, or -1 and why not.
    private static void Answer(Connection c, Packet.Type type, IExtensible result, string refusal, string done)
    {
        result.GetType().GetProperty("status").SetValue(result, refusal == null ? 0 : -1);
        result.GetType().GetProperty("message").SetValue(result, refusal ?? done);
        c.Send(type, result, (refusal == null ? "status=0 " : "status=-1 ") + (refusal ?? done), false);
    }
}
