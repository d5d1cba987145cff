/*
 * Each test drives the game client through its real scenes and panels: it logs in or enters the
 * lobby, calls the handlers that a button or key would call, runs frames until a condition holds,
 * and then checks both the client's GameManager state and the account data the server keeps in the
 * same process. Commands sent through Program.handlers.Command play the part of an operator acting
 * on a named player. Environment variables that a test sets are cleared in a finally block, so a
 * failed assertion does not leave them set for the next test. Server data is mostly read inside
 * lock (Lobby.Server).
 */
using System;
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;
using Object = UnityEngine.Object;

// The other ways in, channels, leaving, notices, prompts, posts, emblems and events.
public class AccountTests
{
    /// <summary>
    /// True only when all of these hold: the Scene_Lobby singleton is set, a Scene_Lobby object
    /// exists, and either the notice scene is also up or the game is set to skip notices. It serves
    /// as the wait condition after every login in this class.
    /// </summary>
    static bool InLobby()
    {
        return Scene_Lobby.Get() != null && Find<Scene_Lobby>() != null && (Find<Scene_Notice>() != null || GameManager.Get().skipNotice);
    }

    // The login scene with its SNS panel open (StartAtLogin opens the ID panel).
    static void StartAtSNSLogin(string player)
    {
        StartAtLogin(player);
        Scene_Login.Get().ShowSNSLogin();
    }

    [Fact]
    public void GooglePlaySignsUpAnUnknownAccountThenLogsItIn()
    {
        // Set before the login starts and cleared in the finally block below, so the second round
        // of this test still sees them and later tests do not.
        Environment.SetEnvironmentVariable("GPGS_USER_ID", "accgpgs");
        Environment.SetEnvironmentVariable("GPGS_USER_EMAIL", "accgpgs@example.com");
        try
        {
            StartAtSNSLogin("accgpgs");
            Find<Panel_SNSLogin>().OnClick(2);
            Assert.True(RunUntil(() => Find<Panel_SNSSignUp>() != null));
            Type("_nicknameField", "Gpgsgina");
            Find<Panel_SNSSignUp>().OnCheckNickname();
            // The sign-up is sent only after the nickname check has come back, because the test
            // waits on nameChecked first.
            Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
            Find<Panel_SNSSignUp>().OnSignup();
            Assert.True(RunUntil(InLobby, 30));
            Assert.Equal("Gpgsgina", GameManager.Get().myPlayer.tplayer.@public.name);
            Assert.Equal(1, Account("accgpgs").accountType);

            // This second round repeats the same SNS login. The player id must equal the one the
            // server stored, so the account is logged into rather than signed up again.
            StartAtSNSLogin("accgpgs");
            Find<Panel_SNSLogin>().OnClick(2);
            Assert.True(RunUntil(InLobby, 30));
            Assert.Equal(Account("accgpgs").player.id, GameManager.Get().myPlayer.tplayer.id);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GPGS_USER_ID", null);
            Environment.SetEnvironmentVariable("GPGS_USER_EMAIL", null);
        }
    }

    [Fact]
    public void ARefusedSignInSendsNothing()
    {
        StartAtSNSLogin("accrefused");
        Find<Panel_SNSLogin>().OnClick(0);
        // After a second of frames, the login panel is still up, no sign-up panel has opened,
        // nothing is loading and no player query has been started.
        Run(1);
        Assert.NotNull(Find<Panel_SNSLogin>());
        Assert.Null(Find<Panel_SNSSignUp>());
        Assert.False(Scene_Login.Get().isLoading());
        Assert.NotEqual(Scene_Login.FuncType.QueryPlayer, Scene_Login.Get().funcType);
    }

