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
using Xunit.Abstractions;
using Object = UnityEngine.Object;

public class StartTests
{
    readonly ITestOutputHelper output;

    public StartTests(ITestOutputHelper output) { this.output = output; }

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

    [Fact]
    public void SignUpThenLoginReachesTheLobbyWithTheServersNickname()
    {
        int port = FreePort();
        new Thread(() => Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "start-test-" + port));
        Engine.Reset();
        Engine.Boot();
        Engine.Step();
        SceneManager.LoadScene("Login");
        Assert.True(RunUntil(() => Scene_Login.Get() != null && Find<Panel_Terms>() != null));

        Find<Panel_Terms>().OnClickTermAgree();
        Find<Panel_SNSLogin>().OnClick(4);
        Find<Panel_ZHLogin>().OnClickSignUp();
        Type("_id", "alice"); Type("_name", "Alice"); Type("_Email", "alice@example.com"); Type("_password", "pw1234"); Type("_confirmPassword", "pw1234");
        Find<Panel_ZHSignUp>().NameCheck();
        Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
        Find<Panel_ZHSignUp>().SignUp();

        Assert.True(RunUntil(() => Scene_Lobby.Get() != null, 30));
        Assert.Equal("Alice", GameManager.Get().myPlayer.tplayer.@public.name);
    }
}
