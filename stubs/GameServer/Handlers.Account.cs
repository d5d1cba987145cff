// Stand-in for the game server: the account area's answers (another device's login, notices, cross-promotion, prompts,
// posts, challenges and emblems, lobby events) and the operator's lines that start them (README).
using System;
using System.Collections.Generic;
using lesiam;

public partial class Handlers
{
    private const Packet.Type UPDATE_INFO = (Packet.Type)174,
        GET_EMBLEM_ALERT = (Packet.Type)239, LOGINED_OTHER_DEVICE = (Packet.Type)314, ASK_QUESTION = (Packet.Type)320, ANSWER_QUESTION = (Packet.Type)321;
    private const int TICKET_ID = 5016;

    partial void AddAccountRoutes()
    {
        _routes[Packet.Type.ANNOUNCE] = (c, p) => OnJoinEvent(c, p.GetExtensible<JoinEvent>());
        _routes[ANSWER_QUESTION] = (c, p) => OnAnswerQuestion(c, p.GetExtensible<AnswerQuestion>());
        _routes[Packet.Type.REQUEST_GET_POST] = (c, p) => OnGetPost(c, p.GetExtensible<RequestGetPost>());
        _routes[UPDATE_INFO] = (c, p) => OnUpdateInfo(c);
        _routes[Packet.Type.EquipEmblem] = (c, p) => OnEquipEmblem(c, p.GetExtensible<EquipEmblem>());
        _routes[Packet.Type.MyQueryEvent] = (c, p) => OnCustomLobbyEvent(c, p.GetExtensible<CustomLobbyEvent>());
        _commands["ask"] = words => Ask(words);
        _commands["alert"] = words => SendAlert(words);
        _commands["notice"] = words => AddNotice(words);
        _commands["emblem"] = words => GiveEmblem(words);
        _commands["valentine"] = words => AddValentineMineral(words);
        _commands["gift"] = words => GiveGift(words);
    }

    // Called by SendLogined: the account's earlier link hears it logged in elsewhere (314); a new account gets its welcome
    // posts; the result carries the notices, the cross-promotion and the events the account joined.
    private void AddAccountLogin(Connection c, Account account, LoginResult result)
    {
        foreach (Connection other in _connections.FindAll(o => o != c && o.account == account))
        {
            try
            {
                other.Send(LOGINED_OTHER_DEVICE, new LoginedOtherDevice(), "account=" + account.userID + " logged in again elsewhere", false);
            }
            catch (Exception e)
            {
                other.Log("314 not sent (" + e.GetType().Name + ")");
            }
            other.account = null;
        }
        if (!account.welcomed)
        {
            account.welcomed = true;
            AddPost(account, new TPost { type = 0, message = "Welcome gift: 50 gas", cash = 50 });
            AddPost(account, new TPost { type = 0, message = "Welcome gift: 1000 minerals", gold = 1000 });
            AddPost(account, new TPost { type = 0, message = "Anniversary draw: 5 tickets", itemID = TICKET_ID, itemCount = 5 });
            AddPost(account, new TPost { type = 6, message = "Visit our home page", param = "https://example.com/" });
        }
        result.notices.AddRange(_state.notices);
        result.noticeEvent = _state.noticeEvent;
        result.joinedEvents.AddRange(account.joinedEvents);
    }

    private void AddPost(Account account, TPost post)
    {
        post.postID = _state.nextPostID++;
        post.fromPlayerName = "GM";
        post.untilAt = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds();
        account.posts.Add(post);
    }

    // The link of the player with that nickname, or null (logged).
    private Connection Online(string name)
    {
        Account account = _state.FindByName(name);
        Connection c = account == null ? null : ConnectionOf(account);
        if (c == null)
            Console.WriteLine(name + " is not online");
        return c;
    }

    private static string Text(string[] words, int from)
    {
        return string.Join(" ", words, Math.Min(from, words.Length), Math.Max(0, words.Length - from));
    }

    // JoinEvent (152): an installed partner app's event, rewarded once an account.
    private void OnJoinEvent(Connection c, JoinEvent request)
    {
        c.Log("<- 152 JoinEvent name=" + request.name + " deviceID=" + request.deviceID);
        if (c.account == null || request.name != _state.noticeEvent.id)
            return;
        if (c.account.joinedEvents.Contains(request.name))
        {
            c.Log("   already rewarded");
            return;
        }
        c.account.joinedEvents.Add(request.name);
        c.account.player.@private.cashMoney += _state.noticeEventReward;
        SendPlayer(c);
        c.Send(ALERT, new Alert { type = 0, text = "Thanks for installing our partner's app: " + _state.noticeEventReward + " gas" }, "type=0", false);
    }

