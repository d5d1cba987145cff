using System;
using UnityEngine;
using Xunit;
using static Lobby;

// Jobs A2-A6, B1-B3, O1-O2, P1, Q1-Q2: the other ways in, channels, leaving, notices, prompts, posts, emblems and events.
public class AccountTests
{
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
        Environment.SetEnvironmentVariable("GPGS_USER_ID", "accgpgs");
        Environment.SetEnvironmentVariable("GPGS_USER_EMAIL", "accgpgs@example.com");
        try
        {
            StartAtSNSLogin("accgpgs");
            Find<Panel_SNSLogin>().OnClick(2);
            Assert.True(RunUntil(() => Find<Panel_SNSSignUp>() != null));
            Type("_nicknameField", "Gpgsgina");
            Find<Panel_SNSSignUp>().OnCheckNickname();
            Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
            Find<Panel_SNSSignUp>().OnSignup();
            Assert.True(RunUntil(InLobby, 30));
            Assert.Equal("Gpgsgina", GameManager.Get().myPlayer.tplayer.@public.name);
            Assert.Equal(1, Account("accgpgs").accountType);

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
        string queried;
        lock (Lobby.Server) queried = Lobby.Server.queriedAccount;
        Find<Panel_SNSLogin>().OnClick(0);
        Run(1);
        Assert.NotNull(Find<Panel_SNSLogin>());
        Assert.Null(Find<Panel_SNSSignUp>());
        Assert.False(Scene_Login.Get().isLoading());
        lock (Lobby.Server) Assert.Equal(queried, Lobby.Server.queriedAccount);
    }

    [Fact]
    public void AGuestSignsUpTheFirstTimeAndLogsInTheNext()
    {
        StartAtSNSLogin("accguest");
        Find<Panel_SNSLogin>().OnClick(5);
        Assert.True(RunUntil(InLobby, 30));
        string id = AndroidManager.GenerateDeviceUniqueIdentifier(false);
        Assert.Equal(4, Account(id).accountType);

        StartAtSNSLogin("accguest");
        Find<Panel_SNSLogin>().OnClick(5);
        Assert.True(RunUntil(InLobby, 30));
        Assert.Equal(Account(id).player.id, GameManager.Get().myPlayer.tplayer.id);
    }

    // The lobby's channel button, a tap on the channel's cell, then the panel's login button.
    static void ChangeChannel(int channel)
    {
        Find<Scene_Lobby>().OnClickChangeChannel();
        UnityEngine.Object.FindObjectsOfType<ChannelCell>()[channel - 1].OnClickCell();
        Find<Panel_ChangeChannel>().OnClickLogin();
    }

    static string Label(string name)
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.name == name).text;
    }

    [Fact]
    public void ChangingChannelLogsInOnTheOtherChannel()
    {
        Enter("accchannel");
        Assert.True(RunUntil(() => ChangeChannelManager.channelMoveCoolTime < 0f));
        ChangeChannel(2);
        Assert.True(RunUntil(() => GameManager.Get().channel.serverID == 2));
        Assert.Equal("Channel 2", Label("_channelLabel"));
        lock (Lobby.Server) Assert.Equal(2, Program.handlers.ConnectionOf(Account("accchannel")).channel);
    }

    [Fact]
    public void AChannelChangeDuringTheCoolDownIsRefused()
    {
        Enter("acccool");
        Assert.True(RunUntil(() => ChangeChannelManager.channelMoveCoolTime < 0f));
        ChangeChannel(2);
        Assert.True(RunUntil(() => GameManager.Get().channel.serverID == 2));
        ChangeChannel(1);
        Run(0.5);
        Assert.Equal(2, GameManager.Get().channel.serverID);
        Assert.Equal("cannot_connect_server", Find<Panel_Alert>().messageLabel.text);
        lock (Lobby.Server) Assert.Equal(2, Program.handlers.ConnectionOf(Account("acccool")).channel);
    }
}
