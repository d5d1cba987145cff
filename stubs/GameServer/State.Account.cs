// Stand-in for the game server: the state of the account area (SNS sign-ups, notices, posts, events, emblems, lobby events).
using System;
using System.Collections.Generic;
using lesiam;

public partial class Account
{
    // The welcome posts went out; the cross-promotion events rewarded; the Valentine minerals and the stages rewarded;
    // the anniversary tickets entered, by set.
    public bool welcomed;
    public readonly List<string> joinedEvents = new List<string>();
    public int valentineMineral;
    public int valentineRewarded;
    public readonly int[] anniversaryEntries = new int[AnniversarySets];
    public const int AnniversarySets = 7;
}

public partial class State
{
    // What the login result carries to every player: the notices and the cross-promotion (its reward in gas, once an account).
    public readonly List<TNotice> notices = new List<TNotice>
    {
        new TNotice { noticeType = 1, text = "Welcome to the test server.", imageSeq = 1 },
        new TNotice { noticeType = 1, text = "Log in every day: the seventh day in a row fills the attendance card.", imageSeq = 1 }
    };
    public TNoticeEvent noticeEvent = new TNoticeEvent
    {
        id = "partner-promo", packageID = "com.partner.app", buttonLabel = "Install and get 30 gas",
        linkURL = "market://details?id=com.partner.app", imageURL = "http://127.0.0.1/partner.png"
    };
    public int noticeEventReward = 30;
    // The emblems a player's progress unlocks: emblem ID -> the level it asks for (as Emblem.xml says).
    public readonly Dictionary<int, int> levelEmblems = new Dictionary<int, int> { { 200, 5 } };
    // The anniversary draw's entries, by set; the questions asked and the buttons answered, by the question's ID.
    public readonly int[] anniversaryTotals = new int[Account.AnniversarySets];
    public readonly Dictionary<int, string> questions = new Dictionary<int, string>();
    public readonly Dictionary<int, int> answers = new Dictionary<int, int>();
    public long nextPostID = 1;
}