    // ask NAME TEXT: a two-button question (320); the answer comes back as 321.
    private void Ask(string[] words)
    {
        Connection c = words.Length < 3 ? null : Online(words[1]);
        if (c == null)
            return;
        int askID = _state.questions.Count + 1;
        _state.questions[askID] = Text(words, 2);
        c.Send(ASK_QUESTION, new AskQuestion { askID = askID, message = _state.questions[askID] }, "askID=" + askID + " to " + words[1], false);
    }

    private void OnAnswerQuestion(Connection c, AnswerQuestion answer)
    {
        string question;
        _state.questions.TryGetValue(answer.askID, out question);
        _state.answers[answer.askID] = answer.answerButton;
        c.Log("<- 321 AnswerQuestion askID=" + answer.askID + " answerButton=" + answer.answerButton + " from " + (c.account == null ? "?" : c.account.player.@public.name) + " to \"" + question + "\"");
    }

    // alert NAME TYPE TEXT (type 1: alert NAME 1 CLANID TEXT; type 3: alert NAME 3 SERVERID ROOMID TEXT).
    private void SendAlert(string[] words)
    {
        int type = 0;
        Connection c = words.Length < 3 || !int.TryParse(words[2], out type) ? null : Online(words[1]);
        if (c == null)
            return;
        int count = type == 1 ? 1 : type == 3 ? 2 : 0;
        var alert = new Alert { type = type, text = Text(words, 3 + count) };
        if (count > 0)
            alert.param1 = long.Parse(words[3]);
        if (count > 1)
            alert.param2 = long.Parse(words[4]);
        c.Send(ALERT, alert, "type=" + type + " param1=" + alert.param1 + " param2=" + alert.param2 + " to " + words[1], false);
    }

    // notice TEXT: a text notice for the next logins.
    private void AddNotice(string[] words)
    {
        _state.notices.Add(new TNotice { noticeType = 1, text = Text(words, 1), imageSeq = 1 });
        Console.WriteLine("notices: " + _state.notices.Count);
    }

    // RequestGetPost (257): one post (postID), or every plain gift (-1), credited and removed.
    private void OnGetPost(Connection c, RequestGetPost request)
    {
        c.Log("<- 257 RequestGetPost postID=" + request.postID);
        if (c.account == null)
            return;
        List<TPost> posts = c.account.posts.FindAll(p => request.postID == -1 ? p.type == 0 : p.postID == request.postID);
        var result = new RequestGetPostResult { postID = request.postID };
        if (posts.Count == 0)
        {
            result.status = -1;
            result.message = request.postID == -1 ? "There is no gift to claim." : "This post is no longer in the box.";
        }
        else
        {
            TPlayerPrivate mine = c.account.player.@private;
            var got = new List<string>();
            foreach (TPost post in posts)
            {
                c.account.posts.Remove(post);
                mine.cashMoney += post.cash;
                mine.gameMoney += post.gold;
                if (post.itemID > 0)
                {
                    TItem item = mine.items.Find(i => i.dataID == post.itemID);
                    if (item == null)
                        mine.items.Add(item = new TItem { dataID = post.itemID });
                    item.count += post.itemCount;
                }
                got.Add(post.message);
            }
            result.message = "You got: " + string.Join(", ", got);
            SendPlayer(c);
        }
        c.Send(Packet.Type.REQUEST_GET_POST_RESULT, result, "status=" + result.status + " " + result.message, false);
    }

    // UpdateInfo (174): the challenges' progress from the player's level; a challenge met unlocks its emblem.
    private void OnUpdateInfo(Connection c)
    {
        c.Log("<- 174 UpdateInfo");
        if (c.account == null)
            return;
        TPlayerPrivate mine = c.account.player.@private;
        var unlocked = new GetEmblemAlert();
        foreach (KeyValuePair<int, int> challenge in _state.levelEmblems)
        {
            TEmblem emblem = mine.emblems.Find(e => e.dataID == challenge.Key);
            if (emblem == null)
                mine.emblems.Add(emblem = new TEmblem { dataID = challenge.Key, createdAt = -1, condValue = challenge.Value });
            emblem.currValue = c.account.player.@public.level;
            if (emblem.createdAt < 0 && emblem.currValue >= emblem.condValue)
            {
                emblem.createdAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                unlocked.emblemIDs.Add(emblem.dataID);
            }
        }
        SendPlayer(c);
        if (unlocked.emblemIDs.Count > 0)
            c.Send(GET_EMBLEM_ALERT, unlocked, "emblems=" + string.Join(",", unlocked.emblemIDs), false);
    }

