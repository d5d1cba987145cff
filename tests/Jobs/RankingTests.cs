/*
 * Checks the ranking scene against the server's state. The test sets a level and a clan score on
 * the server under its lock, loads the scene, and reads what each tab lists through two helpers.
 * Both helpers read private fields of the cells by reflection from the first FreeWidthGridLayout
 * found, so they see whichever tab is showing when called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using lesiam;
using Xunit;
using static Lobby;

public class RankingTests
{
    // The name label of the list's first row of that kind.
    static string NameShown<T>() where T : RankingCellBase
    {
        // The field is declared on the base cell class, so one lookup serves every cell subclass.
        FieldInfo info = typeof(RankingCellBase).GetField("_name", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((UnityEngine.UI.Text)info.GetValue(Find<FreeWidthGridLayout>().GetComponentsInChildren<T>().First())).text;
    }

    // The rows the ranking list shows (each cell's entry).
    static List<RankingBase> Rows()
    {
        FieldInfo info = typeof(RankingCellBase).GetField("_rankingInfo", BindingFlags.NonPublic | BindingFlags.Instance);
        // Rows come in hierarchy order, so an index here is the row's place in the list.
        return Find<FreeWidthGridLayout>().GetComponentsInChildren<RankingCellBase>().Select(c => (RankingBase)info.GetValue(c)).ToList();
    }

    [Fact]
    public void TheLevelAndClanRankingsAreTheServersPlayersAndClansInOrder()
    {
        TClan clan = MakeClan("Rankers", "rankbob");
        lock (Lobby.Server)
        {
            Account("rankbob").player.@public.level = 90;
            clan.score = 1234;
        }
        Enter("rankann");
        lock (Lobby.Server) Account("rankann").player.@public.level = 80;

        AwesomeSceneManager.Get().Load("Scene_Ranking");
        Assert.True(RunUntil(() => Find<FreeWidthGridLayout>() != null && Rows().Count >= 2));
        List<string> names = Rows().Select(r => r.name).ToList();
        // Level 90 must rank above 80, and the names are shown with a capital first letter.
        Assert.True(names.IndexOf("Rankbob") < names.IndexOf("Rankann") && names.IndexOf("Rankann") >= 0);
        Assert.Equal(80, ((LevelRanking)Rows()[names.IndexOf("Rankann")]).level);
        // Kept to compare with the event tab's label below.
        string levelName = NameShown<RankingCellLevel>();

        Find<Scene_Ranking>().OnClickMenu((int)Scene_Ranking.Menu.CLAN_LADDER);
        Assert.True(RunUntil(() => Rows().Any(r => r.name == "Rankers")));
        Assert.Equal(1234, Rows().First(r => r.name == "Rankers").value);

        // An event row shows its level and name as a level row does.
        Find<Scene_Ranking>().OnClickMenu((int)Scene_Ranking.Menu.EVENT);
        Assert.True(RunUntil(() => Rows().Any(r => r is EventRanking)));
        Assert.Equal(levelName, NameShown<RankingCellEvent>());
    }
}
