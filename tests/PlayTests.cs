/*
 * Plays the game scene through its main flow: the start button, the tutorial, steering, level and
 * rest-area changes, record saving and the win. Tap presses at height 900, on the left at x 100 or
 * on the right at x 900, and steps one frame so that the press is handled before the next line.
 * Some tests fly for real; others set LevelManager's indices and call NewLevel, GameWin or
 * RefreshRestlevelText directly, or place the ship half a unit below a start line so that a short
 * run crosses it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    static LevelManager LM => GameManager.Instance.levelManager;
    static Player Ship => GameManager.Instance.player;
    static void Tap(float x) { Engine.Tap(x, 900); Engine.Step(); }

    [Fact]
    public void Start_breaks_the_title_and_the_first_entry_begins_the_game()
    {
        var gm = StartGame();
        Play(1.5f);
        Assert.False(UI<StartUI>(Config.UIPrefab.StartUI).gameObject.activeSelf);
        // Within 1.5 s of the start the ship has risen above y -1.
        Assert.True(Ship.transform.position.y > -1);
        var title = Find("Title(Clone)").transform;
        // The start breaks the title: its title_zh child is gone and a particle effect is added.
        Assert.Null(title.Find("title_zh"));
        Assert.NotNull(title.Find("titleParticle(Clone)"));
        Engine.Run(1.3f);
        Assert.True(UI<GameUI>(Config.UIPrefab.GameUI).gameObject.activeSelf);
        Assert.True(LM.levelRestD.gameObject.activeSelf);
        Assert.False(Ship.invincible);
        // The birth point sits half a ship height above the lower rest area's start line.
        Assert.Equal(LM.levelRestD.startLine.position.y + Ship.height / 2, LM.birthPoint.position.y, 3);
        Assert.True(!gm.gameScene.title && Config.Game.BeginGame);
        Assert.True(gm.gameTime < 0.3f && gm.musicManager.GetComponent<AudioSource>().isPlaying);
        NoErrors();
    }

    [Theory, InlineData(true), InlineData(false)]
    public void Tutorial_left_then_right_tap_asks_and_yes_turns_on_the_key_hints(bool yes)
    {
        var keys = StartGame().gameScene.keyAssistant;
        Play(1); Tap(100); Engine.Run(1.8f);
        var teach = UI<LevelTeachUI>(Config.UIPrefab.LevelTeachUI);
        Tap(900);
        // A right tap before the left one opens no question, so the order left then right is
        // required.
        Assert.Null(UI<AskUI>(Config.UIPrefab.AskUI));
        Tap(100);
        // After the left tap, the mask has moved to the right half, near x 810.
        Assert.Equal(810, teach.transform.Find("root/mask").position.x, 1);
        Tap(900);
        var ask = UI<AskUI>(Config.UIPrefab.AskUI);
        Assert.Equal("是否开启按键辅助模式", ask.transform.Find("root/tip").GetComponent<Text>().text);
        Tap(100);
        Click(yes ? "AskUI/root/yes" : "AskUI/root/no");
        Engine.Step();
        Assert.Null(UI<LevelTeachUI>(Config.UIPrefab.LevelTeachUI));
        Assert.False(ask.gameObject.activeSelf);
        Assert.Equal(yes ? 1 : 0, PlayerPrefs.GetInt(Config.Setting.OpenKeyAssistant));
        Assert.Equal(yes, keys[0].activeSelf && keys[1].activeSelf);
        Tap(900); Engine.Run(0.05f);
        // With the hints on, a right tap makes keys[1] grow above 1.05 and turns keys[0] within
        // 0.05 s; with them off, neither changes.
        Assert.Equal(yes, keys[1].transform.localScale.x > 1.05f);
        Assert.Equal(yes, keys[0].transform.localEulerAngles.z != 0);
        NoErrors();
    }

    [Theory, InlineData(0), InlineData(1)]
    public void A_later_start_shows_the_key_hints_when_the_setting_is_1(int setting)
    {
        PlayerPrefs.SetInt(Config.Setting.OpenKeyAssistant, setting);
        var keys = StartGame().gameScene.keyAssistant;
        Assert.Equal(setting == 1, keys[0].activeSelf && keys[1].activeSelf);
    }

    [Fact]
    public void Taps_steer_the_ship_and_the_side_walls_hold_it()
    {
        StartGame(); Play(0.5f);
        Tap(100); Engine.Run(2);
        // Two seconds of steering left end at x -5.1, where the side wall stops the ship.
        Assert.Equal(-5.1f, Ship.transform.position.x, 2);
        Tap(900); Engine.Run(0.5f);
        // A right tap turns it back: after 0.5 s it is between -3.5 and -2.5.
        Assert.InRange(Ship.transform.position.x, -3.5f, -2.5f);
        NoErrors();
    }

    [Fact]
    public void Through_the_boss_level_the_rest_area_builds_the_next_level()
    {
        StartGame(); Play(1); Tap(100); Engine.Run(7.5f);
        Level restT = LM.levelRestT, restD = LM.levelRestD;
        Assert.Equal(1, LM.currLevelIndex);
        Assert.Equal("Level_1", LM.currLevel.name);
        // The level starts where the upper rest area ends, so the pieces stack without a gap.
        Assert.Equal(restT.endLine.position.y, LM.currLevel.startLine.position.y, 2);
        Assert.Equal("Boss_1", LM.bossLevel.name);
        Assert.Equal("从障碍的空隙中穿过", restT.levelText.textMesh.text);
        Assert.True(restT.transform.Find("treasureBox").gameObject.activeSelf);
        // One level crossed without dying counts 1.
        Assert.Equal(1, PlayerPrefs.GetInt(Config.Mission.CrossLevelCountDontDead));
        Assert.Equal(restT.startLine.position.y + Ship.height / 2, LM.birthPoint.position.y, 2);
        Engine.Run(2);
        // Two seconds later, the rest areas have moved: the lower one ends at the new level's
        // start, and the upper one starts at the boss level's end.
        Assert.Equal(LM.currLevel.startLine.position.y, restD.endLine.position.y, 2);
        Assert.Equal(LM.bossLevel.endLine.position.y, restT.startLine.position.y, 2);
        NoErrors();
    }

    /// <summary>
    /// Worked cases: at the same level, a stored time of 1000 is beaten but one of 0.01 is not; a
    /// stored level 1 beats a clear of 0; a clear of 1 is saved over level 0 whatever the time.
    /// </summary>
    [Theory, InlineData(0, 0, 1000f, true), InlineData(0, 0, 0.01f, false), InlineData(0, 1, 1000f, false), InlineData(1, 0, 0.01f, true)]
    public void The_record_is_saved_only_when_better(int cleared, int level, float time, bool saved)
    {
        PlayerPrefs.SetInt(Config.PlayerPrefs.PlayerLevel, level);
        PlayerPrefs.SetFloat(Config.PlayerPrefs.GameTime, time);
        StartGame(); Click("StartUI/root/start");
        // Init runs after the index change, so the rest area uses the new index.
        LM.currLevelIndex = cleared; LM.levelRestT.Init();
        Ship.deadTimes = 2;
        // Placing the ship half a unit below the start line lets 0.3 s of flight cross it and
        // trigger the save.
        Ship.transform.position = new Vector3(0, LM.levelRestT.startLine.position.y - 0.5f, 0);
        Engine.Run(0.3f);
        float t = PlayerPrefs.GetFloat(Config.PlayerPrefs.GameTime);
        Assert.Equal(saved ? cleared : level, PlayerPrefs.GetInt(Config.PlayerPrefs.PlayerLevel));
        Assert.Equal(saved ? 2 : 0, PlayerPrefs.GetInt(Config.PlayerPrefs.DeadTimes));
        // A saved time is below 1 s and has at most two decimals: t times 100 is within 0.001 of a
        // whole number.
        Assert.True(saved ? t < 1 && System.Math.Abs(t * 100 - System.Math.Round(t * 100)) < 1e-3 : t == time);
        NoErrors();
    }

    [Theory, InlineData(14, 15), InlineData(15, 1)]
    public void NewLevel_builds_the_next_level_and_wraps_after_the_last(int from, int to)
    {
        var gm = StartGame();
        LM.currLevelIndex = from; gm.playTimesThisLevel = 3;
        LM.NewLevel(); Engine.Step();
        // Index 14 goes to 15, and 15 wraps to 1, not to 0.
        Assert.Equal(to, LM.currLevelIndex);
        // NewLevel resets playTimesThisLevel from 3 to 1.
        Assert.Equal(1, gm.playTimesThisLevel);
        Assert.Equal("Level_" + to, LM.currLevel.name);
        Assert.Equal("Boss_" + to, LM.bossLevel.name);
        NoErrors();
    }

    /// <summary>With level 1 as the first level, the wrap after the last one is no new start.</summary>
    [Fact]
    public void A_wrap_onto_the_first_level_builds_it_above_the_rest_area_and_keeps_the_game_time()
    {
        var gm = StartGame(); Play(1.5f); Engine.Run(1.5f);
        // With initLevelIndex 1, the wrap from 15 lands on the first level, which is built above
        // the rest area while the game time keeps running.
        LM.initLevelIndex = 1; LM.currLevelIndex = 15;
        LM.NewLevel(); Engine.Step();
        Assert.Equal(LM.levelRestT.endLine.position.y, LM.currLevel.startLine.position.y, 2);
        float time = gm.gameTime;
        Ship.transform.position = new Vector3(0, LM.currLevel.startLine.position.y - 0.5f, 0);
        Engine.Run(0.3f);
        Assert.True(gm.gameTime > time);
        NoErrors();
    }

    [Theory, InlineData(14, "坚持住！"), InlineData(15, "第3次挑战")]
    public void Rest_text_shows_the_hint_up_to_level_14_then_the_attempt(int level, string text)
    {
        var gm = StartGame();
        LM.currLevelIndex = level; gm.playTimesThisLevel = 3;
        LM.RefreshRestlevelText();
        // Up to level 14 the hint is shown. From 15 on, the text carries playTimesThisLevel, which
        // is set to 3 above, and both rest areas show the same text.
        Assert.Equal(text, LM.levelRestT.levelText.textMesh.text);
        Assert.Equal(text, LM.levelRestD.levelText.textMesh.text);
    }

    [Fact]
    public void GameWin_starts_over_at_level_0()
    {
        StartGame(); LM.currLevelIndex = 3; LM.NewLevel(); Engine.Step();
        LM.GameWin();
        Assert.Equal(0, LM.currLevelIndex);
        Assert.Equal("Boss_0", LM.bossLevel.name);
        // Index 3 gives Level_4 through NewLevel. GameWin resets the index to 0 and places Level_0
        // 18.6 units above the camera.
        Assert.Equal(Camera.main.transform.position.y + 18.6f, LM.currLevel.transform.position.y, 2);
        Assert.False(LM.levelRestD.gameObject.activeSelf);
        Engine.Step();
        // The old Level_4 is destroyed only by the next frame, so it is checked after one more
        // step.
        Assert.True(!Find("Level_4") && Find("Level_0"));
        NoErrors();
    }

    [Fact]
    public void LevelTeachUI_ChangePosition_moves_the_finger_and_its_pulse()
    {
        StartGame();
        var teach = UIManager.Instance.OpenUI<LevelTeachUI>(Config.UIPrefab.LevelTeachUI);
        Engine.Step();
        teach.ChangePosition(new Vector3(100, 200, 0));
        Engine.Run(1.05f);
        Assert.Equal(new Vector3(100, 200, 0), teach.transform.Find("root/finger").position);
        // The pulse child sits 60 units above the finger.
        Assert.Equal(new Vector3(100, 260, 0), teach.transform.Find("root/finger/pos").position);
        // After 1.05 s the pulse's alpha is above 0.5.
        Assert.True(teach.transform.Find("root/finger/pos").GetComponent<Image>().color.a > 0.5f);
    }
}
