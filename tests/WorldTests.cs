/*
 * Plays short stretches of the game world and checks its rules: death and level reset,
 * invincibility, music-driven recolouring, coin pickup, key and lock, the boss level's moving
 * parts, obstacle collider switches, wall triggers and camera cinematics. Most tests start the
 * game and play a level, or use Left to steer the ship left in level 0. They advance Engine by
 * seconds and compare positions, colours, flags and counters on GameManager and its level manager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    static string Dead => Config.UIPrefab.DeadEffectUI;

    /// <summary>
    /// Starts level 0, taps at (100, 900), which sends the ship left, then runs s seconds; callers'
    /// timings count from that tap.
    /// </summary>
    static GameManager Left(float s)
    {
        var gm = StartGame();
        Play(0);
        Engine.Tap(100, 900);
        Engine.Run(s);
        return gm;
    }

    [Fact]
    public void A_touchDead_block_kills_the_ship_which_comes_back_at_the_birth_point_on_a_reset_level()
    {
        var gm = StartGame(); var lm = gm.levelManager; var p = gm.player;
        // Seeded at 3, so the death's reset to 0 is visible.
        PlayerPrefs.SetInt(Config.Mission.CrossLevelCountDontDead, 3);
        Play(3);
        lm.currLevelIndex = 15;
        // The current level and boss level positions are kept to compare after the reset.
        var l = lm.currLevel; var pos = l.transform.position; var bpos = lm.bossLevel.transform.position;
        Engine.Run(0.6f);
        Assert.Equal(1, p.deadTimes);
        Assert.Equal(0, PlayerPrefs.GetInt(Config.Mission.CrossLevelCountDontDead));
        var xs = new List<float>();
        // Steps one frame at a time while the death effect exists, sampling camera x; 20 to 60
        // frames with some nonzero x is the expected shake.
        for (; UI<DeadEffectUI>(Dead) != null; Engine.Step()) xs.Add(Camera.main.transform.position.x);
        Assert.InRange(xs.Count, 20, 60);
        Assert.Contains(xs, x => x != 0);
        Assert.Equal(lm.birthPoint.position.y, p.transform.position.y, 0.15f);
        // This is the second attempt at the level, which the rest area text also shows.
        Assert.Equal(2, gm.playTimesThisLevel);
        // The level is replaced by a new object at the old position, while the boss level stays
        // put.
        Assert.NotSame(l, lm.currLevel);
        Assert.Equal(pos, lm.currLevel.transform.position);
        Assert.Equal(bpos, lm.bossLevel.transform.position);
        Assert.Equal("第2次挑战", lm.levelRestT.levelText.textMesh.text);
        Engine.Run(0.5f);
        // 0.5 s later the shake has settled and camera x is back at 0.
        Assert.Equal(0, Camera.main.transform.position.x);
        NoErrors();
    }

    [Fact]
    public void An_invincible_ship_breaks_obstacles_and_slows_down()
    {
        var gm = StartGame(); var p = gm.player;
        Play(3);
        p.SetInvincible(true);
        Engine.Run(0.5f);
        // Obstacle b0 is destroyed instead of killing the ship, and a particle effect is left
        // behind.
        Assert.Null(gm.levelManager.currLevel.transform.Find("b0"));
        Assert.Equal(0, p.deadTimes);
        Assert.NotNull(gm.gameScene.transform.Find("ObstacleParticle(Clone)"));
        // Speed drops to 3 on the hit and is back to 6 a second later.
        Assert.Equal(3, p.speed);
        Engine.Run(1);
        Assert.Equal(6, p.speed);
        NoErrors();
    }

    [Fact]
    public void Music_events_recolour_walls_lines_obstacles_trails_text_and_bars()
    {
        var gm = Left(3.5f); var gs = gm.gameScene; var l = gm.levelManager.currLevel;
        // Colour pair 1: the first colour goes to walls, lasers, the start line, level text, ship
        // trail and music bar, and the second to obstacles.
        var c = Tools.GetTwoColor(gs.colors, 1);
        foreach (var w in gs.wallArr)
        {
            Assert.Equal(c[0], w.GetComponent<SpriteRenderer>().color);
            Assert.Equal(c[0], w.transform.Find("laser").GetComponent<SpriteRenderer>().color);
        }
        Assert.Equal(c[0], l.startLine.GetComponent<SpriteRenderer>().color);
        Assert.Equal(c[0], l.levelText.textMesh.color);
        Assert.Equal(c[0], gm.player.TrailParticle1.startColor);
        Assert.Equal(c[0], UIManager.Instance.transform.Find("MusicUI/root/left").GetComponent<Image>().color);
        Assert.Equal(c[1], l.obstacleList[0].GetComponent<SpriteRenderer>().color);
        var t = l.GetComponentsInChildren<SpriteRenderer>().Where(s => s.name.StartsWith("trail")).Select(s => s.color);
        // After the events, the three trail sprites still hold the colour (1, 116/255, 195/255).
        Assert.Equal(Enumerable.Repeat(new Color(1, 116 / 255f, 195 / 255f), 3), t);
        NoErrors();
    }

    [Fact]
    public void Rest_area_coins_are_drawn_to_the_ship_and_raise_the_gold()
    {
        var gm = Left(0); bool drawn = false;
        // Checks each of up to 600 frames for a coin left of -5.001, i.e. pulled toward the ship;
        // collection then raises Gold to 4–6, which the GameUI label shows.
        for (int i = 0; i < 600; i++, Engine.Step())
            drawn |= gm.levelManager.levelRestT.GetComponentsInChildren<Prop>().Any(c => c.transform.position.x < -5.001f);
        Assert.True(drawn);
        Assert.InRange(gm.Gold, 4, 6);
        Assert.Equal(gm.Gold.ToString(), UIManager.Instance.transform.Find("GameUI/root/gold").GetComponent<Text>().text);
        NoErrors();
    }

    [Fact]
    public void A_key_follows_the_ship_after_touching_it_until_its_lock_opens()
    {
        var gm = Left(6.5f); var p = gm.player.transform; var b = gm.levelManager.bossLevel.transform;
        var key = b.Find("key"); var lk = b.Find("lock").GetComponent<Lock>();
        // After the touch, the key rides at the ship's x, height + 0.2 above it, within 0.11.
        Assert.Equal(p.position.x, key.position.x);
        Assert.Equal(gm.player.height + 0.2f, key.position.y - p.position.y, 0.11f);
        Engine.Run(1.5f);
        // Within 1.5 s more the lock opens and hides, and the key ends up over 2 below the ship.
        Assert.True(lk.unlock);
        Assert.False(lk.gameObject.activeSelf);
        Assert.True(key.position.y < p.position.y - 2);
        NoErrors();
    }

    [Fact]
    public void The_pipe_flower_moves_the_trail_copies_shrink_and_the_unit_opens_on_entry()
    {
        var gm = Left(2); var lm = gm.levelManager; var b = lm.bossLevel.transform;
        var u0 = b.Find("unit/u0").gameObject; var f = lm.currLevel.transform.Find("pipe/flower");
        // u0 is still closed at 2 s and is open by 3 s.
        Assert.False(u0.activeSelf);
        Engine.Run(1);
        Assert.True(u0.activeSelf);
        // The flower stays within -1.9..-0.1 and shows exactly one of its two frames.
        Assert.InRange(f.localPosition.x, -1.9f, -0.1f);
        Assert.True(f.Find("f0").gameObject.activeSelf ^ f.Find("f1").gameObject.activeSelf);
        var copies = b.Cast<Transform>().Where(c => c.name == "trail(Clone)");
        // In child order, the trail copies scale 0.8 then 0.6, and each shares the original
        // trail's position.
        Assert.Equal(new[] { 0.8, 0.6 }, copies.Select(c => System.Math.Round(c.localScale.x, 2)));
        Assert.All(copies, c => Assert.Equal(b.Find("trail").position, c.position));
        NoErrors();
    }

    [Fact]
    public void Level_collider_setters_change_every_obstacle()
    {
        var gm = StartGame(); var l = gm.levelManager.currLevel;
        // With touch-dead off, playing level 4 costs no deaths, and the other two setters set
        // flags on every obstacle.
        l.SetCollidersTouchDead(false); l.SetCollidersCrossLight(true); l.SetCollidersPlayerCross(true);
        Play(4);
        Assert.Equal(0, gm.player.deadTimes);
        Assert.All(l.obstacleList, o => Assert.True(o.lightCross && o.playerCross));
        l.SetCollidersEnable(false);
        Assert.All(l.obstacleList, o => Assert.False(o.GetComponent<Collider2D>().enabled));
        // Component removal lands at the end of the frame, hence the step.
        l.DestroyColliders(); Engine.Step();
        Assert.All(l.obstacleList, o => Assert.Null(o.GetComponent<Collider2D>()));
        NoErrors();
    }

    [Fact]
    public void Wall_triggers_let_the_ship_through_the_side_walls()
    {
        var gm = StartGame();
        gm.gameScene.SetWallTrigger(true);
        Play(0); Engine.Tap(100, 900); Engine.Run(2);
        // Being past x -7 means the ship went through a side wall.
        Assert.True(gm.player.transform.position.x < -7);
        gm.gameScene.SetWallTrigger(false);
        // Turning triggers off makes every wall collider solid again.
        Assert.All(gm.gameScene.wallArr, w => Assert.False(w.GetComponent<Collider2D>().isTrigger));
        NoErrors();
    }

    [Fact]
    public void Cinematics_ease_the_camera_to_its_target_and_pausing_hands_it_back_to_follow()
    {
        var gm = StartGame(); var cam = Camera.main.transform; var t = gm.gameScene.cameraTarget;
        gm.cameraManager.SetCinematics(true);
        gm.player.transform.position = new Vector3(0, 20, 0);
        Engine.Run(0.2f);
        // After 0.2 s of cinematics the camera has moved up but is still at least 5 below the
        // target, so it eases rather than jumps.
        Assert.InRange(cam.position.y, 0, t.position.y - 5);
        gm.cameraManager.SetCinematics(false);
        Engine.Run(0.05f);
        // Once cinematics stop, following brings the camera onto the target within 0.05 s.
        Assert.Equal(t.position.y, cam.position.y, 0.01f);
        NoErrors();
    }
}
