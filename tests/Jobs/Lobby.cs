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

// The player is one process with one engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one helper of the job tests: one server stand-in for the whole run (the game's ServerManager reads its port
// once), and the player's start up to the lobby, as the console drives it.
public static class Lobby
{
    public static readonly int port = StartServer();

    static int StartServer()
    {
        // A free port with the two after it free too: the server's second channel and its web pages take them.
        int free;
        do
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }
        while (!Free(free + 1) || !Free(free + 2));
        new Thread(() => Program.Main(new[] { free.ToString() })) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", free.ToString());
        Assert.True(SpinWait.SpinUntil(() => Program.handlers != null, 10000));
        return free;
    }

    static bool Free(int port)
    {
        try
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            listener.Stop();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    // The server's state; read it under lock (Server) while the player runs.
    public static State Server
    {
        get { return port > 0 ? Program.handlers.state : null; }
    }

    public static T Find<T>() where T : Component { return Object.FindObjectsOfType<T>().FirstOrDefault(); }

    // Runs frames (in real time, so the server's answers arrive) until the condition holds.
    public static bool RunUntil(Func<bool> condition, double seconds = 15)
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

    // Runs frames for a while (for what must not happen).
    public static void Run(double seconds)
    {
        RunUntil(() => false, seconds);
    }

    public static void Type(string field, string text)
    {
        Object.FindObjectsOfType<UnityEngine.UI.InputField>().First(f => f.name == field).text = text;
    }

    // The player's start with its own PlayerPrefs folder: the first scene, then the login scene with its terms
    // accepted and the ID panel open.
    public static void StartAtLogin(string player)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), player + "-" + port));
        Engine.Reset();
        Engine.Boot();
        Engine.Step();
        SceneManager.LoadScene("Login");
        Assert.True(RunUntil(() => Scene_Login.Get() != null && (Find<Panel_Terms>() != null || Find<Panel_SNSLogin>() != null)));
        if (Find<Panel_Terms>() != null)
            Find<Panel_Terms>().OnClickTermAgree();
        Find<Panel_SNSLogin>().OnClick(4);
    }

    // Signs up the ID (nickname = the ID with a capital) the first time, logs in the next times, and waits for the
    // lobby with its notices closed.
    public static void Enter(string id)
    {
        StartAtLogin(id);
        bool known;
        lock (Server) known = Server.accounts.ContainsKey(id);
        if (known)
        {
            Type("_id", id); Type("_password", "pw1234");
            Find<Panel_ZHLogin>().OnClickLogin();
        }
        else
        {
            Find<Panel_ZHLogin>().OnClickSignUp();
            Type("_id", id); Type("_name", char.ToUpper(id[0]) + id.Substring(1)); Type("_Email", id + "@example.com");
            Type("_password", "pw1234"); Type("_confirmPassword", "pw1234");
            Find<Panel_ZHSignUp>().NameCheck();
            Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
            Find<Panel_ZHSignUp>().SignUp();
        }
        Assert.True(RunUntil(() => Scene_Lobby.Get() != null && Find<Scene_Lobby>() != null && (Find<Scene_Notice>() != null || GameManager.Get().skipNotice), 30));
        if (Find<Scene_Notice>() != null)
            Find<Scene_Notice>().OnContinue();
        Assert.True(RunUntil(() => Find<Scene_Notice>() == null));
    }

    // The server's account of an ID.
    public static Account Account(string id)
    {
        lock (Server) return Server.accounts[id];
    }
}
