/*
 * Walks the lab through its saved states against the server: a research, its end and the skin it
 * finds, an upgrade for minerals, buying the found skin, and a refused upgrade. Time passes by
 * setting the account's labUntil to now under the server's lock and reopening the lab. OpenLab
 * waits until the saved state is set to something other than NONE.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Lobby;

public class LabTests
{
    static void OpenLab()
    {
        AwesomeSceneManager.Get().Load("Scene_LabHome");
        Assert.True(RunUntil(() => Find<Scene_Lab>() != null && Scene_Lab.GetSavedState() != Scene_Lab.State.NONE));
    }

    [Fact]
    public void AResearchFindsASkinAndAnUpgradeForMineralsRaisesTheLevel()
    {
        Enter("labann");
        // 500 before the upgrade and 300 after it, so the upgrade costs 200.
        lock (Lobby.Server) Account("labann").player.@private.gameMoney = 500;
        OpenLab();
        // An immediate upgrade declined: the research after it is no upgrade.
        Find<Scene_Lab>().OnClickRightBtn();
        Alert<Panel_Alert>().onCancel();
        Find<Scene_Lab>().OnClickResearch();
        Assert.True(RunUntil(() => Scene_Lab.GetSavedState() == Scene_Lab.State.RESEARCHING));

        // The research time is over: the lab opened again shows its end, then the skin found.
        lock (Lobby.Server) Account("labann").labUntil = DateTime.Now;
        OpenLab();
        Assert.True(RunUntil(() => Scene_Lab.GetSavedState() == Scene_Lab.State.RESEARCH_END));
        Find<Scene_Lab>().OnClickResearch();
        Assert.True(RunUntil(() => Scene_Lab.GetSavedState() == Scene_Lab.State.WAITING));
        // The finished research leaves skin 301 recorded on the account's lab.
        lock (Lobby.Server) Assert.Equal(301, Account("labann").lab.itemID);

        Find<Scene_Lab>().OnClickLeftBtn();
        Alert<Panel_Alert>().onOK();
        Assert.True(RunUntil(() => Scene_Lab.GetSavedState() == Scene_Lab.State.UPGRADING));
        Assert.Equal(300, GameManager.Get().myPlayer.tplayer.@private.gameMoney);
        lock (Lobby.Server) Account("labann").labUntil = DateTime.Now;
        OpenLab();
        // The reopened lab shows Lv. 2 once the upgrade time is over, and the server's lab level
        // agrees.
        Assert.True(RunUntil(() => Find<Scene_Lab>().GetComponentsInChildren<UILabel>().Any(l => l.text == "Lv. 2")));
        lock (Lobby.Server) Assert.Equal(2, Account("labann").lab.level);
    }

    [Fact]
    public void TheResearchedSkinIsBoughtForGasAndKeptForGood()
    {
        Enter("labbob");
        lock (Lobby.Server)
        {
            Account account = Account("labbob");
            account.player.@private.cashMoney = 100;
            // The account starts as if a research had already found skin 301 and is waiting with
            // one minute left.
            account.lab.status = (int)Scene_Lab.State.WAITING;
            account.lab.itemID = 301;
            account.labUntil = DateTime.Now.AddMinutes(1);
        }
        OpenLab();
        Find<Scene_Lab>().OnClickBuySkin();
        Find<Panel_BuyInfSkin>().OnClickBuy();

        Assert.True(RunUntil(() => GameManager.Get().myPlayer.hasInfiniteItem(301)));
        Alert<Panel_Alert>("버킹에 성공 했습니다.");
        // 100 before and 50 after, so the skin costs 50.
        Assert.Equal(50, GameManager.Get().myPlayer.tplayer.@private.cashMoney);
        // Buying the skin puts the lab back in its default state on the server.
        lock (Lobby.Server) Assert.Equal((int)Scene_Lab.State.DEFAULT, Account("labbob").lab.status);
    }

    [Fact]
    public void AnUpgradeWithoutThePriceIsRefusedAndTheLabStaysAsItWas()
    {
        Enter("labcat");
        lock (Lobby.Server) Account("labcat").player.@private.cashMoney = 0;
        OpenLab();
        Find<Scene_Lab>().OnClickRightBtn();
        Alert<Panel_Alert>().onOK();

        // With no cash money the upgrade is refused, and the lab keeps level 1 and the default
        // state.
        Alert<Panel_Alert>("Not enough gas: 20 needed.");
        lock (Lobby.Server) Assert.Equal(1, Account("labcat").lab.level);
        Assert.Equal(Scene_Lab.State.DEFAULT, Scene_Lab.GetSavedState());
    }
}
