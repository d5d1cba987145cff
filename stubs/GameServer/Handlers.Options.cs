// Stand-in for the game server: rankings (web pages), the lab, privacy options and coupons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using lesiam;

public partial class Handlers
{
    // Ranking types (Scene_Ranking.RankingType) whose pages this server computes from its players and clans.
    private const int LEVEL_RANKING = 0, PERSONAL_LADDER_RANKING = 4, CLAN_LADDER_RANKING = 5, EVENT_RANKING = 20000;
    // The story episodes this server offers (StoryModeConstants: stage 0, normal and hard): Defense2 EP1-3, Heroes EP1.
    private static readonly int[] StoryModes = { 909, 914, 919, 925, 931, 936, 941, 945 };

    // Scene_Lab.State as the server keeps it.
    private const int LAB_DEFAULT = 1, LAB_RESEARCHING = 2, LAB_WAITING = 3, LAB_UPGRADING = 4;
    private static readonly Random random = new Random();

    partial void AddOptionRoutes()
    {
        _routes[Packet.Type.CTS_LAB_QUERY_INFO] = (c, p) =>
        {
            c.Log("<- 270 LabQueryInfo");
            if (c.account != null)
                c.Send(Packet.Type.STC_LAB_QUERY_INFO, new LabQueryInfoResult { lab = Lab(c.account) }, LabText(c.account), false);
        };
        _routes[Packet.Type.CTS_LAB] = (c, p) => OnLab(c, (LabRequest.Type)p.GetExtensible<LabRequest>().type);
        _routes[Packet.Type.TOGGLE_INVITE_ROOM] = (c, p) =>
        {
            c.account.inviteRoomOption = p.GetExtensible<ToggleInviteRoomOption>().enabled;
            c.Log("<- 261 ToggleInviteRoomOption enabled=" + c.account.inviteRoomOption + " (kept)");
        };
        _routes[Packet.Type.TOGGLE_ADD_FRIEND] = (c, p) =>
        {
            c.account.addFriendOption = p.GetExtensible<ToggleAddFriendOption>().enabled;
            c.Log("<- 260 ToggleAddFriendOption enabled=" + c.account.addFriendOption + " (kept)");
        };
        _routes[Packet.Type.INPUT_COUPON] = (c, p) => OnCoupon(c, p.GetExtensible<InputCoupon>().couponID ?? string.Empty);
    }

    // The lab as it stands now: a research, an offer or an upgrade whose time is up has ended.
    private TLab Lab(Account account)
    {
        TLab lab = account.lab;
        while (lab.status != LAB_DEFAULT && DateTime.Now >= account.labUntil)
        {
            if (lab.status == LAB_RESEARCHING)
            {
                // The research found a skin, offered for as long as the research took.
                Research(account);
                lab.status = LAB_WAITING;
                account.labUntil = account.labUntil.AddSeconds(_state.labs[lab.level].requiredTime);
            }
            else
            {
                if (lab.status == LAB_UPGRADING)
                    lab.level++;
                lab.status = LAB_DEFAULT;
                lab.itemID = 0;
            }
        }
        LabLevel next;
        _state.labs.TryGetValue(lab.level + 1, out next);
        lab.condition = next != null && account.player.@private.gameMoney >= next.requiredMineral;
        lab.conditionDesc = next == null ? string.Empty : "Minerals " + next.requiredMineral;
        lab.reresearchPrice = _state.labs[lab.level].timeReducePrice;
        lab.completeTime = lab.status == LAB_DEFAULT ? 0 : (int)Math.Ceiling((account.labUntil - DateTime.Now).TotalSeconds);
        return lab;
    }

    // A skin of the lab level's set, at random, with the level's chances of a discount.
    private void Research(Account account)
    {
        LabLevel level = _state.labs[account.lab.level];
        List<int> skins = _state.labSkins.Where(s => s.Value.level >= level.skinLevelFrom && s.Value.level <= level.skinLevelTo).Select(s => s.Key).ToList();
        account.lab.itemID = skins.Count == 0 ? 0 : skins[random.Next(skins.Count)];
        int roll = random.Next(100);
        account.lab.discount = roll < level.chance20 ? 0.2f : roll < level.chance20 + level.chance10 ? 0.1f : 0f;
    }

    private static string LabText(Account account)
    {
        TLab lab = account.lab;
        return "level=" + lab.level + " status=" + lab.status + " itemID=" + lab.itemID + " completeTime=" + lab.completeTime;
    }