    [Fact]
    public void AnIDSignUpTakesTheNameCheckedForItsOwnID()
    {
        StartAtLogin("acccy");
        Find<Panel_ZHLogin>().OnClickSignUp();
        Type("_Email", "acccy@example.com"); Type("_password", "pw1234"); Type("_confirmPassword", "pw1234");
        // Both ids are name-checked in turn. nameChecked is reset before each one, so each wait
        // sees that check and not the one before it. The id is then set back to "acccy", and the
        // asserted name is "Acccy" (char.ToUpper('a') + "cccy"), the name checked with that id,
        // not "Accdi", the last name checked.
        foreach (string id in new[] { "acccy", "accdi" })
        {
            Type("_id", id); Type("_name", char.ToUpper(id[0]) + id.Substring(1));
            Scene_Login.Get().nameChecked = false;
            Find<Panel_ZHSignUp>().NameCheck();
            Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
        }
        Type("_id", "acccy");
        Find<Panel_ZHSignUp>().SignUp();
        Assert.True(RunUntil(InLobby, 30));
        Assert.Equal("Acccy", GameManager.Get().myPlayer.tplayer.@public.name);
    }

    [Fact]
    public void AGuestSignsUpTheFirstTimeAndLogsInTheNext()
    {
        StartAtSNSLogin("accguest");
        Find<Panel_SNSLogin>().OnClick(5);
        Assert.True(RunUntil(InLobby, 30));
        // The guest account is looked up by the device identifier, not by the player name passed
        // to StartAtSNSLogin.
        string id = AndroidManager.GenerateDeviceUniqueIdentifier(false);
        Assert.Equal(4, Account(id).accountType);

        StartAtSNSLogin("accguest");
        Find<Panel_SNSLogin>().OnClick(5);
        Assert.True(RunUntil(InLobby, 30));
        Assert.Equal(Account(id).player.id, GameManager.Get().myPlayer.tplayer.id);
    }

    /// <summary>
    /// If no label has that name, Array.Find gives null and reading text throws.
    /// </summary>
    static string Label(string name)
    {
        return Array.Find(Object.FindObjectsOfType<UILabel>(), l => l.name == name).text;
    }

    // Connect with no channel picked does nothing; the second change within the cool-down is refused.
    [Fact]
    public void ChangingChannelLogsInOnTheOtherChannelOnceInTheCoolDown()
    {
        Enter("accchannel");
        // Waits for the channel cool-down timer to drop below zero, so the first change is
        // allowed.
        Assert.True(RunUntil(() => ChangeChannelManager.channelMoveCoolTime < 0f));
        Find<Scene_Lobby>().OnClickChangeChannel();
        Find<Panel_ChangeChannel>().OnClickLogin();
        Run(0.5);
        Assert.Equal("", Shown());
        Assert.False(ChangeChannelManager.Get().isChangeChannel);
        ChangeChannel(2);
        Assert.True(RunUntil(() => GameManager.Get().channel.serverID == 2));
        Assert.Equal("Channel 2", Label("_channelLabel"));
        // Sent straight after the move to channel 2, so it falls inside the cool-down: the client
        // stays on channel 2, an alert is shown, and the server still holds the connection on
        // channel 2.
        ChangeChannel(1);
        Run(0.5);
        Assert.Equal(2, GameManager.Get().channel.serverID);
        Assert.Equal("cannot_connect_server", Find<Panel_Alert>().messageLabel.text);
        lock (Lobby.Server) Assert.Equal(2, Program.handlers.ConnectionOf(Account("accchannel")).channel);
    }

    static TPlayerPrivate Mine(string id)
    {
        // Returns the server's own private record under the lock. Callers read its fields later,
        // outside the lock, as at the asserts after the post claims.
        lock (Lobby.Server) return Account(id).player.@private;
    }