    // gift NAME TYPE GAS: a reward post of that type (1 the video ad's box, 2 a mini pack, 8 a wing box) holding GAS gas.
    private void GiveGift(string[] words)
    {
        int type = 0, gas = 0;
        Account account = words.Length < 4 || !int.TryParse(words[2], out type) || !int.TryParse(words[3], out gas) ? null : _state.FindByName(words[1]);
        if (account == null)
            return;
        AddPost(account, new TPost { type = type, message = "Gift: " + gas + " gas", cash = gas });
        Console.WriteLine(words[1] + " has a gift post of type " + type);
    }

    // emblem NAME ID: the player gets the emblem (239).
    private void GiveEmblem(string[] words)
    {
        int id = 0;
        Connection c = words.Length < 3 || !int.TryParse(words[2], out id) ? null : Online(words[1]);
        if (c == null)
            return;
        List<TEmblem> emblems = c.account.player.@private.emblems;
        TEmblem emblem = emblems.Find(e => e.dataID == id);
        if (emblem == null)
            emblems.Add(emblem = new TEmblem { dataID = id, condValue = 1 });
        emblem.createdAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        emblem.currValue = emblem.condValue;
        SendPlayer(c);
        var alert = new GetEmblemAlert();
        alert.emblemIDs.Add(id);
        c.Send(GET_EMBLEM_ALERT, alert, "emblem=" + id + " to " + words[1], false);
    }

    // EquipEmblem (237): an owned emblem is worn; unequip leaves none (-1).
    private void OnEquipEmblem(Connection c, EquipEmblem request)
    {
        c.Log("<- 237 EquipEmblem emblemID=" + request.emblemID + " unequip=" + request.unequip);
        if (c.account == null)
            return;
        TPlayerPrivate mine = c.account.player.@private;
        TEmblem emblem = mine.emblems.Find(e => e.dataID == request.emblemID && e.createdAt >= 0);
        if (request.unequip)
            mine.currentEmblem = new TEmblem { dataID = -1 };
        else if (emblem != null)
            mine.currentEmblem = emblem;
        else
        {
            c.Send(ALERT, new Alert { type = 0, text = "You don't have this emblem yet." }, "type=0", false);
            return;
        }
        SendPlayer(c);
    }

    // valentine NAME AMOUNT: the player collected event minerals (as a played game would).
    private void AddValentineMineral(string[] words)
    {
        int amount = 0;
        Connection c = words.Length < 3 || !int.TryParse(words[2], out amount) ? null : Online(words[1]);
        if (c == null)
            return;
        c.account.valentineMineral += amount;
        Console.WriteLine(words[1] + " has " + c.account.valentineMineral + " Valentine minerals");
    }

    // CustomLobbyEvent (300). Type 1, the Valentine event: each 1000 minerals collected is a stage, rewarded once with
    // 10 gas; the answer is [minerals, stages]. Type 2, the anniversary draw: [set, count] enters that many tickets;
    // the answer is [tickets, the sets' entries, mine].
    private void OnCustomLobbyEvent(Connection c, CustomLobbyEvent request)
    {
        c.Log("<- 300 CustomLobbyEvent type=" + request.type + " params=" + string.Join(",", request.@params));
        if (c.account == null)
            return;
        Account account = c.account;
        TPlayerPrivate mine = account.player.@private;
        var result = new CustomLobbyEvent { type = request.type };
        if (request.type == 1)
        {
            int stages = Math.Min(3, account.valentineMineral / 1000);
            if (stages > account.valentineRewarded)
            {
                mine.cashMoney += 10 * (stages - account.valentineRewarded);
                account.valentineRewarded = stages;
                SendPlayer(c);
            }
            result.@params.Add(account.valentineMineral);
            result.@params.Add(stages);
        }
        else if (request.type == 2)
        {
            TItem ticket = mine.items.Find(i => i.dataID == TICKET_ID);
            if (request.@params.Count == 2)
            {
                int set = request.@params[0], count = request.@params[1];
                if (set < 0 || set >= Account.AnniversarySets || count <= 0 || ticket == null || ticket.count < count)
                {
                    c.Send(ALERT, new Alert { type = 0, text = "Not enough tickets." }, "type=0", false);
                    return;
                }
                ticket.count -= count;
                account.anniversaryEntries[set] += count;
                _state.anniversaryTotals[set] += count;
                SendPlayer(c);
            }
            result.@params.Add(ticket == null ? 0 : ticket.count);
            result.@params.AddRange(_state.anniversaryTotals);
            result.@params.AddRange(account.anniversaryEntries);
        }
        else
            return;
        c.Send(Packet.Type.MyQueryEvent, result, "type=" + result.type + " params=" + string.Join(",", result.@params), false);
    }
}
