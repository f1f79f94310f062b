/*
 * Starts the game scene, adds an ExcelManager, and checks the level it has built after one frame
 * under the name "Level_template(Clone)". Build keeps the manager in a static field so that Call
 * can invoke its non-public methods by reflection. One test writes the built level to a temporary
 * copy of the sheet under the name Level_9, reads Level_9 back, and runs the same Level_1 checks
 * on the rebuilt object.
 */
using System.IO;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class ExcelTests : GameTest
{
    static ExcelManager excel;

    static Transform Build()
    {
        StartGame();
        excel = new GameObject().AddComponent<ExcelManager>();
        // Only one frame runs before the level is looked up, so the manager must build it within
        // that frame.
        Engine.Step();
        NoErrors();
        return Find("Level_template(Clone)").transform;
    }

    static T Row<T>(Transform t, int row) => t.GetChild(row).GetComponent<T>();

    /// <summary>
    /// Only non-public instance methods are searched. A public or misspelt name gives null and a
    /// NullReferenceException, and any exception thrown inside arrives wrapped in a
    /// TargetInvocationException.
    /// </summary>
    static void Call(string method, params object[] args) =>
        typeof(ExcelManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(excel, args);

    [Fact]
    public void Adding_ExcelManager_builds_Level_1_with_the_sheet_values() => Level_1(Build());

    /// <summary>WriteExcel saves the built level to a copy of the sheet, and ReadExcel builds it again from there.</summary>
    [Fact]
    public void A_level_written_to_the_sheet_reads_back_with_every_value()
    {
        var t = Build();
        // The copy is overwritten on each run, and the manager's private path is pointed at it, so
        // the sheet under Resources is never written.
        string copy = Path.Combine(Path.GetTempPath(), "Level.xlsx");
        File.Copy(Application.dataPath + "/Resources/Excel/Level.xlsx", copy, true);
        typeof(ExcelManager).GetField("path", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(excel, copy);
        // Strips the "(Clone)" that Instantiate appends, so the rows are written under the plain
        // child names.
        foreach (Transform c in t) c.name = c.name.Replace("(Clone)", "");
        // Child 8 gets an Obstacle as well, so the GetComponentsInChildren call below puts it into
        // obstacleList with the others.
        t.GetChild(8).gameObject.AddComponent<Obstacle>();
        excel.level = t.GetComponent<Level>();
        excel.level.name = "Level_9";
        excel.level.obstacleList.AddRange(t.GetComponentsInChildren<Obstacle>());
        Call("WriteExcel");
        Call("ReadExcel", "Level_9");
        // Every value asserted in Level_1 must survive the write and read round trip.
        Level_1(Find("Level_template(Clone)").transform);
    }

    static void Level_1(Transform t)
    {
        // Children are addressed by index: startLine and endLine are found by name, and children 2
        // to 8 carry the components checked below.
        Assert.Equal(9, t.childCount);
        Assert.Equal(new Vector3(0, 30, 0), t.Find("endLine").localPosition);
        Assert.Equal("line_start", t.Find("startLine").GetComponent<SpriteRenderer>().sprite.name);
        var block = t.GetChild(2);
        Assert.Equal(new Vector3(-3, 4, 0), block.localPosition);
        // The angle is compared to 3 decimals, because localEulerAngles is read back from a
        // rotation and is not exact.
        Assert.Equal(45, block.localEulerAngles.z, 3);
        Assert.Equal(new Vector3(2, 0.5f, 1), block.localScale);
        Assert.Equal(90, Row<Rotate>(t, 2).rotateSpeed);
        var sr = Row<SpriteRenderer>(t, 2);
        Assert.Equal(("block_red", new Color(1, 0.2f, 0.2f)), (sr.sprite.name, sr.color));
        Assert.Equal((Airflow.Direction.Up, 5f), (Row<Airflow>(t, 4).direction, Row<Airflow>(t, 4).airForce));
        Assert.True(Row<Obstacle>(t, 4).lightCross);
        Assert.Equal(3, Row<ConveyorBelt>(t, 5).force);
        Assert.Equal((0.5f, new Vector2(2, 22)), (Row<Move>(t, 5).delayTime, Row<Move>(t, 5).targetPosition));
        Assert.Equal(Fire.DirectionType.Left, Row<Fire>(t, 6).directionType);
        Assert.Equal((1.5f, 2f), (Row<Scale>(t, 6).scaleInterval, Row<Scale>(t, 6).scaleValue));
        Assert.Equal(0.5f, Row<Laser>(t, 7).ProcessTime);
        Assert.Equal(Shoot.DirectionType.Down, Row<Shoot>(t, 7).directionType);
        Assert.Equal((3f, 1.2f), (Row<BlackHole>(t, 8).gravitationForce, Row<BlackHole>(t, 8).deadRadius));
        // Assert.Same needs the very Transform under child 8, not an equal one.
        Assert.Same(t.GetChild(8).Find("exit"), Row<Teleporting>(t, 8).target);
        var p = Row<Patrol>(t, 3);
        Assert.Equal(new[] { new Vector2(-2, 12), new Vector2(2, 12) }, p.routePos);
        Assert.Equal((0.5f, 1.5f, Ease.InOutSine), (p.waitTime, p.moveTime, p.MoveEase));
    }

    [Fact]
    public void Empty_cells_keep_the_prefab_and_a_sprite_cell_without_renderer_is_skipped()
    {
        var t = Build();
        var saw = t.GetChild(3);
        Assert.Equal(new Vector3(0, 12, 0), saw.localPosition);
        // With its cells empty, the saw keeps the scale of its prefab.
        Assert.Equal(Vector3.one, saw.localScale);
        Assert.True(Row<Hide>(t, 3).loop);
        Assert.Null(Row<SpriteRenderer>(t, 8));
    }
}
