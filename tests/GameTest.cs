using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, with the host's two scenes registered.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ProgramTests");
        Engine.Reset();
        Debug.lines.Clear();
        Config.Game.BeginGame = false;
        Engine.RegisterScene("Logo", () => Object.Instantiate(Resources.Load<GameObject>("Prefab/UI/LogoUI")));
        Engine.RegisterScene("Game", () => new GameObject("GameManager").AddComponent<GameManager>());
    }

    /// <summary>The game scene, as the logo leaves it, run until the black screen has faded.</summary>
    protected static GameManager StartGame(float seconds = 5)
    {
        SceneManager.LoadScene("Game");
        Engine.Step();
        Engine.Run(seconds);
        return GameManager.Instance;
    }

    /// <summary>The start screen's start button, then the given seconds of flight.</summary>
    protected static void Play(float seconds)
    {
        Click("StartUI/root/start");
        Engine.Run(seconds);
    }

    protected static void Click(string path) => UIManager.Instance.transform.Find(path).GetComponent<Button>().Click();
    protected static T UI<T>(string path) => UIManager.Instance.GetUI<T>(path);
    protected static GameObject Find(string path) => GameObject.Find(path);
    protected static void NoErrors() => Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error"));
}
