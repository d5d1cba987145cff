/*
 * Drives the chat box of a logged-in player and checks both the server's chat log and what the
 * client shows. The tests cover lobby lines and their sixty-character cut, word filtering, the
 * megaphone's price and its daily warning, and a room report started from a password prompt. Say
 * sets the mode, fills the input and submits, so every line takes the same submit path as a typed
 * one. LastLine reads the server's log under its lock, and each test calls Enter first so the
 * player is in the lobby before anything is said.
 */
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class ChatTests
{
    static void Say(ChattingManager.Type mode, string text)
    {
        ChattingManager chat = ChattingManager.Get();
        chat.SetChattingMode(mode);
        chat.input.value = text;
        chat.OnSubmitChatting();
    }

    // The last line the server took from an ID.
    static Say LastLine(string id)
    {
        // Lines are matched by the account's player ID, and LastOrDefault gives null while that ID
        // has said nothing, which the waits below rely on.
        lock (Lobby.Server) return Lobby.Server.chats.LastOrDefault(line => line.playerID == Account(id).player.id);
    }

    [Fact]
    public void ALobbyLineGoesToThoseInTheLobbyAndIsCutAtSixtyCharacters()
    {
        Enter("chatann");
        // The line is seventy characters, ten over the cut, so both the client's report entry and
        // the server's stored line must be its first sixty.
        string line = new string('a', 70);
        Say(ChattingManager.Type.Room, line);
        Assert.True(RunUntil(() => GameManager.Get().reportChatObjects.Any(r => r.Name == "Chatann" && r.Text == line.Substring(0, 60))));
        Assert.Equal(line.Substring(0, 60), LastLine("chatann").text);
    }

    [Fact]
    public void AFilteredWordIsNotSent()
    {
        Enter("chatbo");
        Say(ChattingManager.Type.Room, "you idiot");
        Assert.True(RunUntil(() => LastLine("chatbo") != null));
        Assert.Equal("you *****", LastLine("chatbo").text);
    }

    [Fact]
    public void TheMegaphoneTakesItsPriceAndWarnsOnceADayWhenAsked()
    {
        Enter("chatmeg");
        // Ten cash money is set under the server's lock: one megaphone line leaves seven and a
        // second leaves four, so each costs three.
        lock (Lobby.Server) Account("chatmeg").player.@private.cashMoney = 10;
        // With the saved day deleted, the warning panel is there for the first megaphone line and
        // Single finds exactly one.
        PlayerPrefs.DeleteKey("Megaphone_No_Alert.DateTime");
        Say(ChattingManager.Type.Megaphone, "big news");
        Panel_MegaphoneAlert warning = Object.FindObjectsOfType<Panel_MegaphoneAlert>().Single();
        // The toggle is ticked before use, so the second megaphone line below goes out with no
        // panel to answer.
        warning.OnClickToggle();
        warning.OnClickUse();
        Assert.True(RunUntil(() => LastLine("chatmeg") != null && GameManager.Get().myPlayer.tplayer.@private.cashMoney == 7));
        Assert.Equal(3, LastLine("chatmeg").type);

        Say(ChattingManager.Type.Megaphone, "more news");
        // The first line is already recorded here, so LastLine is not null while this waits for
        // the newer text.
        Assert.True(RunUntil(() => LastLine("chatmeg").text == "more news"));
        lock (Lobby.Server) Assert.Equal(4, Account("chatmeg").player.@private.cashMoney);
    }

    // A room with a password is reported from its password alert.
    [Fact]
    public void ARoomIsReportedFromItsPasswordAlert()
    {
        using (var spam = new Second("chatspam"))
        {
            RoomCell cell = SecretRoomCell(spam, "chatrex", "pw");
            cell.onClickCell();
            Alert<Panel_PWInput_Alert>().OnClickReportBtn();
            Find<Panel_Report>().OnClickOk();
            Yes();
            // The wait ends only when the server holds a report for the cell's room from this
            // player's ID, and then the client must list the room as reported too.
            Assert.True(RunUntil(() => { lock (Lobby.Server) return Lobby.Server.roomReports.Any(r => r.roomID == cell.roomID && r.myUserID == Account("chatrex").player.id); }));
            Assert.Contains(cell.roomID, GameManager.Get().reportedRoom);
        }
    }
}
