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
            string[] a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            try
            {
                switch (a[0])
                {
                    case "wait": Engine.Run(float.Parse(a[1])); break;
                    case "tap": Engine.Tap(float.Parse(a[1]), float.Parse(a[2])); Engine.Step(); break;
                    case "click": Find(a[1]).GetComponent<Button>().Click(); Engine.Step(); break;
                    case "type": Find(a[1]).GetComponent<Text>().text = a.Length > 2 ? a[2] : ""; break;
                    case "look":
                        foreach (var root in a.Length > 1 ? new[] { Find(a[1]) } : Engine.Roots.ToArray()) Look(root.transform, "");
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

    /// <summary>The screen: each active object with its position and text; runs of like siblings are counted.</summary>
    static void Look(Transform t, string indent)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMesh>()?.text;
        Console.WriteLine($"{indent}{t.name} {t.position}{(string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"")}");
        var kids = t.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy).ToList();
        for (int i = 0; i < kids.Count; i++)
        {
            int n = 1;
            while (i + n < kids.Count && kids[i + n].name == kids[i].name && kids[i + n].childCount == 0 && kids[i].childCount == 0) n++;
            if (n > 1) Console.WriteLine($"{indent}  {kids[i].name} x{n}");
            else Look(kids[i], indent + "  ");
            i += n - 1;
        }
    }
}
