/*
 * Exercises the clan scene against the in-process server: the clan's own view, creating a clan, a
 * taken name, invites, leaving, donations and bought member slots, the master's mark, name and
 * notice, sub-masters, handing over, banning and disbanding. Each test seeds the server with
 * MakeClan or with money set under its lock, enters as one account and opens the scene with
 * OpenClan. It then answers the alerts in the order the scene opens them, using Yes. Results are
 * read from the client's player data and from the server's state, which ClanOf reads under the
 * lock.
 */
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class ClanTests
{
    static TClan ClanOf(string id)
    {
        // The null this gives for an account in no clan is what the leave, ban and taken-name
        // tests check.
        lock (Lobby.Server) return Lobby.Server.ClanOf(Account(id));
    }

    static void OpenClan(bool hasClan = true)
    {
        AwesomeSceneManager.Get().LoadClan();
        // The wait needs the scene, the client's clan flag matching the expected one, and no
        // cloned alert open, so the taps that follow don't land on a half-loaded scene or an
        // alert.
        Assert.True(RunUntil(() => Scene_Clan.Get() != null && Find<Scene_Clan>() != null && GameManager.Get().myPlayer.hasClan == hasClan && Shown() == ""));
    }

    [Fact]
    public void MyClanShowsItsMasterMembersAndLevel()
    {
        MakeClan("Hawks", "clanhank", "clanhugo");
        Enter("clanhank");
        OpenClan();
        Scene_Clan scene = Find<Scene_Clan>();
        Assert.Contains("Clanhank", scene.clanMasterName.text);
        // Two accounts were put in the clan, so the label must hold 2 followed by 10.
        Assert.Contains("2 10", scene.clanMemberCount.text);
        // Only cloned cells count, because the scene's template cell has no (Clone) suffix and
        // would add an extra name.
        Assert.Equal(new[] { "Clanhank", "Clanhugo" }, scene.GetComponentsInChildren<ClanMemberCell>().Where(c => c.gameObject.name.EndsWith("(Clone)")).Select(c => c.name.text));
        scene.OnClickNextClanLevelInfoButton();
        Assert.Equal("6 - 10", scene.clanLevelInfoLabel.text);
    }

    [Fact]
    public void CreatingAClanTakesItsPriceAndMakesThePlayerTheMaster()
    {
        Enter("clancleo");
        // 1500 is set before the scene opens and 500 is left after creating, so creation costs
        // 1000.
        lock (Lobby.Server) Account("clancleo").player.@private.gameMoney = 1500;
        OpenClan(false);
        Find<Scene_Clan>().OnCreateClan();
        Yes();
        // The name is typed into the second of the three alerts; the plain alerts before and after
        // it are confirmations.
        Yes("Ravens");
        Yes();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.isClanMaster));
        Assert.Equal("Ravens", GameManager.Get().myPlayer.tclan.name);
        Assert.Equal(500, GameManager.Get().myPlayer.tplayer.@private.gameMoney);
    }

    [Fact]
    public void ATakenClanNameIsRefused()
    {
        MakeClan("Owls", "clanolga");
        Enter("clanotto");
        lock (Lobby.Server) Account("clanotto").player.@private.gameMoney = 1500;
        OpenClan(false);
        Find<Scene_Clan>().OnCreateClan();
        Yes();
        Yes("Owls");
        Yes();
        // The refusal arrives as an alert text, after which the account has no clan and keeps its
        // full 1500, so the price is only taken on success.
        Assert.True(RunUntil(() => Shown().Contains("The name Owls is taken.")));
        Assert.Null(ClanOf("clanotto"));
        lock (Lobby.Server) Assert.Equal(1500, Account("clanotto").player.@private.gameMoney);
    }

    [Fact]
    public void AnInvitedPlayerAcceptsAndJoinsTheClan()
    {
        TClan clan = MakeClan("Inviters", "clanida");
        Enter("clanivan");
        Enter("clanida");
        OpenClan();
        Find<Scene_Clan>().OnClickInviteMember();
        Yes("Clanivan");
        // At first the invite is only a clan ID pending on the invitee's account. When the invitee
        // logs in next, the yes to the waiting alert makes the join.
        Assert.True(RunUntil(() => { lock (Lobby.Server) return Account("clanivan").clanInvites.Contains(clan.id); }));

        Enter("clanivan");
        Yes();
        Assert.True(RunUntil(() => ClanOf("clanivan") == clan));
    }

    [Fact]
    public void AMemberLeavesTheClan()
    {
        MakeClan("Larks", "clanlars", "clanlena");
        Enter("clanlena");
        OpenClan();
        Find<Scene_Clan>().OnClickLeaveClan();
        Yes();
        Assert.True(RunUntil(() => !GameManager.Get().myPlayer.hasClan));
        Assert.Null(ClanOf("clanlena"));
        // Once the player has no clan, the notice is no longer shown in the scene.
        Assert.False(Find<Scene_Clan>().clanNotice.gameObject.activeInHierarchy);
    }

    [Fact]
    public void DonatedMineralsRaiseTheClansLevelAndBoughtMembersItsLimit()
    {
        MakeClan("Doves", "clandora");
        Enter("clandora");
        lock (Lobby.Server) Account("clandora").player.@private.gameMoney = 1200;
        OpenClan();
        Find<Scene_Clan>().OnClickDonate();
        // With 1200 in hand and 1100 donated, the clan holds 1100 at level 2 and the player keeps
        // 100.
        Yes("1100");
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tclan.gameMoney == 1100));
        Assert.Equal(2, GameManager.Get().myPlayer.tclan.level);
        Assert.Equal(100, GameManager.Get().myPlayer.tplayer.@private.gameMoney);

        int members = GameManager.Get().myPlayer.tclan.maxPlayers;
        // 500 is set for the slot purchase; it is spent to 0 for five more slots, so five slots
        // cost 500.
        lock (Lobby.Server) Account("clandora").player.@private.gameMoney = 500;
        Find<Scene_Clan>().OnClickIncreaseMembers();
        Yes();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tclan.maxPlayers == members + 5));
        Assert.Equal(0, GameManager.Get().myPlayer.tplayer.@private.gameMoney);
    }

    [Fact]
    public void TheMasterChangesTheMarkTheNameAndTheNoticeButNotWithAFilteredWord()
    {
        TClan clan = MakeClan("Crows", "clanmark");
        Enter("clanmark");
        OpenClan();
        Scene_Clan scene = Find<Scene_Clan>();
        scene.OnClickSetClanMark();
        // The change with 0 and 1 is expected to make mark0ID 1 once the saved mark comes back
        // from the server.
        scene.OnClickClanMarkChange(0, 1);
        scene.OnClickSaveClanMark();
        Yes();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tclan.mark0ID == 1));

        scene.OnClickClanNameChange();
        Yes("Rooks");
        Yes();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tclan.name == "Rooks"));

        scene.clanCommentInput.value = "you idiot";
        scene.OnClickSetComment();
        // The filtered word is stopped before any frame runs, since its alert is read at once with
        // no wait.
        Assert.Contains("messageBox_checkBadWord", Shown());
        scene.clanCommentInput.value = "Meet at nine";
        scene.OnClickSetComment();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tclan.comment == "Meet at nine"));
        // The server's clan is the very object MakeClan returned, so its comment is read straight
        // from it.
        lock (Lobby.Server) Assert.Equal("Meet at nine", clan.comment);
    }

    // The master's member picker (sub-master or master): the member's cell ticked, OK, and its question answered.
    static void Pick(System.Action openPicker, string member)
    {
        openPicker();
        // Cells are found by their label, the prefix [1] followed by the nickname; the list may
        // fill in only after some frames, hence the wait.
        System.Func<Panel_FriendsClans_Cell> cell = () => Object.FindObjectsOfType<Panel_FriendsClans_Cell>().FirstOrDefault(c => c.GetComponentInChildren<UILabel>().text == "[1] " + member);
        Assert.True(RunUntil(() => cell() != null));
        cell().OnClickCell();
        cell().OnClickCell();
        Find<Panel_FriendsClans>().OnClickOK();
        Yes();
    }

    [Fact]
    public void TheMasterNamesASubMasterHandsTheClanOverAndTheNewMasterBansAndDisbands()
    {
        TClan clan = MakeClan("Swans", "clansam", "clansue", "clansid");
        Enter("clansam");
        OpenClan();
        Scene_Clan scene = Find<Scene_Clan>();
        Pick(scene.OnClickSetMemberAsSemiAdmin, "Clansue");
        // The picker stays open over a sub-master's answer, so it is cancelled before the next
        // pick.
        Find<Panel_FriendsClans>().OnClickCancel();
        Assert.True(RunUntil(() => Utility.IsSubOwner(Account("clansue").player.id, GameManager.Get().myPlayer.tclan)));

        Pick(scene.OnClickSetMemberAsAdmin, "Clansue");
        // The handover is checked on the server, where the clan's ownerID becomes the sub-master's
        // player ID.
        Assert.True(RunUntil(() => { lock (Lobby.Server) return clan.ownerID == Account("clansue").player.id; }));

        // The new master logs in anew, so the scene is opened again with its member cells rebuilt.
        Enter("clansue");
        OpenClan();
        scene = Find<Scene_Clan>();
        scene.GetComponentsInChildren<ClanMemberCell>().First(c => c.name.text == "Clansid").OnInfo();
        scene.OnClickBanPlayerFromInfo();
        Yes();
        Assert.True(RunUntil(() => ClanOf("clansid") == null));
        // The ban's answer is shown before the next tap.
        Assert.True(RunUntil(() => Shown().Contains("Clansid is banned.")));
        // Closing the ban answer makes the disband confirmation the next alert that Yes answers.
        Yes();
        scene.OnClickDestroyClan();
        Yes();
        Assert.True(RunUntil(() => !GameManager.Get().myPlayer.hasClan));
        // Disbanding removes the clan object from the server's clan table.
        lock (Lobby.Server) Assert.DoesNotContain(clan, Lobby.Server.clans.Values);
    }

    // The picker stays open over the answer; the sub-master is then demoted, not banned.
    [Fact]
    public void ASubMasterIsDemotedNotBanned()
    {
        MakeClan("Robins", "clanrob", "clanbea");
        Enter("clanrob");
        OpenClan();
        Scene_Clan scene = Find<Scene_Clan>();
        Pick(scene.OnClickSetMemberAsSemiAdmin, "Clanbea");
        Assert.True(RunUntil(() => Shown().Contains("Clanbea is a sub-master.")));
        Yes();
        // Half a second of frames lets the scene settle after the alert closes, before the member
        // cell is looked up.
        Run(0.5);
        scene.GetComponentsInChildren<ClanMemberCell>().First(c => c.name.text == "Clanbea").OnInfo();
        scene.OnClickBanPlayerFromInfo();
        Yes();
        // A ban tried on a sub-master only demotes: the answer names the account a member and it
        // keeps its clan.
        Assert.True(RunUntil(() => Shown().Contains("Clanbea is a member.")));
        Assert.NotNull(ClanOf("clanbea"));
    }

    [Fact]
    public void OnlyTheMasterMayDisband()
    {
        TClan clan = MakeClan("Terns", "clantom", "clantina");
        Enter("clantina");
        OpenClan();
        Find<Scene_Clan>().OnClickDestroyClan();
        // The member's disband tap is refused in the client with this alert, and half a second of
        // frames shows that no removal reaches the server.
        Assert.Contains("clan_msg01", Shown());
        Run(0.5);
        lock (Lobby.Server) Assert.Contains(clan, Lobby.Server.clans.Values);
    }
}