    [Fact]
    public void AfterAnAlertIsClosedTheLobbyBackKeyLogsOutToTheLoginScene()
    {
        Enter("acclogout");
        Program.handlers.Command("alert Acclogout 0 Hello");
        Alert<Panel_Alert>("Hello").onOK();
        // A press each half second: the closed alert is gone by the next, then the tutorial's dialog closes, then the
        // exit alert opens.
        Assert.True(RunUntil(() => { Find<Scene_Lobby>().OnBack(); Run(0.5); return Find<Panel_Exit_Alert>() != null; }, 5));
        Find<Panel_Exit_Alert>().onClickLogout();
        Assert.True(RunUntil(() => Find<Popup_OneBtn>() != null));
        Find<Popup_OneBtn>().OnClickButton();
        Assert.True(RunUntil(() => Find<Scene_Login>() != null));
        // Logging out must also end the server's connection for the account, not only change the
        // client's scene.
        lock (Lobby.Server) Assert.Null(Program.handlers.ConnectionOf(Account("acclogout")));
    }

    // A server that stops answering while the link stays up: thirty seconds without its ping, the player closes the link.
    [Fact]
    public void ASilentServerIsLeftAfterThirtySeconds()
    {
        Enter("accsilent");
        // 31 × 60 = 1860 steps, all taken while holding Lobby.Server's lock. At sixty frames a
        // second, that is one second past the thirty the test names. Only after the lock is
        // released does the test wait for the connection to be gone.
        lock (Lobby.Server)
        {
            for (int frame = 0; frame < 31 * 60; frame++)
                Engine.Step();
        }
        Assert.True(RunUntil(() => { lock (Lobby.Server) return Program.handlers.ConnectionOf(Account("accsilent")) == null; }));
    }

    [Fact]
    public void ALoginOnAnotherDeviceSendsTheFirstToTheLoginScene()
    {
        Enter("accforced");
        // Disposing the second login ends the block whether or not the asserts inside it pass.
        using (new Second("accforced"))
        {
            Assert.True(RunUntil(() => Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(t => t.text == "OVERLAP_LOGIN_TEXT")));
            Find<Popup_OneBtn>().OnClickButton();
            Assert.True(RunUntil(() => Find<Scene_Login>() != null));
        }
    }

    [Fact]
    public void TheNoticesAndTheAttendanceComeFromTheServer()
    {
        Enter("accnotice");
        Program.handlers.Command("notice Maintenance at noon");
        // A new start of the game shows the notices again.
        GameManager.Get().skipNotice = false;
        StartAtLogin("accnotice");
        Type("_id", "accnotice"); Type("_password", "pw1234");
        Find<Panel_ZHLogin>().OnClickLogin();
        Assert.True(RunUntil(() => Find<Scene_Notice>() != null, 30));

        int count;
        // The count is taken under the lock. There must be one notice cell per server notice, and
        // the notice just added must be the last of the title labels, at index count - 1.
        lock (Lobby.Server) count = Lobby.Server.notices.Count;
        Assert.Equal(count, Object.FindObjectsOfType<NoticeCell>().Length);
        Assert.Equal("Maintenance at noon", Label("_textNoticeTitleLabel", count - 1));
        // Exactly one check mark is instantiated, so the page shows a single current position.
        Assert.Single(Object.FindObjectsOfType<Transform>().Where(t => t.name == "checkMarkPrefab(Clone)"));
        Find<Scene_Notice>().MoveRight();
        Assert.True(Object.FindObjectsOfType<Transform>().Any(t => t.name == "_leftArrow"));
        Find<Scene_Notice>().OnEventConfirm();
        Find<Scene_Notice>().OnSkipReward();
        Find<Scene_Notice>().OnContinue();
        Assert.True(RunUntil(() => Find<Scene_Notice>() == null));
    }

    /// <summary>
    /// If fewer labels than index + 1 carry that name, ElementAt throws.
    /// </summary>
    static string Label(string name, int index)
    {
        return Object.FindObjectsOfType<UILabel>().Where(l => l.name == name).ElementAt(index).text;
    }

