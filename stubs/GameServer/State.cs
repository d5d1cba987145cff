// Stand-in for the game server: its state, in memory (accounts and their players, items, friends and posts; rooms; clans).
using System;
using System.Collections.Generic;
using lesiam;

public partial class Account
{
    public string userID;
    public string password;
    public int accountType;
    public TPlayer player;
    public readonly List<long> friends = new List<long>();
    public readonly List<TPost> posts = new List<TPost>();
    public DateTime lastLoginDay;
    public int dayContinued;
}

public partial class State
{
    public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    public readonly List<TRoom> rooms = new List<TRoom>();
    public readonly Dictionary<long, TClan> clans = new Dictionary<long, TClan>();
    // The nickname checked for each unknown account, by the link that checked the one and queried the other: the ID
    // sign-up sends no name and takes its account's, the SNS sign-up no account and takes its name's.
    public readonly Dictionary<string, string> signUpNames = new Dictionary<string, string>();
    private long _nextPlayerID = 1;

    public Account Create(string userID, string password, int accountType, string name)
    {
        var account = new Account { userID = userID, password = password, accountType = accountType };
        account.player = new TPlayer
        {
            id = _nextPlayerID++,
            @public = new TPlayerPublic { name = name, level = 1, humanAvatarID = 1, coupleName = string.Empty, ladder = new TLadder() },
            @private = new TPlayerPrivate { maxEXP = 100, currentEmblem = new TEmblem { dataID = -1 }, humanAvatarID = 1, oniAvatarID = 2, arrowAvatarID = 500 },
            game = new TPlayerGame(),
            info = new TPlayerRPG()
        };
        InitShop(account.player);
        accounts.Add(userID, account);
        return account;
    }

    public Account FindByName(string name)
    {
        foreach (Account account in accounts.Values)
            if (account.player.@public.name == name)
                return account;
        return null;
    }

    public Account FindByPlayerID(long id)
    {
        foreach (Account account in accounts.Values)
            if (account.player.id == id)
                return account;
        return null;
    }
}
