using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using lesiam;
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

    // What the player prints to its console while the steps run.
    public static string Printed(Action steps)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            steps();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    // A tap on a button wired to the handler, then a frame: what the handler throws fails the test.
    public static void Tap(Action handler)
    {
        handler();
        Engine.Step();
    }

    // The newest open alert of the type (showing that text), once it is there.
    public static T Alert<T>(string message = null) where T : Panel_Alert
    {
        T alert = null;
        Assert.True(RunUntil(() => (alert = Object.FindObjectsOfType<T>().LastOrDefault(a => a.isActiveAndEnabled && (message == null || a.messageLabel.text == message))) != null), "no alert " + message);
        return alert;
    }

    // The newest open alert, answered yes (or OK), with TEXT typed first when it is an input alert (the prefab's clones;
    // a scene's own blank alert fields are not among them).
    public static void Yes(string text = null)
    {
        Func<Panel_Alert> open = () => Object.FindObjectsOfType<Panel_Alert>().LastOrDefault(a => a.name.EndsWith("(Clone)") && !a.IsLoading);
        Assert.True(RunUntil(() => open() != null));
        if (text != null)
            ((Panel_Input_Alert)open()).text = text;
        Panel_Alert alert = open();
        alert.onOK();
        // It closes with its tweens: the next answer is for another alert.
        Assert.True(RunUntil(() => alert == null));
    }

    // The text of every open alert.
    public static string Shown()
    {
        return string.Join("|", Object.FindObjectsOfType<Panel_Alert>().Where(a => a.name.EndsWith("(Clone)")).Select(a => a.messageLabel.text));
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
            Type("_id", id); Type("_name", Nickname(id)); Type("_Email", id + "@example.com");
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

    // The server's account of an ID, made there (the nickname is the ID with a capital) when the ID is new: the other
    // side of a job.
    public static Account Account(string id)
    {
        lock (Server) return Server.accounts.ContainsKey(id) ? Server.accounts[id] : Server.Create(id, "pw1234", 0, Nickname(id));
    }

    static string Nickname(string id)
    {
        return char.ToUpper(id[0]) + id.Substring(1);
    }

    // The lobby's channel button, a tap on the channel's cell, then the panel's login button.
    public static void ChangeChannel(int channel)
    {
        Find<Scene_Lobby>().OnClickChangeChannel();
        Object.FindObjectsOfType<ChannelCell>()[channel - 1].OnClickCell();
        Find<Panel_ChangeChannel>().OnClickLogin();
    }

    public static Scene_Game Game { get { return Scene_Game.Get(); } }

    // The player joins a room of the mode from the lobby's mode list (its master, when it is new) and stands in its
    // waiting room.
    public static GameRoom JoinByMode(string id, int mode = 21)
    {
        Enter(id);
        return PickMode(id, mode);
    }

    // In the lobby, a tap on the mode's cell: the player joins a room of the mode.
    public static GameRoom PickMode(string id, int mode)
    {
        Scene_Lobby.Get().OnClickInfoCell(mode);
        Assert.True(RunUntil(() => Game != null && Game.player != null && Game.player.id != 0, 20));
        lock (Server) return Account(id).room;
    }

    // Holds a way button until the condition holds.
    public static void Walk(int key, Func<bool> until)
    {
        Engine.touching = true;
        Game.OnPressWayButton(key);
        Assert.True(RunUntil(until));
        Game.OnReleaseWayButton(key);
        Engine.touching = false;
    }

    // The skills the game scene's buttons hold.
    public static int[] SkillButtons()
    {
        var skills = (ResourceSkill[])typeof(Scene_Game).GetField("skills", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        return skills.Select(s => s == null ? 0 : s.id).ToArray();
    }

    // A room of the mode made by a second player, its master.
    public static GameRoom RoomOf(Second master, int mode = 21)
    {
        GameRoom room;
        lock (Server) room = Server.MakeRoom(mode, master.account.player.@public.name);
        master.Join(room.troom.id);
        return room;
    }

    // A second player's room with a password (the operator's line), in the room list of the player, who enters.
    public static RoomCell SecretRoomCell(Second master, string id, string password)
    {
        GameRoom room = RoomOf(master);
        Program.handlers.Command("secret " + room.troom.id + " " + password);
        Enter(id);
        Scene_Lobby.Get().OnClickTab(0);
        RoomCell cell = null;
        Assert.True(RunUntil(() => (cell = Object.FindObjectsOfType<RoomCell>().FirstOrDefault(r => r.roomID == room.troom.id)) != null));
        return cell;
    }

    // Accounts made on the server for the other side of a job, the first on the second's list (and back when mutual).
    public static void MakeFriends(string id, string other, bool mutual = true)
    {
        lock (Server)
        {
            if (!Account(id).friends.Contains(Account(other).player.id))
                Account(id).friends.Add(Account(other).player.id);
            if (mutual && !Account(other).friends.Contains(Account(id).player.id))
                Account(other).friends.Add(Account(id).player.id);
        }
    }

    // A clan made on the server for the test to start from, with its master and members (accounts made there too).
    public static TClan MakeClan(string name, string master, params string[] members)
    {
        lock (Server)
        {
            TClan clan = Server.ClanOf(Account(master)) ?? Server.CreateClan(name, Account(master));
            foreach (string id in members.Where(id => Server.ClanOf(Account(id)) == null))
                Server.JoinClan(clan, Account(id), 0);
            return clan;
        }
    }
}
