/*
 * Exercises the ranking feature end to end against a real in-process ranking server. Each test
 * instance builds and starts the server, points Config.ServerUrl at it and seeds ten players. It
 * then drives the register and rank screens or calls DataManager directly, stepping engine frames
 * with Until while the HTTP replies arrive. Upload and Held talk to the server directly to set up
 * and check its state, and Dispose stops the server and releases the client.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test runs its own ranking server on a free loopback port, seeded with p0..p9 (levels 20..11, time 100).</summary>
public class RankTests : GameTest, IDisposable
{
    /// <summary>
    /// Port 0 lets the OS choose a free port; the real address is only known from server.Urls after
    /// StartAsync.
    /// </summary>
    readonly WebApplication server = RankServerApp.Build("http://127.0.0.1:0");
    readonly HttpClient http = new HttpClient();
    /// <summary>
    /// Milliseconds the middleware waits before each upload; it is 0 while seeding and a test
    /// raises it to reorder replies.
    /// </summary>
    int delay;

    public RankTests()
    {
        // Registered before StartAsync because the pipeline is fixed once the server runs; delay
        // is read on every request, so raising it later still slows uploads.
        server.Use(async (c, next) => { if (c.Request.Path == "/upload") await Task.Delay(delay); await next(); });
        server.StartAsync().Wait();
        Config.ServerUrl = server.Urls.First() + "/";
        // Seeds p0 at level 20 down to p9 at level 11, all with time 100; the expected ranks below
        // rely on this.
        for (int i = 0; i < 10; i++) Upload("p" + i, 20 - i, 100);
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        http.Dispose();
    }

    /// <summary>
    /// .Result blocks, and EnsureSuccessStatusCode throws on a non-2xx reply, so a failed seed
    /// fails the constructor.
    /// </summary>
    void Upload(string id, int level, float time) =>
        http.PostAsJsonAsync(Config.ServerUrl + "upload", new { ID = id, Level = level, GameTime = time }).Result.EnsureSuccessStatusCode();

    /// <summary>
    /// A held player's JSON carries an ID key, and the reply for an unknown one lacks it.
    /// </summary>
    bool Held(string id) => http.GetStringAsync(Config.ServerUrl + "player/" + id).Result.Contains("\"ID\"");

    /// <summary>Frames, with real time for the replies, until the condition holds.</summary>
    static void Until(Func<bool> done)
    {
        // Up to 500 rounds of a 10 ms sleep plus one frame, about five seconds; the final Assert
        // turns a timeout into a failure.
        for (int i = 0; i < 500 && !done(); i++) { Thread.Sleep(10); Engine.Step(); }
        Assert.True(done());
    }

    static Text T(string path) => UIManager.Instance.transform.Find(path).GetComponent<Text>();
    /// <summary>
    /// Joins the ten labels path0..path9 with spaces, e.g. "RankUI/root/name" reads name0 to name9.
    /// </summary>
    static string Texts(string path) => string.Join(" ", Enumerable.Range(0, 10).Select(i => T(path + i).text));

    [Fact]
    public void Sign_up_refuses_empty_long_and_taken_names_then_saves_uploads_and_reopens_the_ranking()
    {
        StartGame();
        Click("StartUI/root/rank");
        Assert.True(UI<RegisterUI>(Config.UIPrefab.RegisterUI).gameObject.activeSelf);
        Assert.False(UI<RankUI>(Config.UIPrefab.RankUI).gameObject.activeSelf);
        Text name = T("RegisterUI/root/name"), hint = T("RegisterUI/root/hint");
        // Each pair is a refused name and the hint expected for it: empty, 20 characters, and p3,
        // which the seeding already holds.
        foreach (var (n, h) in new[] { ("", "不能为空"), (new string('a', 20), "少于20个字符"), ("p3", "已被注册") })
        {
            name.text = n;
            Click("RegisterUI/root/btnRegister");
            Until(() => hint.text == h);
        }
        // 19 characters is one under the refused length, so it must be accepted.
        string free = new string('b', 19);
        name.text = free;
        Click("RegisterUI/root/btnRegister");
        Until(() => hint.text == "registered successf");
        Assert.False(UIManager.Instance.transform.Find("RegisterUI/root/btnRegister").GetComponent<Button>().interactable);
        Assert.Equal(free, PlayerPrefs.GetString(Config.PlayerPrefs.PlayerName));
        Assert.True(Held(free));
        // Gives the register screen time to close before the ranking opens.
        Engine.Run(1.1f);
        Assert.Null(UI<RegisterUI>(Config.UIPrefab.RegisterUI));
        // The new player ranks after all ten seeded players, hence 11.
        Until(() => T("RankUI/root/SelfRank").text == "11");
        Assert.Equal(free, T("RankUI/root/SelfName").text);
        Until(() => T("RankUI/root/name0").text == "p0");
        NoErrors();
    }

    [Fact]
    public void Ranking_shows_own_name_level_rank_and_the_top_ten_and_close_hides_it()
    {
        Upload("Me", 15, 50);
        PlayerPrefs.SetString(Config.PlayerPrefs.PlayerName, "Me");
        PlayerPrefs.SetInt(Config.PlayerPrefs.PlayerLevel, 15);
        PlayerPrefs.SetFloat(Config.PlayerPrefs.GameTime, 50);
        StartGame();
        Click("StartUI/root/rank");
        // Me ties p5 on level 15 but wins on time 50 against 100, so ranks 6th; waiting for name0
        // as well ensures the list has arrived.
        Until(() => T("RankUI/root/SelfRank").text == "6" && T("RankUI/root/name0").text != "");
        Assert.Equal("Me", T("RankUI/root/SelfName").text);
        Assert.Equal("15", T("RankUI/root/SelfLevel").text);
        Assert.Equal("p0 p1 p2 p3 p4 Me p5 p6 p7 p8", Texts("RankUI/root/name"));
        // p9 drops out of the top ten once Me is inserted.
        Assert.Equal("20 19 18 17 16 15 15 14 13 12", Texts("RankUI/root/level"));
        Assert.Null(UI<RegisterUI>(Config.UIPrefab.RegisterUI));
        Click("RankUI/root/close");
        Assert.False(UI<RankUI>(Config.UIPrefab.RankUI).gameObject.activeSelf);
        NoErrors();
    }

    /// <summary>Uploads are slowed, so the lookup and the count answer before RankUI's own upload of "ghost" lands.</summary>
    [Fact]
    public void Unknown_stored_name_becomes_player_and_the_count_and_is_uploaded()
    {
        PlayerPrefs.SetString(Config.PlayerPrefs.PlayerName, "ghost");
        StartGame();
        // Set after StartGame so only RankUI's own upload is slowed, by 300 ms.
        delay = 300;
        Click("StartUI/root/rank");
        // Ten players are held and ghost is unknown, so the count yields the name player_10.
        Until(() => Held("player_10"));
        Assert.Equal("player_10", PlayerPrefs.GetString(Config.PlayerPrefs.PlayerName));
        NoErrors();
    }

    /// <summary>Higher level first, then lower time.</summary>
    [Theory]
    [InlineData("top", 21, 999, 1)]
    [InlineData("fast", 15, 50, 6)]
    [InlineData("slow", 15, 200, 7)]
    [InlineData("last", 0, 0, 11)]
    public void Server_ranks_by_level_then_time(string id, int level, float time, int rank)
    {
        // Trace: 21 beats p0's 20, so 1st; level 15 with time 50 precedes p5 (15, 100), so 6th;
        // time 200 follows p5, so 7th; level 0 trails all ten whatever its time, so 11th.
        var up = new LevelDataCallBack();
        DataManager.Instance.UpLoadLevelData(id, level, time, 0, up);
        Until(() => up.self != null);
        Assert.Equal((id, rank), (up.self.ID, up.ranking));
    }

    [Fact]
    public void Count_and_unknown_lookup_answer_and_an_unreachable_server_gives_count_minus_one()
    {
        var count = new CountDataCallBack();
        // Starts at -1 so that ranking == 0 proves the callback ran for the unknown ID.
        var none = new LevelDataCallBack { ranking = -1 };
        DataManager.Instance.GetLevelPlayerCount(count);
        DataManager.Instance.GetLevelByID("nobody", none);
        Until(() => count.count == 10 && none.ranking == 0);
        Assert.Null(none.self);
        // Nothing listens on loopback port 1, so the request fails, count becomes -1 and a warning
        // is logged.
        Config.ServerUrl = "http://127.0.0.1:1/";
        DataManager.Instance.GetLevelPlayerCount(count);
        Until(() => count.count == -1);
        Assert.Contains(Debug.lines, l => l.StartsWith("Warning: Ranking server request failed"));
    }
}
