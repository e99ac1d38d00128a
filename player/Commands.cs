// The start's commands: what a person does with mouse and keyboard, fed to the stand-in engine.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Set when the game has ended the run.</summary>
    public static bool Finished { get; set; }

    /// <summary>Runs one command line; returns an error text, or null.</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "frames":
                Host.Run(int.Parse(rest));
                return null;
            case "click":
            case "down":
            case "rclick":
            {
                var target = Host.Find(rest);
                if (target == null) return "no object " + rest;
                Point(target);
                int button = words[0] == "rclick" ? 1 : 0;
                Press(button);
                if (words[0] != "down") Release(button);
                return null;
            }
            case "up":
                Release();
                return null;
            case "cell":
                if (!PointCell(words)) return "no cell " + rest;
                Press();
                Release();
                return null;
            case "hover":
                if (words.Length == 1)
                {
                    // Over empty screen space: no object and no cell under the pointer.
                    Host.PointerTarget = null;
                    Host.SetMousePosition(new Vector3(-100000f, -100000f, 0f));
                }
                else if (words.Length == 3 && int.TryParse(words[1], out _))
                {
                    if (!PointCell(words)) return "no cell " + rest;
                }
                else
                {
                    var target = Host.Find(rest);
                    if (target == null) return "no object " + rest;
                    Point(target);
                }
                Host.Step();
                return null;
            case "key":
                Host.KeyDown(Enum.Parse<KeyCode>(rest));
                Host.Step();
                return null;
            case "button":
                Host.ButtonDown(rest);
                Host.Step();
                return null;
            case "axis":
                Host.SetAxis(string.Join(" ", words[1..^1]), Number(words[^1]));
                Host.Step();
                return null;
            case "move":
            {
                var target = Host.Find(words[1]);
                if (target == null) return "no object " + words[1];
                target.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                Host.Step();
                return null;
            }
            case "send":
            {
                var target = Host.Find(words[1]);
                if (target == null) return "no object " + words[1];
                var args = words.Skip(3).Cast<object>().ToArray();
                var component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethods().Any(m => m.Name == words[2] && m.GetParameters().Length == args.Length));
                if (component == null) return "no method " + words[2] + " on " + words[1];
                var result = Host.Call(component, words[2], args);
                if (result != null) Console.WriteLine(words[2] + ": " + result);
                Host.Step();
                return null;
            }
            case "show":
            {
                var target = Host.Find(rest);
                if (target == null) return "no object " + rest;
                Show(target);
                return null;
            }
            case "ui":
                PrintUI();
                return null;
            case "save":
                return InVillage(() => SaveHelper.Instance.SaveGame());
            case "load":
                if (!SaveHelper.Instance.HaveSave) return "no save";
                // As a player continuing: the save is read, then the village is entered again.
                return InVillage(() =>
                {
                    SaveHelper.Instance.LoadGame();
                    SceneLoader.instance.LoadScene("MainScene", true);
                });
            case "fight":
            {
                var config = Resources.Load<FightConfig>(rest);
                if (config == null) return "no fight config " + rest;
                return InVillage(() => FightHelper.StartFight(config, result => Console.WriteLine("战斗结果: " + result)));
            }
            case "story":
                return InVillage(FightHelper.StartFightStory);
            default:
                return "unknown command " + words[0];
        }
    }

    /// <summary>Calls one of the game's entry points in the village after a frame, so the scene has started; a scene it loads is built and started by the two frames after.</summary>
    private static string InVillage(Action call)
    {
        if (Host.ActiveScene != "MainScene") return "not in the village";
        Host.Step();
        call();
        Host.Run(2);
        return null;
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>The pointer goes over the object: a UI object is hit as such, a world object at its place on the screen.</summary>
    private static void Point(GameObject target)
    {
        Host.PointerTarget = target;
        if (!Host.IsUI(target) && Camera.main != null) Host.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
    }

    private static bool PointCell(string[] words)
    {
        var grid = Object.FindObjectOfType<HexGrid>();
        var coordinates = new HexCoordinates(int.Parse(words[1]), int.Parse(words[2]));
        var cell = grid != null ? grid.Cells.FirstOrDefault(c => c.coordinates.Equals(coordinates)) : null;
        if (cell == null) return false;
        Host.PointerTarget = null;
        Host.SetMousePosition(Camera.main.WorldToScreenPoint(cell.transform.position));
        return true;
    }

    private static void Press(int button = 0)
    {
        Host.MouseDown(button);
        Host.Step();
    }

    private static void Release(int button = 0)
    {
        Host.MouseUp(button);
        Host.Step();
    }

    /// <summary>Prints what the screen shows of an object: where it stands and how it is turned, its active children, its animation and its texture's scroll.</summary>
    private static void Show(GameObject target)
    {
        var transform = target.transform;
        Console.WriteLine($"{Host.PathOf(target)}: {(target.activeInHierarchy ? "active" : "inactive")}, position {transform.position}, rotation {transform.eulerAngles}");
        Console.WriteLine("  children: " + string.Join(", ", transform.Cast<Transform>().Where(child => child.gameObject.activeSelf).Select(child => child.name)));
        var animator = target.GetComponent<Animator>();
        if (animator != null) Console.WriteLine("  animator: " + animator.Describe());
        var renderer = target.GetComponent<Renderer>();
        if (renderer != null && renderer.material != null) Console.WriteLine("  _MainTex offset: " + renderer.material.GetTextureOffset("_MainTex"));
    }

    /// <summary>Prints every active text and button with its path, as a person would read the screen.</summary>
    public static void PrintUI()
    {
        foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            Console.WriteLine(Host.PathOf(text.gameObject) + ": " + text.text);
        foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.enabled))
            Console.WriteLine(Host.PathOf(text.gameObject) + ": " + text.text);
        foreach (var bar in Object.FindObjectsOfType<Microlight.MicroBar.MicroBar>())
            Console.WriteLine(Host.PathOf(bar.gameObject) + ": bar " + bar.CurrentValue + "/" + bar.MaxHealth);
        foreach (var button in Object.FindObjectsOfType<Button>().Where(b => b.enabled))
            Console.WriteLine("[button] " + Host.PathOf(button.gameObject));
    }
}
