using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static T Find<T>() where T : Component { return Object.FindObjectsOfType<T>().FirstOrDefault(); }

    // Runs frames (in real time, so the server's answers arrive) until the condition holds.
    static bool RunUntil(Func<bool> condition, double seconds = 15)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            Engine.Step();
            if (condition()) return true;
            Thread.Sleep(5);
        }
        return false;
    }

    static void Type(string field, string text)
    {
        Object.FindObjectsOfType<UnityEngine.UI.InputField>().First(f => f.name == field).text = text;
    }

    // One server stand-in for the process: the game's ServerManager reads its port once.
    static readonly int port = StartServer();

    static int StartServer()
    {
        int free = FreePort();
        new Thread(() => Program.Main(new[] { free.ToString() })) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", free.ToString());
        return free;
    }

    // The player's start: the first scene, then the login scene with its terms accepted.
    static void StartAtLogin(string dataFolder)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), dataFolder + "-" + port));
        Engine.Reset();
        Engine.Boot();
        Engine.Step();
        SceneManager.LoadScene("Login");
        Assert.True(RunUntil(() => Scene_Login.Get() != null && Find<Panel_Terms>() != null));
        Find<Panel_Terms>().OnClickTermAgree();
        Find<Panel_SNSLogin>().OnClick(4);
    }

    [Fact]
    public void SignUpThenLoginReachesTheLobbyWithTheServersNickname()
    {
        StartAtLogin("start-signup");
        Find<Panel_ZHLogin>().OnClickSignUp();
        Type("_id", "alice"); Type("_name", "Alice"); Type("_Email", "alice@example.com"); Type("_password", "pw1234"); Type("_confirmPassword", "pw1234");
        Find<Panel_ZHSignUp>().NameCheck();
        Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
        Find<Panel_ZHSignUp>().SignUp();

        Assert.True(RunUntil(() => Scene_Lobby.Get() != null && Find<Scene_Lobby>() != null, 30));
        Assert.Equal("Alice", GameManager.Get().myPlayer.tplayer.@public.name);
    }

    [Fact]
    public void AnUnknownAccountIsRefusedAndTheLoginSceneOpensAgain()
    {
        StartAtLogin("start-refused");
        Scene_Login first = Scene_Login.Get();
        Type("_id", "nobody"); Type("_password", "wrong");
        Find<Panel_ZHLogin>().OnClickLogin();

        Assert.True(RunUntil(() => Scene_Login.Get() != null && Scene_Login.Get() != first));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.Contains("127.0.0.1", ServerManager.Get().failedServerList);
    }
}
