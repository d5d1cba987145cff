// Stand-in for the game server: rankings (web pages), the lab, privacy options and coupons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using lesiam;

public partial class Handlers
{
    // Ranking types (Scene_Ranking.RankingType) whose pages this server computes from its players and clans.
    private const int LEVEL_RANKING = 0, PERSONAL_LADDER_RANKING = 4, CLAN_LADDER_RANKING = 5, EVENT_RANKING = 20000;
    // The story episodes this server offers (StoryModeConstants: stage 0, normal and hard): Defense2 EP1-3, Heroes EP1.
    private static readonly int[] StoryModes = { 909, 914, 919, 925, 931, 936, 941, 945 };

    partial void AddOptionRoutes()
    {
    }

    // The web pages (Constants.COUNTRY_PLAYERS_WEBSITE_JSON, COUNTRY_CLANS_WEBSITE_JSON) on 127.0.0.1:port.
    public void ServeWeb(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("web pages on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string page;
            lock (_state)
                page = WebPage(context.Request.Url.AbsolutePath);
            Console.WriteLine("web GET " + context.Request.Url.AbsolutePath + " -> " + (page == null ? "404" : page.Length + " chars"));
            context.Response.StatusCode = page == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(page ?? "Not Found");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    // "/ranking/{nation}/{players|clans}_{type}_{nation}/" with an optional "month_winner"; null for no such page.
    private string WebPage(string path)
    {
        string[] parts = path.Trim('/').Split('/');
        if (parts.Length < 3 || parts.Length > 4 || parts[0] != "ranking")
            return null;
        string[] page = parts[2].Split('_');
        int type;
        if (page.Length != 3 || !int.TryParse(page[1], out type))
            return null;
        if (parts.Length == 4)
            // No month's winner is kept.
            return parts[3] == "month_winner" ? "null" : null;
        List<TPlayer> players = _state.accounts.Values.Select(a => a.player).ToList();
        if (page[0] == "clans")
            return type == CLAN_LADDER_RANKING ? Ranked(_state.clans.Values.OrderByDescending(c => c.score),
                (c, rank) => new { rank, name = c.name, value = c.score, c.score, clan_id = c.id, c.mark0ID, mark0Color = c.mark0Color.ToString(), c.mark1ID, mark1Color = c.mark1Color.ToString() }) : null;
        if (page[0] != "players")
            return null;
        switch (type)
        {
        case LEVEL_RANKING:
            return Ranked(players.OrderByDescending(p => p.@public.level).ThenByDescending(p => p.@private.exp),
                (p, rank) => new { rank, name = p.@public.name, value = p.@private.exp, p.@public.level, p.@private.exp });
        case PERSONAL_LADDER_RANKING:
            return Ranked(players.OrderByDescending(p => p.@public.ladder.currentLadderScore),
                (p, rank) => new { rank, name = p.@public.name, value = p.@public.ladder.currentLadderScore, p.@public.level, player_id = p.id });
        case EVENT_RANKING:
            return Ranked(players.OrderByDescending(p => p.@private.eventValue),
                (p, rank) => new { rank, name = p.@public.name, value = p.@private.eventValue, p.@public.level, player_id = p.id });
        default:
            // The story modes' records are not kept: an empty list.
            return "[]";
        }
    }

    private static string Ranked<T>(IEnumerable<T> ordered, Func<T, int, object> row)
    {
        return JsonSerializer.Serialize(ordered.Select((x, i) => row(x, i + 1)).ToList());
    }
}