    private void OnLab(Connection c, LabRequest.Type type)
    {
        c.Log("<- 275 LabRequest type=" + type);
        Account account = c.account;
        TLab lab = Lab(account);
        TPlayerPrivate money = account.player.@private;
        LabLevel level = _state.labs[lab.level], next;
        _state.labs.TryGetValue(lab.level + 1, out next);
        string refused = null;
        switch (type)
        {
        case LabRequest.Type.RESEARCH_START:
            if (lab.status != LAB_DEFAULT)
                refused = "The lab is busy.";
            else
            {
                lab.status = LAB_RESEARCHING;
                account.labUntil = DateTime.Now.AddSeconds(level.requiredTime);
            }
            break;
        case LabRequest.Type.RESEARCH_CANCEL:
            // Ends the research now, for the level's time price.
            if (lab.status != LAB_RESEARCHING)
                refused = "Nothing is being researched.";
            else if (Pay(money, true, level.timeReducePrice, ref refused))
                account.labUntil = DateTime.Now;
            break;
        case LabRequest.Type.RE_RESEARCH:
            if (lab.status != LAB_WAITING)
                refused = "There is no research to repeat.";
            else if (Pay(money, true, lab.reresearchPrice, ref refused))
                Research(account);
            break;
        case LabRequest.Type.UPGRADE_START:
        case LabRequest.Type.UPGRADE_IMMEDIATE:
            if (next == null)
                refused = "The lab is at its highest level.";
            else if (lab.status != LAB_DEFAULT && lab.status != LAB_WAITING)
                refused = "The lab is busy.";
            else if (type == LabRequest.Type.UPGRADE_START ? Pay(money, false, next.requiredMineral, ref refused)
                : Pay(money, true, next.immediateUpgradePrice, ref refused))
            {
                lab.itemID = 0;
                lab.status = type == LabRequest.Type.UPGRADE_START ? LAB_UPGRADING : LAB_DEFAULT;
                account.labUntil = DateTime.Now.AddSeconds(next.requiredTime);
                if (type == LabRequest.Type.UPGRADE_IMMEDIATE)
                    lab.level++;
            }
            break;
        case LabRequest.Type.BUY_SKIN:
            if (lab.status != LAB_WAITING || lab.itemID == 0)
                refused = "There is no skin to buy.";
            else if (Pay(money, true, (int)Math.Round(_state.labSkins[lab.itemID].price * (1f - lab.discount)), ref refused))
            {
                // Kept for good (MyPlayer.hasInfiniteItem: ten years).
                money.items.Add(new TItem { dataID = lab.itemID, count = 1, untilAt = DateTimeOffset.UtcNow.AddYears(10).ToUnixTimeSeconds() });
                lab.status = LAB_DEFAULT;
                lab.itemID = 0;
            }
            break;
        }
        var result = new LabResult { status = refused == null ? 0 : -1, message = refused, lab = Lab(account) };
        c.Send(Packet.Type.STC_LAB_RESULT, result, "status=" + result.status + " " + (refused ?? LabText(account)), false);
        if (refused == null)
            c.Send(Packet.Type.STC_PLAYER_INFO, new PlayerUpdated { player = account.player }, "minerals=" + money.gameMoney + " gas=" + money.cashMoney, false);
    }

    // Takes the price in gas or minerals, or says why not.
    private static bool Pay(TPlayerPrivate money, bool gas, int price, ref string refused)
    {
        if ((gas ? money.cashMoney : money.gameMoney) < price)
        {
            refused = "Not enough " + (gas ? "gas" : "minerals") + ": " + price + " needed.";
            return false;
        }
        if (gas)
            money.cashMoney -= price;
        else
            money.gameMoney -= price;
        return true;
    }

    private void OnCoupon(Connection c, string code)
    {
        c.Log("<- 258 InputCoupon couponID=" + code);
        (int minerals, int gas) credit;
        var result = new InputCouponResult();
        if (!_state.coupons.TryGetValue(code, out credit))
            result = new InputCouponResult { status = -1, message = "Unknown coupon." };
        else if (c.account.coupons.Contains(code))
            result = new InputCouponResult { status = -2, message = "This coupon was already used." };
        else
        {
            c.account.coupons.Add(code);
            c.account.player.@private.gameMoney += credit.minerals;
            c.account.player.@private.cashMoney += credit.gas;
            result.message = "Coupon redeemed: " + credit.minerals + " minerals, " + credit.gas + " gas.";
        }
        c.Send(Packet.Type.INPUT_COUPON_RESULT, result, "status=" + result.status + " " + result.message, false);
        if (result.status == 0)
            c.Send(Packet.Type.UPDATE_PLAYER_INFO, new PlayerUpdated { player = c.account.player }, "minerals=" + c.account.player.@private.gameMoney + " gas=" + c.account.player.@private.cashMoney, false);
    }

