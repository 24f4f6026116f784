// The host: it does the Unity player's part. It builds the scenes, runs the frames, takes the touch
// controls and clicks from standard input, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ControlFreak2;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 1f / 60f;
    static readonly Assembly Game = typeof(GameManager).Assembly;

    public static void Main(string[] args)
    {
        Boot(args.FirstOrDefault());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            try { Console.WriteLine(Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); Console.Error.WriteLine(e); }
        }
    }

    /// <summary>Starts the game as the player does: a fresh world, then MainScene, or with "pools"
    /// the pool scripts' scene.</summary>
    public static void Boot(string scene = null)
    {
        Engine.Reset();
        Scenes.Register();
        if (scene == "pools") Scenes.Pools();
        else SceneManager.Load(SceneIndex.MainScene);
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames; i++) Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command line and returns what it printed.</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                return "waited " + arg + " s";
            case "click":
                return Click(arg, words.Length > 2 ? words[2] : null);
            case "hold":
                if (Covered(arg)) return arg + " is not on screen";
                CF2Input.SetButton(arg, true);
                return "holding " + arg;
            case "release":
                CF2Input.SetButton(arg, false);
                return "released " + arg;
            case "tap":
                if (Covered(arg)) return arg + " is not on screen";
                CF2Input.SetButton(arg, true);
                Engine.Frame(FrameTime);
                CF2Input.SetButton(arg, false);
                return "tapped " + arg;
            case "stick":
                CF2Input.SetAxis("Horizontal", float.Parse(arg, CultureInfo.InvariantCulture));
                CF2Input.SetAxis("Vertical", float.Parse(words[2], CultureInfo.InvariantCulture));
                return "stick " + arg + " " + words[2];
            case "screen":
                return Screen();
            default:
                return "unknown command " + words[0];
        }
    }

    /// <summary>The active components of the game's type of that name, in creation order.</summary>
    public static List<Component> Find(string typeName)
    {
        Type type = Game.GetType(typeName) ?? throw new ArgumentException("no type " + typeName);
        return UnityEngine.Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType).ToList();
    }

    /// <summary>Type.Method [arg] calls a public method of the component on screen; Type#n.Field
    /// presses the button in that field of the n-th one (from 0). A method whose button is hidden is refused.</summary>
    static string Click(string target, string arg)
    {
        string[] parts = target.Split('.');
        string[] typeAndIndex = parts[0].Split('#');
        List<BaseDialog> open = OpenDialogs();
        List<Component> found = Find(typeAndIndex[0]).Where(c => OnScreen(c, open)).ToList();
        int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) : 0;
        if (found.Count <= index) return "nothing to click: no " + parts[0] + " on screen";
        Component c = found[index];
        if (typeAndIndex.Length > 1)
        {
            var button = (Button)c.GetType().GetField(parts[1]).GetValue(c);
            button.onClick.Invoke();
            return "clicked " + target;
        }
        List<ButtonCall> buttons = c.gameObject.GetComponentsInChildren<ButtonCall>(true).Where(b => b.target == c && b.method == parts[1]).ToList();
        if (buttons.Count > 0 && !buttons.Any(b => b.gameObject.activeInHierarchy)) return "nothing to click: the button of " + target + " is hidden";
        MethodInfo m = c.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        ParameterInfo[] ps = m.GetParameters();
        object[] args = ps.Length == 0 ? null : new[] { ps[0].ParameterType == typeof(int) ? (object)int.Parse(arg) : arg };
        m.Invoke(c, args);
        return "clicked " + target + (arg == null ? "" : " " + arg);
    }

    /// <summary>A touch button that the controls show and hide, hidden now, cannot be pressed.</summary>
    static bool Covered(string button)
    {
        InputGUIHandle controls = UnityEngine.Object.FindObjectsOfType<InputGUIHandle>().FirstOrDefault();
        Transform shown = controls == null ? null : controls.transform.Find(button);
        return shown != null && !shown.gameObject.activeSelf;
    }

    static List<BaseDialog> OpenDialogs()
    {
        return Find("BaseDialog").Cast<BaseDialog>().Where(d => !Hidden(d.gameObject)).ToList();
    }

    /// <summary>Under a shown Canvas, and inside the open dialog while one is open.</summary>
    static bool OnScreen(Component c, List<BaseDialog> open)
    {
        bool underCanvas = false, underOpenDialog = open.Count == 0;
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            underCanvas |= t.GetComponent<Canvas>() != null;
            underOpenDialog |= open.Any(d => d.transform == t);
        }
        return underCanvas && underOpenDialog && !Hidden(c.gameObject);
    }

    /// <summary>The instances a pool has made, spawned or not.</summary>
    public static GameObject[] Instances(SpawnPool pool)
    {
        return pool.gameObject.GetComponentsInChildren<Transform>(true).Where(t => t.parent == pool.transform).Select(t => t.gameObject).ToArray();
    }

    static bool Hidden(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if ((canvas != null && !canvas.enabled) || t.localScale.x == 0) return true;
        }
        return false;
    }

    /// <summary>The current view and open dialogs, every Text, every Image and sprite shown, and the fighters.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (View v in Find("View")) sb.AppendLine("view: " + v.viewID);
        foreach (BaseDialog d in OpenDialogs()) sb.AppendLine("dialog: " + d.dialogID);
        foreach (GameObject go in Engine.ActiveObjects())
        {
            if (Hidden(go)) continue;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0) sb.AppendLine("  " + go.name + ": " + text.text);
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.AppendLine("  " + go.name + " [" + image.sprite.name + "]");
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null) sb.AppendLine("  " + go.name + " <" + sprite.sprite.name + ">");
        }
        foreach (BaseCharacter f in Find("BaseCharacter"))
            sb.AppendLine(string.Format("fighter {0}: {1} HP {2}/{3} KI {4:0}", f.name, f.animator.CurrentStateName, (int)f.HP, (int)f.maxHP, f.KI));
        foreach (SpawnPool pool in UnityEngine.Object.FindObjectsOfType<SpawnPool>())
        {
            GameObject[] instances = Instances(pool);
            sb.AppendLine(string.Format("pool {0}: {1} active, {2} inactive", pool.poolName, instances.Count(go => go.activeSelf), instances.Count(go => !go.activeSelf)));
        }
        return sb.ToString().TrimEnd();
    }
}
