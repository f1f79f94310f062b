// Stand-in for the Unity player that runs the game: it registers the two scenes, loads "Logo", runs frames
// and reads typed commands on stdin (see README): wait, tap, click, type, look, pause, resume, add, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Host
{
    static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.RegisterScene("Logo", () => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/UI/LogoUI")));
        Engine.RegisterScene("Game", () => new GameObject("GameManager").AddComponent<GameManager>());
        SceneManager.LoadScene("Logo");
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The command, then the rest of the line (a path may hold spaces).
            string[] a = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            string[] args = a.Length > 1 ? a[1].Split(' ', 2) : new string[0];
            try
            {
                switch (a[0])
                {
                    case "wait":
                        // A quarter of real time, so that the ranking server's answers arrive within the wait.
                        for (int i = (int)(float.Parse(a[1]) / Engine.FrameTime); i > 0; i--) { Engine.Step(); System.Threading.Thread.Sleep(4); }
                        break;
                    case "tap": Engine.Tap(float.Parse(args[0]), float.Parse(args[1])); Engine.Step(); break;
                    case "click": Find(a[1]).GetComponent<Button>().Click(); Engine.Step(); break;
                    case "type": Find(args[0]).GetComponent<Text>().text = args.Length > 1 ? args[1] : ""; break;
                    case "look":
                        foreach (var root in a.Length > 1 ? new[] { Find(a[1]) } : Engine.Roots.Where(r => r.activeSelf).ToArray()) Look(root.transform, "");
                        break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    case "add": new GameObject(a[1]).AddComponent(Type.GetType(a[1] + ", Program")); Engine.Step(); break;
                    case "quit": PlayerPrefs.Save(); return;
                    default: Console.WriteLine("unknown command " + a[0]); break;
                }
            }
            catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
        }
        PlayerPrefs.Save();
    }

    /// <summary>An object by path from a root, e.g. UIManager/StartUI/root/rank.</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = Engine.Roots.FirstOrDefault(r => r.name == parts[0]) ?? throw new ArgumentException("no root " + parts[0]);
        return (parts.Length == 1 ? root.transform : root.transform.Find(parts[1]) ?? throw new ArgumentException("no " + path)).gameObject;
    }

    /// <summary>The screen: each active object with its position, colour and text; like childless siblings are counted.</summary>
    static void Look(Transform t, string indent)
    {
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMesh>()?.text;
        Color? c = t.GetComponent<SpriteRenderer>()?.color ?? t.GetComponent<Image>()?.color ?? t.GetComponent<Text>()?.color ?? t.GetComponent<TextMesh>()?.color;
        string colour = c == null || c == Color.white ? "" : " #" + Hex(c.Value.r) + Hex(c.Value.g) + Hex(c.Value.b) + (c.Value.a == 1 ? "" : Hex(c.Value.a));
        Console.WriteLine($"{indent}{t.name} {t.position}{colour}{(string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"")}");
        foreach (var group in t.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy).GroupBy(c => c.childCount == 0 ? c.name : c.GetHashCode().ToString()))
            if (group.Count() > 1) Console.WriteLine($"{indent}  {group.Key} x{group.Count()}");
            else Look(group.First(), indent + "  ");
    }

    static string Hex(float v) => Mathf.RoundToInt(v * 255).ToString("X2");
}
