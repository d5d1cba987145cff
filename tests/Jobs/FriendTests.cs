/*
 * Drives the friend scene and the lobby's best-friend panel for two accounts that take turns on
 * the one player: one logs in and acts, then the other logs in to answer. The server's accounts
 * are read under its lock to check what was stored. OpenFriends loads the scene and waits until no
 * alert is open. Cell picks the newest cloned cell of a type, skipping the scene's template cells.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Lobby;

public class FriendTests
{
    static Scene_Friend OpenFriends()
    {
        AwesomeSceneManager.Get().Load("Scene_Friend");
        Assert.True(RunUntil(() => Find<Scene_Friend>() != null && Shown() == ""));
        return Find<Scene_Friend>();
    }

    static T Cell<T>() where T : Component
    {
        // Null while the list has not filled yet; callers wait on that before using the cell.
        return Object.FindObjectsOfType<T>().LastOrDefault(c => c.gameObject.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void AFriendRequestByNameIsAcceptedByTheOtherAccount()
    {
        // The target account is made on the server only, so the name lookup has someone to find
        // without a login.
        Account("frijo");
        Enter("friann");
        OpenFriends().OnClickAddByName();
        Yes("Frijo");
        Assert.True(RunUntil(() => Shown().Contains("A friend request went to Frijo.")));

        Enter("frijo");
        Scene_Friend scene = OpenFriends();
        scene.OnFriendRequestListMenu();
        Assert.True(RunUntil(() => Cell<FriendRequestCell>() != null));
        // The request cell's label is the sender's nickname after the [1] prefix.
        Assert.Equal("[1] Friann", Cell<FriendRequestCell>().name.text);
        Cell<FriendRequestCell>().OnAccept();
        // Accepting must both show the alert and put the sender in the client's list as a mutual
        // friend (biFriend).
        Assert.True(RunUntil(() => Shown().Contains("You and Friann are friends.") && GameManager.Get().myPlayer.tfriends.Any(f => f.name == "Friann" && f.friend.biFriend)));
    }

    [Fact]
    public void AnUnknownFriendNameIsRefused()
    {
        Enter("frinell");
        OpenFriends().OnClickAddByName();
        Yes("Nobody");
        Assert.True(RunUntil(() => Shown().Contains("No such player.")));
        // A refused name adds nothing to the server's friend list.
        lock (Lobby.Server) Assert.Empty(Account("frinell").friends);
    }

    [Fact]
    public void TheListSavesMyWordNamesWhoBroughtMeAndDeletesAFriend()
    {
        MakeFriends("frilea", "frimo", true);
        Enter("frilea");
        Scene_Friend scene = OpenFriends();
        Assert.True(RunUntil(() => Cell<FriendMemberCell>() != null));
        scene.friendOneMadiInput.value = "Hello friends";
        scene.OnClickSaveComment();
        Yes();
        scene.friendRecommendInput.value = "frimo";
        scene.onRecommendFriend();
        Yes();
        // Both values are read from the server: the saved comment and the ID typed as the
        // recommender.
        lock (Lobby.Server) Assert.Equal(new[] { "Hello friends", "frimo" }, new[] { Account("frilea").friendComment, Account("frilea").recommendedBy });

        Cell<FriendMemberCell>().OnInfo();
        Assert.Equal("Frimo", scene.friendInfo.myName.text);
        scene.OnClickDeleteFriend();
        Yes();
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tfriends.Count == 0));
        // Deleting removes the link on the other side as well: frimo's list, filled by the mutual
        // MakeFriends, is empty.
        lock (Lobby.Server) Assert.Empty(Account("frimo").friends);
    }

    // The other side answers the pick's post: no (the pick is dropped), then yes to a second pick (both are linked).
    [Fact]
    public void APickedBestFriendAnswersNoThenYes()
    {
        MakeFriends("fribea", "fricy", true);
        // The first pass answers no and the second yes; each pass picks anew, and after either
        // answer the server must hold no type 7 post for fricy.
        foreach (bool yes in new[] { false, true })
        {
            Enter("fribea");
            // The picker offers the friend list as the friend scene fetched it.
            OpenFriends();
            AwesomeSceneManager.Get().LoadLobby(false);
            Assert.True(RunUntil(() => Find<Scene_Lobby>() != null && Find<Panel_BestFriend>() != null));
            Find<Panel_BestFriend>().ShowSelectBestFriend();
            Assert.True(RunUntil(() => Cell<SelectBestFriendTargetCell>() != null));
            Assert.Equal("Fricy", Cell<SelectBestFriendTargetCell>().name.text);
            Cell<SelectBestFriendTargetCell>().PostSelect();
            Assert.True(RunUntil(() => { lock (Lobby.Server) return Account("fricy").posts.Any(p => p.type == 7 && p.fromPlayerName == "Fribea"); }));

            Enter("fricy");
            Find<Scene_Lobby>().OnClickPostBox();
            Assert.True(RunUntil(() => Object.FindObjectsOfType<PostBoxCell>().Any(c => c.post?.type == 7)));
            Object.FindObjectsOfType<PostBoxCell>().First(c => c.post?.type == 7).OnGet();
            Assert.True(RunUntil(() => Shown() == "common.alert.get_heart"));
            // No goes through the cloned alert's cancel handler, and yes through Yes.
            if (yes) Yes(); else Object.FindObjectsOfType<Panel_Alert>().Single(a => a.name.EndsWith("(Clone)")).onCancel();
            Assert.True(RunUntil(() => { lock (Lobby.Server) return !Account("fricy").posts.Any(p => p.type == 7); }));
        }
        // After the yes pass the player is still logged in as fricy, whose lobby shows the link
        // registered with Fribea; fribea then logs in and must see Fricy.
        Assert.True(RunUntil(() => Find<Scene_Lobby>().bestFriendState == Constants.BestFriendState.Registered));
        Assert.Equal("Fribea", GameManager.Get().myPlayer.tplayer.@private.bestFriendName);
        Enter("fribea");
        Assert.Equal(Constants.BestFriendState.Registered, Find<Scene_Lobby>().bestFriendState);
        Assert.Equal("Fricy", GameManager.Get().myPlayer.tplayer.@private.bestFriendName);
    }
}
