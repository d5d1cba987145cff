/*
 * Drives the settings scene and checks where each option ends up. Sound, effect, shadow and
 * keyboard-chat choices land in PlayerPrefs and survive a second Enter. Privacy toggles are kept
 * on the server's account and override the client's flags at the next login. Coupons credit the
 * account once, and chat macros are saved and later sent from the game scene. OpenSettings needs
 * the player entered first, since with no settings scene up it goes through the lobby's top bar.
 * Newest drives the last instance FindObjectsOfType returns.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Lobby;
using Object = UnityEngine.Object;

public class SettingTests
{
    // From the lobby's top bar, or again from the settings themselves.
    static Scene_Setting OpenSettings()
    {
        Scene_Setting open = Scene_Setting.Get();
        if (open == null)
            Find<Topbar>().OnClickSetting();
        else
            AwesomeSceneManager.Get().Load("SceneName_Setting");
        // Comparing with the scene found before the call keeps this from returning the old
        // settings scene while a new one is loading.
        Assert.True(RunUntil(() => Scene_Setting.Get() != null && Scene_Setting.Get() != open));
        return Scene_Setting.Get();
    }

    static T Newest<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>().Last();
    }

    static void RedeemCoupon(string code)
    {
        Scene_Setting.Get().OnClickCoupon();
        Newest<Panel_Input_Alert>().text = code;
        // The text is set first, then onOK submits it; each line looks the panel up again.
        Newest<Panel_Input_Alert>().onOK();
    }

    [Fact]
    public void LocalOptionsAreKeptForASecondStartAndHighEndAsksToRestart()
    {
        Enter("optann");
        Scene_Setting scene = OpenSettings();
        Object.FindObjectsOfType<UISlider>().First(s => s.name == "_bgmSlider").value = 0.25f;
        // The slider value alone is not what the test checks; it calls the release handler and
        // then expects 0.25 in PlayerPrefs.
        scene.ReleaseBgmSlider();
        scene.OnFxMute();
        scene.OnHideShadowOn();
        scene.OnKeyboardChatOn();

        Enter("optann");
        // A second start's PlayerPrefs (read again from their file) hold what the game's start reads the options from.
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("BGMVolume"));
        // Muting effects stores 0, and the two On handlers store 1 each.
        Assert.Equal(new[] { 0, 1, 1 }, new[] { PlayerPrefs.GetInt("FX"), PlayerPrefs.GetInt("HideShadow"), PlayerPrefs.GetInt("KeyboardChat") });

        scene = OpenSettings();
        scene.OnHighEndOff();
        scene = OpenSettings();
        scene.OnHighEndOn();
        // The first popup's left button sets HighEnd. A second popup follows, and its left button
        // leads to the restart scene.
        Newest<Popup_TwoBtn>().OnClickLeftButton();
        Assert.True(GameManager.Get().HighEnd);
        Newest<Popup_TwoBtn>().OnClickLeftButton();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Scene_Restart"));
    }

    [Fact]
    public void PrivacyOptionsAreKeptByTheServerAndComeBackWithTheNextLogin()
    {
        Enter("optbob");
        Scene_Setting scene = OpenSettings();
        scene.OnInvitePushOff();
        scene.OnFriendRequestAllowOff();
        // Polled under the server lock because the server changes the account as the requests
        // arrive.
        Assert.True(RunUntil(() => { lock (Lobby.Server) return !Account("optbob").inviteRoomOption && !Account("optbob").addFriendOption; }));

        // As on another phone: the options kept here say otherwise.
        GameManager.Get().inviteRoomEnabled = true;
        // Setting both flags true stands for another device; the next login must bring back false
        // from the server's account.
        GameManager.Get().friendRequestEnabled = true;
        Enter("optbob");
        Assert.False(GameManager.Get().inviteRoomEnabled);
        Assert.False(GameManager.Get().friendRequestEnabled);
    }

    [Fact]
    public void ACouponCreditsThePlayerOnce()
    {
        Enter("optcat");
        OpenSettings();
        RedeemCoupon("WELCOME100");
        // The credit is 100 above the start balance. The coupon then stays listed on the account,
        // and that list is what makes a second use refused.
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.gameMoney == State.StartMinerals + 100));
        lock (Lobby.Server) Assert.Contains("WELCOME100", Account("optcat").coupons);
    }

    [Fact]
    public void AUsedOrUnknownCouponIsRefused()
    {
        Enter("optdan");
        // Listing the code on the account marks it used before the player tries it.
        lock (Lobby.Server) Account("optdan").coupons.Add("GAS50");
        OpenSettings();
        RedeemCoupon("GAS50");
        Assert.True(RunUntil(() => Newest<Panel_Alert>().messageLabel.text == "This coupon was already used."));
        RedeemCoupon("NOSUCH");
        Assert.True(RunUntil(() => Newest<Panel_Alert>().messageLabel.text == "Unknown coupon."));
        // Neither refusal changes cashMoney, which stays at StartGas.
        lock (Lobby.Server) Assert.Equal(State.StartGas, Account("optdan").player.@private.cashMoney);
    }

    [Fact]
    public void HelpLinksOpenTheSupportMailAndTheCommunityApps()
    {
        Enter("opteve");
        Scene_Setting scene = OpenSettings();
        // Printed captures the log, so the links are checked by what they print rather than by
        // opening anything.
        string printed = Printed(() =>
        {
            scene.OnClickEmail();
            scene.OnClickStory1();
        });
        Assert.Contains("OpenURL: mailto:", printed);
        Assert.Contains("Android: openApp(ui_story1_naver)", printed);
    }

    [Fact]
    public void ChatMacrosAreSavedAndShownAgainAfterASecondStart()
    {
        Enter("optfay");
        Scene_Setting scene = OpenSettings();
        scene.OnClickMacroSetting();
        scene.chatMacroSlotName.value = "Greetings";
        for (int i = 0; i < 3; i++)
            scene.chatMacros[i].value = "line " + i;
        scene.OnClickSaveMacro();

        Enter("optfay");
        scene = OpenSettings();
        scene.OnClickMacroSetting();
        Assert.Equal("Greetings", scene.chatMacroSlotName.value);
        Assert.Equal("line 2", scene.chatMacros[2].value);
    }

    // The macro panel closed on its last slot opens again on the first, with the next slot reachable.
    [Fact]
    public void TheMacroPanelOpensAgainOnItsFirstSlot()
    {
        // Set before Enter so the login brings it. Two Next clicks reach the last slot, where the
        // next button is disabled.
        lock (Lobby.Server) Account("optslot").player.@private.chatMacroSlotLevel = 2;
        Enter("optslot");
        Scene_Setting scene = OpenSettings();
        scene.OnClickMacroSetting();
        scene.OnClickNextMacroSlot();
        scene.OnClickNextMacroSlot();
        Assert.False(scene.nextSlotButton.isEnabled);
        scene.OnCloseChatMacro();
        scene.OnClickMacroSetting();
        Assert.True(scene.nextSlotButton.isEnabled);
    }

    [Fact]
    public void InARoomAMacroSendsItsLineOnceInTwoSecondsFromTheSlotShown()
    {
        Enter("optmac");
        // Raised after the first login, so it is the second Enter that brings slot level 1 to the
        // client.
        lock (Lobby.Server) Account("optmac").player.@private.chatMacroSlotLevel = 1;
        Enter("optmac");
        Scene_Setting scene = OpenSettings();
        scene.OnClickMacroSetting();
        scene.chatMacros[0].value = "hello all";
        // After Next, chatMacros[0] is the first line of the second slot, so "go left" does not
        // overwrite "hello all".
        scene.OnClickNextMacroSlot();
        scene.chatMacros[0].value = "go left";
        scene.OnClickSaveMacro();
        JoinByMode("optmac");
        Scene_Game game = Scene_Game.Get();
        // Two seconds since the player started, as the buttons count from 0.
        Assert.True(RunUntil(() => Time.time > 2));
        game.onClickMacro1();
        // This second press falls within two seconds of the first and sends nothing. The press
        // after the slot change sends that slot's first line, which gives exactly the two lines
        // checked below.
        game.onClickMacro1();
        game.OnClickNextMacroSlot();
        game.onClickMacro1();
        Run(1);
        // Only this player's chat lines are compared, in the order the server holds them.
        lock (Lobby.Server) Assert.Equal(new[] { "hello all", "go left" }, Lobby.Server.chats.Where(l => l.playerID == Account("optmac").player.id).Select(l => l.text));
    }
}
