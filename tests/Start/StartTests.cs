/*
 * Runs the start flow against a server at 127.0.0.1. The three tests cover signing up and reaching
 * the lobby, logging in twice with the same account, and being refused with an unknown one. Each
 * test waits on scene objects to appear rather than on fixed delays.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;
using static Lobby;

public class StartTests
{
    [Fact]
    public void SignUpThenLoginReachesTheLobbyWithTheServersNickname()
    {
        StartAtLogin("start-signup");
        Find<Panel_ZHLogin>().OnClickSignUp();
        Type("_id", "alice"); Type("_name", "Alice"); Type("_Email", "alice@example.com"); Type("_password", "pw1234"); Type("_confirmPassword", "pw1234");
        Find<Panel_ZHSignUp>().NameCheck();
        // SignUp is called only after the name check has marked the name as checked.
        Assert.True(RunUntil(() => Scene_Login.Get().nameChecked));
        Find<Panel_ZHSignUp>().SignUp();

        Assert.True(RunUntil(() => Scene_Lobby.Get() != null && Find<Scene_Lobby>() != null, 30));
        // The lobby shows the name typed at sign-up.
        Assert.Equal("Alice", GameManager.Get().myPlayer.tplayer.@public.name);
    }

    [Fact]
    public void ASecondStartLogsInWithTheSameIDAndPassword()
    {
        Enter("carol");
        long id = GameManager.Get().myPlayer.tplayer.id;
        Enter("carol");
        Assert.Equal(id, GameManager.Get().myPlayer.tplayer.id);
        // The last id is kept in PlayerPrefs under g_LastId.
        Assert.Equal("carol", UnityEngine.PlayerPrefs.GetString("g_LastId"));
    }

    [Fact]
    public void AnUnknownAccountIsRefusedAndTheLoginSceneOpensAgain()
    {
        StartAtLogin("start-refused");
        Scene_Login first = Scene_Login.Get();
        Type("_id", "nobody"); Type("_password", "wrong");
        Find<Panel_ZHLogin>().OnClickLogin();

        // A different Scene_Login instance shows that the login scene was loaded again, not just
        // left open.
        Assert.True(RunUntil(() => Scene_Login.Get() != null && Scene_Login.Get() != first));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        // The refused server's address is recorded in the failed server list.
        Assert.Contains("127.0.0.1", ServerManager.Get().failedServerList);
    }
}
