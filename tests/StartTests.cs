/*
 * Checks start-up and the shared UI pieces: the logo scene handing over to the game, the start
 * screen's contents, UIManager's open, close, register and destroy rules, BaseUI's slide and scale
 * animations, the scrolling background, the fading black cover and hints, the audio manager, the
 * wait spinner and the music bars. Each test sets state, advances Engine by frames or seconds, and
 * asserts on transforms, colours and active flags. Destroyed Unity objects compare equal to null
 * only after the frame ends, hence the Engine.Step calls before such checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Transform.Find returns null for a missing path, which the tests use to check that a screen
    /// is gone.
    /// </summary>
    static Transform Ui(string path) => UIManager.Instance.transform.Find(path);

    [Fact]
    public void Logo_fades_in_its_pieces_merges_them_and_loads_the_game()
    {
        SceneManager.LoadScene("Logo");
        Engine.Step();
        // At 2.3 s the pieces have faded in but are still moving together, and the game hasn't
        // loaded yet.
        Engine.Run(2.3f);
        var logo = Find("LogoUI(Clone)").transform;
        Assert.Equal(1, logo.Find("img4").GetComponent<Image>().color.a);
        Assert.InRange(logo.Find("img1").localPosition.y, 20, 99);
        Assert.Null(Find("GameManager"));
        // 0.4 s later the merge is done, the logo is removed and GameManager exists.
        Engine.Run(0.4f);
        Assert.Null(Find("LogoUI(Clone)"));
        Assert.NotNull(Find("GameManager"));
        NoErrors();
    }

    [Fact]
    public void Started_game_shows_start_screen_background_bars_title_ship_level_0_and_rest_area()
    {
        var gm = StartGame();
        Assert.NotNull(Find("UIManager/StartUI/root/start"));
        Assert.NotNull(Find("UIManager/StartUI/root/rank"));
        Assert.NotNull(Ui("BackGroundUI/root/bg1").GetComponent<Image>().sprite);
        // 256 children of MusicUI/root are expected to be active once the start screen is built.
        Assert.Equal(256, Ui("MusicUI/root").Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.NotNull(Find("Title(Clone)"));
        float ship = gm.player.transform.position.y, level = Find("Level_0").transform.position.y;
        // The ship sits below Level_0, which sits below the rest area.
        Assert.True(level > ship && Find("Rest").transform.position.y > level);
        Assert.False(UI<GameUI>(Config.UIPrefab.GameUI).gameObject.activeSelf);
        Assert.Null(Ui("BlackUI(Clone)"));
        NoErrors();
    }

    [Fact]
    public void UIManager_opens_reuses_hides_and_destroys_screens()
    {
        StartGame(1);
        var m = UIManager.Instance;
        const string p = Config.UIPrefab.AskUI;
        var ask = m.OpenUI<AskUI>(p);
        Assert.Equal("AskUI", ask.name);
        // Opening an already open path returns the same instance, and asking for it as another
        // type gives null.
        Assert.Same(ask, m.OpenUI<AskUI>(p));
        Assert.Null(m.OpenUI<HintUI>(p));
        m.CloseUI(p);
        // Closing a path that isn't registered must do nothing.
        m.CloseUI("none");
        Assert.False(ask.gameObject.activeSelf);
        // Closing only hides the screen; it stays registered under its path.
        Assert.Same(ask, m.GetUI(p));
        m.OpenUI(p);
        Assert.True(ask.gameObject.activeSelf);
        // AddUI on a path that is already held keeps the first screen.
        m.AddUI(p, UI<HintUI>(Config.UIPrefab.HintUI));
        Assert.Same(ask, m.GetUI(p));
        // RemoveUI only unregisters the screen, so ask can be added back right after.
        m.RemoveUI(ask);
        Assert.Null(m.GetUI(p));
        m.AddUI(p, ask);
        m.DestroyUI(p);
        // Destruction lands at the end of the frame, so ask compares equal to null only after a
        // step.
        Engine.Step();
        Assert.True(ask == null);
        // After destruction, OpenUI builds a new instance.
        var fresh = m.OpenUI<AskUI>(p);
        Assert.True(fresh);
        Assert.NotSame(ask, fresh);
        // Passing true destroys the screen on close and unregisters its path.
        m.CloseUI(p, UIHideAnimation.None, true);
        Engine.Step();
        Assert.True(fresh == null && m.GetUI(p) == null && m.GetUI<AskUI>("none") == null);
        NoErrors();
    }

    [Fact]
    public void BaseUI_slides_and_scales_its_root_in_and_out()
    {
        StartGame(1);
        var ui = UIManager.Instance.OpenUI<AskUI>(Config.UIPrefab.AskUI);
        var root = ui.root;
        ui.Show(UIShowAnimation.LeftMoveToCenter);
        // Root starts 2160 left of the centre (540, 960), at -1620.
        Assert.Equal(new Vector3(-1620, 960), root.position);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(540, 960), root.position);
        ui.Hide(UIHideAnimation.CenterMoveToRight);
        // Half a second into the hide the screen is still active; by 1.1 s it is inactive and
        // parked 2160 right of centre, at 1620.
        Engine.Run(0.5f);
        Assert.True(ui.gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.False(ui.gameObject.activeSelf);
        Assert.Equal(new Vector3(1620, 960), root.position);
        ui.showAnimation = UIShowAnimation.Scale;
        UIManager.Instance.OpenUI(Config.UIPrefab.AskUI);
        // Reopening plays showAnimation, so Scale starts from zero size.
        Assert.Equal(Vector3.zero, root.localScale);
        Engine.Run(1.1f);
        Assert.Equal(Vector3.one, root.localScale);
        ui.Hide(UIHideAnimation.Scale);
        Engine.Run(1.1f);
        Assert.False(ui.gameObject.activeSelf);
        // The scale hide deactivates the screen and leaves root scale at one.
        Assert.Equal(Vector3.one, root.localScale);
        ui.Show(UIShowAnimation.RightMoveToCenter);
        Assert.Equal(new Vector3(1620, 960), root.position);
        // Passing true destroys the screen after the hide, which also unregisters it.
        ui.Hide(UIHideAnimation.CenterMoveToLeft, true);
        Engine.Run(1.1f);
        Assert.True(ui == null);
        Assert.Null(UIManager.Instance.GetUI(Config.UIPrefab.AskUI));
        NoErrors();
    }

    [Fact]
    public void BackGround_changes_its_picture_and_scrolls_without_a_gap()
    {
        StartGame(1);
        var bg = UI<BackGroundUI>(Config.UIPrefab.BackGroundUI);
        Image a = Ui("BackGroundUI/root/bg0").GetComponent<Image>(), b = Ui("BackGroundUI/root/bg1").GetComponent<Image>();
        var first = a.sprite;
        Assert.Same(first, b.sprite);
        // Both halves share one sprite after each change, and two changes bring back the first.
        bg.ChangeBackGround();
        Assert.NotSame(first, a.sprite);
        Assert.Same(a.sprite, b.sprite);
        bg.ChangeBackGround();
        Assert.Same(first, a.sprite);
        float y = a.transform.position.y;
        Engine.Run(1);
        // The background scrolls down 0.5 world units per second.
        Assert.Equal(y - 0.5f, a.transform.position.y, 2);
        Assert.Equal(1920, b.transform.localPosition.y - a.transform.localPosition.y, 3);
        // Places bg0 just beyond -1920; after one frame bg0 sits 1920 above bg1, and bg1 stays
        // near -1.
        a.transform.localPosition = new Vector3(0, -1921);
        b.transform.localPosition = new Vector3(0, -1);
        Engine.Step();
        Assert.Equal(1920, a.transform.localPosition.y - b.transform.localPosition.y, 3);
        Assert.Equal(-1, b.transform.localPosition.y, 1);
    }

    [Fact]
    public void BlackUI_fades_after_two_seconds_and_goes()
    {
        StartGame(1.9f);
        var imgs = Ui("BlackUI(Clone)").GetComponentsInChildren<Image>();
        // At 1.9 s every image is still opaque; the fade starts at two seconds.
        Assert.All(imgs, i => Assert.Equal(1, i.color.a));
        Engine.Run(1);
        // Mid-fade at 2.9 s, and destroyed by 4.1 s.
        Assert.All(imgs, i => Assert.InRange(i.color.a, 0.01f, 0.99f));
        Engine.Run(1.2f);
        Assert.Null(Ui("BlackUI(Clone)"));
    }

    [Fact]
    public void CreateHint_shows_a_hint_that_fades_and_goes()
    {
        StartGame(1);
        UI<HintUI>(Config.UIPrefab.HintUI).CreateHint("hi");
        var grid = Ui("HintUI/root/grid");
        var text = grid.GetChild(0).GetComponent<Text>();
        Assert.Equal("hi", text.text);
        // At 1.5 s the hint is mid-fade; by 2.1 s its text has left the grid.
        Engine.Run(1.5f);
        Assert.InRange(text.color.a, 0.1f, 0.9f);
        Engine.Run(0.6f);
        Assert.Equal(0, grid.childCount);
    }

    [Fact]
    public void AudioManager_plays_the_music_clip_and_stays_across_scenes()
    {
        var am = AudioManager.Instance;
        // Repeated access to Instance returns one object.
        Assert.Same(am, AudioManager.Instance);
        // One frame lets the background source start playing.
        Engine.Step();
        var bg = am.transform.Find("audioSourceBg").GetComponent<AudioSource>();
        Assert.True(bg.isPlaying);
        Assert.Equal(Resources.Load<AudioClip>(Config.AudioClip.music).name, bg.clip.name);
        SceneManager.LoadScene("Logo");
        Engine.Step();
        // The manager and its source survive the scene load.
        Assert.True(am && bg.isPlaying);
        // PlayLong with null stops the background music.
        am.PlayLong(null);
        Assert.False(bg.isPlaying);
    }

    [Fact]
    public void WaitUI_turns_its_masks_both_ways_keeps_the_marks_upright_and_stops_when_hidden()
    {
        var w = Object.Instantiate(Resources.Load<GameObject>("Prefab/UI/WaitUI")).transform;
        Engine.Run(1.5f);
        // After 1.5 s the masks sit near 90 and 270 degrees, turning opposite ways, while their
        // marks stay near 0 in world space. Adding 2 and taking mod 360 maps -2..2 onto 0..4, so a
        // mark at 359 degrees also passes.
        Assert.InRange(w.Find("sideMask").localEulerAngles.z, 85, 95);
        Assert.InRange(w.Find("outSideMask").localEulerAngles.z, 265, 275);
        Assert.InRange((w.Find("sideMask/side").eulerAngles.z + 2) % 360, 0, 4);
        Assert.InRange((w.Find("outSideMask/outSide").eulerAngles.z + 2) % 360, 0, 4);
        w.gameObject.SetActive(false);
        Engine.Run(2);
        Assert.InRange(w.Find("sideMask").localEulerAngles.z, 115, 121);
    }

    [Fact]
    public void Music_bars_line_both_edges_follow_the_spectrum_cap_loud_bins_and_take_a_colour()
    {
        StartGame(1);
        var m = UI<MusicUI>(Config.UIPrefab.MusicUI);
        var bars = Ui("MusicUI/root").Cast<Transform>().Skip(1).Cast<RectTransform>().ToArray();
        // Bars 2 and 3 sit at the left and right edges (±540) on one row, and bar 4 starts the
        // next row 22.5 higher.
        Assert.Equal(new Vector3(-540, -7.5f), bars[2].localPosition);
        Assert.Equal(new Vector3(540, -7.5f), bars[3].localPosition);
        Assert.Equal(new Vector3(-540, 15), bars[4].localPosition);
        Assert.Equal(7.5f, bars[3].sizeDelta.y);
        var s = new float[128];
        s[0] = 0.005f;
        s[1] = 0.1f;
        // The spectrum value 0.005 gives bar 1 a width of 100, and 0.1 gives both edge bars 2 and
        // 3 a width held between 150 and 249.
        m.SetWidth(s);
        Assert.Equal(100, bars[1].sizeDelta.x, 2);
        Assert.InRange(bars[2].sizeDelta.x, 150, 249);
        Assert.InRange(bars[3].sizeDelta.x, 150, 249);
        m.StopAllCoroutines();
        Engine.Step();
        // With the coroutines stopped, one frame leaves every bar at zero width.
        Assert.All(bars, b => Assert.Equal(0, b.sizeDelta.x));
        bars[0].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        m.SetColor(new Color(1, 0, 0));
        // The applied red keeps the 0.5 alpha set on bars[0].
        Assert.Equal(new Color(1, 0, 0, 0.5f), bars[1].GetComponent<Image>().color);
        NoErrors();
    }
}
