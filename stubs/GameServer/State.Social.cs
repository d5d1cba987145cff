// Stand-in for the game server: the social state (clans and their invitations, friends' comments and referrals, couples
// and best friends, chat reports and room reports).
using System.Collections.Generic;
using lesiam;

public partial class Account
{
    // The clans that invited this player and were not answered yet.
    public readonly List<long> clanInvites = new List<long>();
    // Invitations made while the player was off, shown when they reach the lobby.
    public readonly List<Alert> waitingAlerts = new List<Alert>();
    public string friendComment;
    // The ID of the player who brought this one to the game (SetRecommendFriend), once.
    public string recommendedBy;
    // The players this one asked to be a couple or best friends, waiting for their answer.
    public readonly List<long> confessions = new List<long>();
    public readonly List<long> bestFriendRequests = new List<long>();
}

public partial class State
{
    public const int ClanPrice = 1000, ClanStartMembers = 10, ClanMoreMembers = 5, ClanMaxLevel = 15, MegaphonePrice = 3;
    // Every chat line sent, in order.
    public readonly List<Say> chats = new List<Say>();
    public readonly List<ChatReport> chatReports = new List<ChatReport>();
    public readonly List<RoomReport> roomReports = new List<RoomReport>();
    public readonly List<ReportPlayer> playerReports = new List<ReportPlayer>();
    private long _nextClanID = 1;

    public TClan CreateClan(string name, Account master)
    {
        var clan = new TClan { id = _nextClanID++, name = name, level = 1, ownerID = master.player.id, maxPlayers = ClanStartMembers, comment = string.Empty, mark1ID = 1000, nextGameMoney = NextClanMoney(1), rank = -1 };
        clans.Add(clan.id, clan);
        JoinClan(clan, master, 0);
        return clan;
    }

    public TClan FindClanByName(string name)
    {
        foreach (TClan clan in clans.Values)
            if (clan.name == name)
                return clan;
        return null;
    }

    // The clan the player is in, or null.
    public TClan ClanOf(Account account)
    {
        TClan clan;
        return clans.TryGetValue(account.player.@public.clanID, out clan) && clan.players.Exists(p => p.id == account.player.id) ? clan : null;
    }

    // A member's entry shares the player's public part, so the clan shows each member as they are now.
    public void JoinClan(TClan clan, Account account, int permission)
    {
        clan.players.Add(new TPlayer { id = account.player.id, @public = account.player.@public, clan = new TPlayerClan { permission = permission }, detailInfo = new TPlayerDetailInfo { ladderRank = -1, rank = -1 } });
        account.player.@public.clanID = clan.id;
        account.player.@public.clanName = clan.name;
        account.clanInvites.Remove(clan.id);
    }

    public void LeaveClan(TClan clan, Account account)
    {
        clan.players.RemoveAll(p => p.id == account.player.id);
        account.player.@public.clanID = -1;
        account.player.@public.clanName = null;
    }

    public void DestroyClan(TClan clan)
    {
        foreach (TPlayer member in clan.players.ToArray())
            LeaveClan(clan, FindByPlayerID(member.id));
        clans.Remove(clan.id);
    }

    // The minerals a clan must have gathered to pass its level.
    public static long NextClanMoney(int level)
    {
        return 1000L * level * (level + 1) / 2;
    }

    public TPost Post(Account to, int type, Account from, string message)
    {
        var post = new TPost { postID = nextPostID++, type = type, fromPlayerID = from.player.id, fromPlayerName = from.player.@public.name, message = message, untilAt = System.DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds() };
        to.posts.Add(post);
        return post;
    }
}
