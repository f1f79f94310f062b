/*
 * Drives the mission list and the rating prompt through the game scene. FlyUntil plays for real
 * after a single tap and steps frames until a condition holds. CheckMission instead seeds the
 * three mission counters in PlayerPrefs and calls LevelManager.CheckMission on a chosen level.
 * Stars opens the prompt by flight and picks a star. Away fakes time spent outside the app by
 * rewriting the prompt's private pauseTime between a pause and a resume.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    const string G = Config.UIPrefab.GreatUI;
    static MissionUI MUI => UI<MissionUI>(Config.UIPrefab.MissionUI);
    /// <summary>
    /// The indexer throws when the list has no entry of that type, so tests that expect an entry to
    /// be gone use ContainsKey.
    /// </summary>
    static Mission Entry(MissionType t) => MUI.dic_mission[t];
    static int Pref(string k) => PlayerPrefs.GetInt(k);

    static GameManager FlyUntil(Func<bool> done)
    {
        var gm = StartGame();
        Play(1);
        // One tap on the left of the screen at x 100, the same tap the play tests use to steer
        // left.
        Engine.Tap(100, 900);
        // If the condition never holds, the loop stops after 9000 frames, and the caller's
        // assertions fail instead of hanging.
        for (int i = 0; i < 9000 && !done(); i++) Engine.Step();
        return gm;
    }

    static GreatUI Stars(int n)
    {
        FlyUntil(() => UI<GreatUI>(G) != null);
        Click("GreatUI/root/star" + n);
        // Gives the prompt 1.5 s to react; the UI lookup that follows is null if the prompt has
        // closed.
        Engine.Run(1.5f);
        return UI<GreatUI>(G);
    }

    // Coins seen flying under GameUI over the next s seconds.
    static int Coins(float s)
    {
        // A set counts each coin object once, although it is seen in many frames.
        var seen = new HashSet<Transform>();
        // Assumes 60 frames a second: 3.5 s gives 210 steps.
        for (int i = 0; i < s * 60; i++)
        {
            Engine.Step();
            foreach (Transform c in UIManager.Instance.transform.Find("GameUI/root"))
                if (c.name == "coin(Clone)") seen.Add(c);
        }
        return seen.Count;
    }

    static GameManager CheckMission(int level, int count, int crossType = 0, int levelType = 0)
    {
        var gm = StartGame();
        PlayerPrefs.SetInt(Config.Mission.CrossLevelCountDontDead, count);
        PlayerPrefs.SetInt(Config.Mission.CrossLevelDontDeadTypeIndex, crossType);
        PlayerPrefs.SetInt(Config.Mission.PlayerLevelTypeIndex, levelType);
        gm.levelManager.currLevelIndex = level;
        // CheckMission reads the counters seeded above for the level index set here.
        gm.levelManager.CheckMission();
        return gm;
    }

    [Fact]
    public void Five_clears_in_a_row_open_the_missions_with_that_entry_claimable()
    {
        var gm = FlyUntil(() => MUI != null);
        Assert.Equal(5, gm.levelManager.currLevelIndex);
        // After five clears the index has moved to 5, and the highest level crossed is 4.
        Assert.Equal(4, Pref(Config.Mission.CrossHighestLevel));
        Assert.True(MUI.gameObject.activeSelf);
        Assert.True(Entry(MissionType.CrossLevelDontDeadType).btMission.interactable);
        Assert.False(Entry(MissionType.PlayerLevelType).btMission.interactable);
        Assert.False(Entry(MissionType.ShareType).btMission.interactable);
        // Firing moves the cross-level type index from 0 to 1.
        Assert.Equal(1, Pref(Config.Mission.CrossLevelDontDeadTypeIndex));
        NoErrors();
    }

    [Fact]
    public void Claiming_flies_six_coins_adds_the_money_and_refreshes_the_list()
    {
        var gm = CheckMission(4, 4);
        var e = Entry(MissionType.CrossLevelDontDeadType);
        Assert.Equal("50", e.transform.Find("money").GetComponent<UnityEngine.UI.Text>().text);
        e.btMission.Click();
        // Six coin objects fly, while the gold rises by the listed 50.
        Assert.Equal(6, Coins(3.5f));
        Assert.Equal(50, gm.Gold);
        // Unity's bool conversion is false for a destroyed object, so the claimed entry has been
        // destroyed.
        Assert.False(e);
        var next = Entry(MissionType.CrossLevelDontDeadType);
        Assert.Equal("100", next.transform.Find("money").GetComponent<UnityEngine.UI.Text>().text);
        // The next entry pays 100 but is not yet claimable.
        Assert.False(next.btMission.interactable);
        NoErrors();
    }

    [Fact]
    public void The_last_cross_level_mission_pays_once_and_does_not_come_back()
    {
        // Count 9 with type 1 reaches that type's threshold. The first claim brings the gold to
        // 100, the second to 250, and after Hide and Show the type has no entry left.
        var gm = CheckMission(1, 9, 1);
        Entry(MissionType.CrossLevelDontDeadType).btMission.Click();
        Engine.Run(3);
        Assert.Equal(100, gm.Gold);
        Entry(MissionType.CrossLevelDontDeadType).btMission.Click();
        Engine.Run(3);
        Assert.Equal(250, gm.Gold);
        MUI.Hide();
        MUI.Show();
        Assert.False(MUI.dic_mission.ContainsKey(MissionType.CrossLevelDontDeadType));
        Assert.Equal(2, Pref(Config.Mission.CrossLevelDontDeadTypeIndex));
    }

    [Fact]
    public void Close_hides_the_missions()
    {
        CheckMission(4, 4);
        Click("MissionUI/root/close");
        Assert.False(MUI.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0, 5, true)]
    [InlineData(0, 6, false)]
    [InlineData(3, 20, true)]
    [InlineData(3, 15, false)]
    public void The_level_mission_fires_on_its_exact_level_only(int type, int level, bool fires)
    {
        // Type 0 fires only at level 5 and type 3 only at level 20; level 6 or 15 leaves them
        // closed.
        CheckMission(level, 0, 0, type);
        Assert.Equal(fires, MUI != null && Entry(MissionType.PlayerLevelType).btMission.interactable);
        // The level type index moves up by one only when the mission fires.
        Assert.Equal(fires ? type + 1 : type, Pref(Config.Mission.PlayerLevelTypeIndex));
    }

    [Theory]
    [InlineData(0, 3, false)]
    [InlineData(0, 4, true)]
    [InlineData(1, 8, false)]
    [InlineData(1, 9, true)]
    public void Each_cross_level_type_needs_its_count_of_clears(int type, int before, bool fires)
    {
        // Type 0 needs 4 clears and type 1 needs 9; one clear fewer opens nothing and leaves the
        // index alone.
        CheckMission(1, before, type);
        Assert.Equal(fires, MUI != null);
        Assert.Equal(fires ? type + 1 : type, Pref(Config.Mission.CrossLevelDontDeadTypeIndex));
    }

    [Fact]
    public void Level_15_opens_the_rating_prompt_and_the_ship_stops_while_shown()
    {
        var gm = FlyUntil(() => UI<GreatUI>(G) != null);
        Assert.Equal(15, gm.levelManager.currLevelIndex);
        float y = gm.player.transform.position.y;
        Engine.Run(2);
        // While the prompt is shown, the ship's height does not change at all over 2 s.
        Assert.Equal(y, gm.player.transform.position.y);
        Click("GreatUI/root/star1");
        Engine.Run(2);
        // After a star is picked, the flight goes on upwards.
        Assert.True(gm.player.transform.position.y > y);
        NoErrors();
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    public void Three_stars_or_fewer_rate_and_close_more_show_rate_and_refuse(int n)
    {
        var ui = Stars(n);
        // Three stars or fewer close the prompt and set IsGread to 1. Four or more keep it open
        // with both buttons and IsGread at 0.
        Assert.Equal(n <= 3, ui == null);
        Assert.Equal(n <= 3 ? 1 : 0, Pref(Config.PlayerPrefs.IsGread));
        if (ui) Assert.True(Find("UIManager/GreatUI/root/bt_great").activeSelf && Find("UIManager/GreatUI/root/bt_no").activeSelf);
    }

    [Theory]
    [InlineData(TDSDK._Channel.Browser, "https://play.google.com/store/apps/details?id=com.PELRIDOR.JumpBall")]
    [InlineData(TDSDK._Channel.TapTap, "https://www.taptap.com/app/135992")]
    public void Rate_opens_the_store_of_the_channel_and_marks_it_rated(TDSDK._Channel ch, string url)
    {
        Stars(5);
        SDKManager.Instance.tdSDK._channel = ch;
        Click("GreatUI/root/bt_great");
        // The engine logs OpenURL calls to Debug.lines, so the URL is checked there.
        Assert.Contains("OpenURL " + url, Debug.lines);
        Assert.Equal(1, Pref(Config.PlayerPrefs.IsGread));
    }

    [Fact]
    public void Refuse_stores_today_and_closes()
    {
        Stars(5);
        Click("GreatUI/root/bt_no");
        Engine.Step();
        // Only the day of the month is stored.
        Assert.Equal(DateTime.Now.Day, Pref(Config.PlayerPrefs.LastGreadDay));
        Assert.Equal(0, Pref(Config.PlayerPrefs.IsGread));
        Assert.Null(UI<GreatUI>(G));
    }

    static void Away(GreatUI ui, double s)
    {
        Engine.Pause(true);
        // Rewriting pauseTime to s seconds ago while paused makes the resume measure an absence of
        // s seconds.
        typeof(GreatUI).GetField("pauseTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ui, DateTime.Now.AddSeconds(-s));
        Engine.Pause(false);
    }

    [Theory]
    [InlineData(true, 100)]
    [InlineData(false, 0)]
    public void Back_after_10_s_with_the_fifth_star_flies_five_coins_and_adds_100(bool fifth, int gain)
    {
        var ui = Stars(fifth ? 5 : 4);
        var gm = GameManager.Instance;
        Click("GreatUI/root/bt_great");
        int gold = gm.Gold;
        // An absence of 10.5 s pays; the 9.5 s case below pays nothing.
        Away(ui, 10.5);
        Assert.Equal(gold + gain, gm.Gold);
        // One coin flies for every 20 gold: 100 gives 5 coins, and 0 gives none.
        Assert.Equal(gain / 20, Coins(0.2f));
        Engine.Run(2);
        // The prompt closes only when the fifth star was picked; with four it stays open.
        Assert.Equal(fifth, UI<GreatUI>(G) == null);
        NoErrors();
    }

    [Theory]
    [InlineData(true, 9.5)]
    [InlineData(false, 60)]
    public void A_shorter_absence_or_no_rating_closes_it_with_no_reward(bool rate, double s)
    {
        var ui = Stars(5);
        // In the false case bt_great is never clicked, so even 60 s away pays nothing.
        if (rate) Click("GreatUI/root/bt_great");
        int gold = GameManager.Instance.Gold;
        Away(ui, s);
        Assert.Null(UI<GreatUI>(G));
        Assert.Equal(gold, GameManager.Instance.Gold);
    }
}