    // The web pages (Constants.COUNTRY_PLAYERS_WEBSITE_JSON, COUNTRY_CLANS_WEBSITE_JSON) on 127.0.0.1:port.
    public void ServeWeb(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("web pages on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string page;
            lock (_state)
                page = WebPage(context.Request.Url.AbsolutePath);
            Console.WriteLine("web GET " + context.Request.Url.AbsolutePath + " -> " + (page == null ? "404" : page.Length + " chars"));
            context.Response.StatusCode = page == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(page ?? "Not Found");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    // "/ranking/{nation}/{players|clans}_{type}_{nation}/" with an optional "month_winner"; null for no such page.
    private string WebPage(string path)
    {
        string[] parts = path.Trim('/').Split('/');
        if (parts.Length < 3 || parts.Length > 4 || parts[0] != "ranking")
            return null;
        string[] page = parts[2].Split('_');
        int type;
        if (page.Length != 3 || !int.TryParse(page[1], out type))
            return null;
        if (parts.Length == 4)
            // No month's winner is kept.
            return parts[3] == "month_winner" ? "null" : null;
        List<TPlayer> players = _state.accounts.Values.Select(a => a.player).ToList();
        if (page[0] == "clans")
            return type == CLAN_LADDER_RANKING ? Ranked(_state.clans.Values.OrderByDescending(c => c.score),
                (c, rank) => new { rank, name = c.name, value = c.score, c.score, clan_id = c.id, c.mark0ID, mark0Color = c.mark0Color.ToString(), c.mark1ID, mark1Color = c.mark1Color.ToString() }) : null;
        if (page[0] != "players")
            return null;
        switch (type)
        {
        case LEVEL_RANKING:
            return Ranked(LevelRanking(), (p, rank) => new { rank, name = p.@public.name, value = p.@private.exp, p.@public.level, p.@private.exp });
        case PERSONAL_LADDER_RANKING:
            return Ranked(players.OrderByDescending(p => p.@public.ladder.currentLadderScore),
                (p, rank) => new { rank, name = p.@public.name, value = p.@public.ladder.currentLadderScore, p.@public.level, player_id = p.id });
        case EVENT_RANKING:
            return Ranked(players.OrderByDescending(p => p.@private.eventValue),
                (p, rank) => new { rank, name = p.@public.name, value = p.@private.eventValue, p.@public.level, player_id = p.id });
        case State.SINGLE_STORY_RECORDS:
            // The single story's cleared runs, the fastest first.
            return Ranked(_state.storyRecords.Where(r => r.stage == type).OrderBy(r => r.record.time),
                (r, rank) => new { rank, name = r.players[0].@public.name, value = (int)r.record.time, player_id = r.players[0].id, r.record.time, mode_type = type });
        default:
            // A story stage's team records: the furthest round first, then the highest score.
            return Ranked(_state.storyRecords.Where(r => r.stage == type).OrderByDescending(r => r.record.round).ThenByDescending(r => r.record.score),
                (r, rank) => new { rank, name = r.record.members, value = r.record.score, type = type.ToString(), r.record.members, r.record.round, r.record.score,
                    player1_id = PlayerIDOf(r, 0), player2_id = PlayerIDOf(r, 1), player3_id = PlayerIDOf(r, 2), player4_id = PlayerIDOf(r, 3) });
        }
    }

    // The level ranking's order: its page, and each player's rank in it (the login result's).
    private List<TPlayer> LevelRanking()
    {
        return _state.accounts.Values.Select(a => a.player).OrderByDescending(p => p.@public.level).ThenByDescending(p => p.@private.exp).ToList();
    }

    private static long PlayerIDOf(StoryRecord record, int index)
    {
        return index < record.players.Count ? record.players[index].id : 0;
    }

    private static string Ranked<T>(IEnumerable<T> ordered, Func<T, int, object> row)
    {
        return JsonSerializer.Serialize(ordered.Select((x, i) => row(x, i + 1)).ToList());
    }
}
