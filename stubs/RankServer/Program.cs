// Stand-in for the game's ranking server: players kept in memory, ranked by Level (high first),
// then GameTime (low first); rank is 1-based. JSON over HTTP, listening on 127.0.0.1 only.
//   POST /upload {ID, Level, GameTime, DeadTimes} -> {self, ranking}   (stores or updates)
//   GET /player/{id} -> {self or null, ranking (0 when none)}
//   GET /topten -> [record, ...]      GET /count -> {count}
// Run: RankServer [--urls] [http://127.0.0.1:5180]
public static class RankServerApp
{
    public record Player(string ID, int Level, float GameTime, int DeadTimes);

    public static WebApplication Build(string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls("http://127.0.0.1:" + new Uri(url).Port);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        WebApplication app = builder.Build();
        Dictionary<string, Player> players = new Dictionary<string, Player>();
        List<Player> Ranked() => players.Values.OrderByDescending(p => p.Level).ThenBy(p => p.GameTime)
            .ThenBy(p => p.ID, StringComparer.Ordinal).ToList();
        object Answer(string id)
        {
            List<Player> ranked = Ranked();
            int i = ranked.FindIndex(p => p.ID == id);
            return new { self = i < 0 ? null : ranked[i], ranking = i + 1 };
        }
        app.MapPost("/upload", (Player p) =>
        {
            // A record needs a name to be ranked under.
            if (string.IsNullOrEmpty(p.ID)) return Results.BadRequest();
            lock (players) { players[p.ID] = p; return Results.Json(Answer(p.ID)); }
        });
        app.MapGet("/player/{id}", (string id) => { lock (players) return Answer(id); });
        app.MapGet("/topten", () => { lock (players) return Ranked().Take(10).ToList(); });
        app.MapGet("/count", () => { lock (players) return new { count = players.Count }; });
        return app;
    }

    public static void Main(string[] args)
    {
        string url = args.Length == 0 ? "http://127.0.0.1:5180" : args[args.Length - 1].Replace("--urls=", "");
        RankServerApp.Build(url).Run();
    }
}