    [Fact]
    public void AnInstalledPartnerAppIsRewardedOnce()
    {
        Enter("accpromo");
        // Set only after Enter, so the reward depends on the focus call below and not on the
        // login.
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", "com.partner.app");
        try
        {
            Find<Scene_Lobby>().OnApplicationFocus(true);
            Alert<Panel_Alert>("Thanks for installing our partner's app: 30 gas");
            // A second focus with the app still installed must not pay again. Both the server's
            // and the client's gas stay at StartGas + 30.
            Find<Scene_Lobby>().OnApplicationFocus(true);
            Run(0.5);
            Assert.Equal(State.StartGas + 30, Mine("accpromo").cashMoney);
            Assert.Equal(State.StartGas + 30, GameManager.Get().myPlayer.tplayer.@private.cashMoney);
        }
        finally
        {
            Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", null);
        }
    }

    [Fact]
    public void TheOperatorsQuestionIsAnsweredAndItsAlertOpensTheShop()
    {
        Enter("accprompt");
        Program.handlers.Command("ask Accprompt Ready for the event?");
        Alert<Panel_Alert>("Ready for the event?").onOK();
        // Finds the latest question with this text and waits until the server has stored answer 1
        // for it.
        Assert.True(RunUntil(() => { lock (Lobby.Server) return Lobby.Server.answers.TryGetValue(Lobby.Server.questions.Last(q => q.Value == "Ready for the event?").Key, out int answer) && answer == 1; }));

        Program.handlers.Command("alert Accprompt 2 Out of gas: visit the shop?");
        Alert<Panel_Alert>("Out of gas: visit the shop?").onOK();
        Assert.True(RunUntil(() => Find<Scene_Shop>() != null, 30));
    }

    /// <summary>
    /// Waits until exactly the given number of post cells exist, then finds them again and returns
    /// them.
    /// </summary>
    static PostBoxCell[] OpenPostBox(int cells)
    {
        Find<Scene_Lobby>().OnClickPostBox();
        Assert.True(RunUntil(() => Object.FindObjectsOfType<PostBoxCell>().Length == cells));
        return Object.FindObjectsOfType<PostBoxCell>();
    }

    [Fact]
    public void TheWelcomeGiftsAreClaimedOneThenAll()
    {
        Enter("accposts");
        // The first cell is the video ad's.
        OpenPostBox(5)[1].OnGet();
        Alert<Panel_Alert>("You got: Welcome gift: 50 gas");
        Find<Panel_PostBox>().OnGetAll();
        // Claiming all leaves two cells, and the server keeps one post. Both counts are checked
        // here.
        Assert.True(RunUntil(() => Object.FindObjectsOfType<PostBoxCell>().Length == 2));
        TPlayerPrivate mine = Mine("accposts");
        Assert.Equal(State.StartGas + 50, mine.cashMoney);
        Assert.Equal(State.StartMinerals + 1000, mine.gameMoney);
        // The lobby's top bar shows the credit.
        Assert.Equal((State.StartGas + 50).ToString(), Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == "_gas").text);
        Assert.Equal(5, GameManager.Get().myPlayer.getItem(5016).count);
        lock (Lobby.Server) Assert.Single(Account("accposts").posts);
    }

    [Fact]
    public void APostClaimedTwiceIsRefused()
    {
        Enter("acctwice");
        PostBoxCell gift = OpenPostBox(5)[1];
        // The same cell is claimed twice. The refusal alert is shown, and gas goes up by the
        // gift's 50 only once.
        gift.OnGet();
        gift.OnGet();
        Alert<Panel_Alert>("This post is no longer in the box.");
        Assert.Equal(State.StartGas + 50, Mine("acctwice").cashMoney);
    }

    [Fact]
    public void TheVideoAdNeverFillsAndNoHeartIsCounted()
    {
        Enter("accvideo");
        int count = GameManager.Get().videoAdvCount;
        // Index 0 is the video ad's cell. After a second, the ad count has not changed and no
        // heart alert has been shown.
        OpenPostBox(5)[0].OnGet();
        Run(1);
        Assert.Equal(count, (int)GameManager.Get().videoAdvCount);
        Assert.DoesNotContain("common.alert.get_heart", Shown());
    }

    [Fact]
    public void TheOperatorsEmblemIsShownThenWorn()
    {
        Enter("accemblem");
        Find<Scene_Lobby>().OnClickChallenge();
        // Waits until the server's record holds emblem 200 with a negative createdAt, before the
        // operator command is sent.
        Assert.True(RunUntil(() => Mine("accemblem").emblems.Any(e => e.dataID == 200 && e.createdAt < 0)));
        Program.handlers.Command("emblem Accemblem 200");
        Assert.True(RunUntil(() => Find<Panel_GetEmblemAnimation>() != null));
        Assert.Equal("EMBLEM_NAME_200", Find<Panel_GetEmblemAnimation>().emblemName.text);
        Find<Panel_GetEmblemAnimation>().OnClickOk();
        Find<ChallengeCell>().OnClick();
        Find<ChallengePanel>().OnClickEquip();
        Assert.True(RunUntil(() => Find<Panel_Player>().myCurrentEmblem.spriteName == "emblem_200"));
        Assert.Equal(200, Mine("accemblem").currentEmblem.dataID);
    }

    [Fact]
    public void TheValentineStagesAreRewardedOnce()
    {
        Enter("accval");
        Program.handlers.Command("valentine Accval 2500");
        Find<Scene_Lobby>().OnClickValentineEvent();
        Assert.True(RunUntil(() => GameManager.Get().valentineEventSuccessNumber == 2));
        Assert.Equal(2, Find<Panel_ValentineEvent>().marks.Count(m => m.activeSelf));
        Find<Panel_ValentineEvent>().OnClose();
        // The panel is reopened after the two stages were reached, yet the gas rises by only 20 in
        // total.
        Find<Scene_Lobby>().OnClickValentineEvent();
        Run(0.5);
        Assert.Equal(State.StartGas + 20, Mine("accval").cashMoney);
    }

    [Fact]
    public void AnniversaryTicketsAreEntered()
    {
        Enter("accanniv");
        OpenPostBox(5);
        Find<Panel_PostBox>().OnGetAll();
        // Claiming all posts gives item 5016. If the claim gives five, as
        // TheWelcomeGiftsAreClaimedOneThenAll asserts, then entering 3 below leaves 2.
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.getItem(5016) != null));
        Find<Scene_Lobby>().OnClick3rdAnniv();
        // The third set's cell (KIMJUNHO), and its count of my entries.
        Cell_3rdAnniv cell = Object.FindObjectsOfType<Cell_3rdAnniv>()[2];
        UILabel mine = cell.transform.Find("_myCount").GetComponent<UILabel>();
        cell.OnClick();
        Object.FindObjectsOfType<UIInput>().First(i => i.name == "_input").value = "3";
        Find<Panel_3rdAnniv>().OnEntry();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.getItem(5016).count == 2 && mine.text == "3"));
        // The server stores entries per set, indexed by the SetType value cast to int.
        lock (Lobby.Server) Assert.Equal(3, Account("accanniv").anniversaryEntries[(int)Panel_3rdAnniv.SetType.KIMJUNHO]);
    }

    [Fact]
    public void AGiftPostOpensTheRewardBox()
    {
        Enter("accbox");
        Program.handlers.Command("gift Accbox 1 30");
        // Six cells: the five a new account starts with plus the gift the command added. The gift
        // is picked out by its text.
        OpenPostBox(6).First(c => c.content.text == "Gift: 30 gas").OnGet();
        Assert.True(RunUntil(() => Find<VideoAdvResult>() != null));
        VideoAdvResult box = Find<VideoAdvResult>();
        UILabel giftName = box.transform.Find("_giftName").GetComponent<UILabel>();
        // The box opens once its eight gifts have flown in, and closes once it has shown what it held.
        Assert.True(RunUntil(() => { box.OnClickBox(); return giftName.gameObject.activeSelf; }));
        // The label must begin with the gift's amount, 30.
        Assert.StartsWith("x30", giftName.text);
        Assert.True(RunUntil(() => { box.OnClickClose(); return !box.gameObject.activeSelf; }));
        Assert.Equal(State.StartGas + 30, Mine("accbox").cashMoney);
    }
}
