// The start: does the host's part that Unity would do. It loads the Main prefab, runs frames, and
// reads one command a line on standard input (see README.md). At the end of input the app loses
// focus and quits, so the profile is saved in the prefs file.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Main(string[] args)
    {
        Engine.OpenPrefs(args.Length > 0 ? args[0] : "playerprefs.json");
        Engine.Load("Main");
        Engine.Step(60);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2);
            if (words[0].Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            string arg = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "frames": Engine.Step(int.Parse(arg)); break;
                case "click": Click(arg); break;
                case "drag": Drag(float.Parse(arg)); break;
                case "pass": Contact(-1); break;
                case "hit": Contact(int.Parse(arg)); break;
                case "texts": Texts(); break;
                case "state": State(); break;
                default: Console.WriteLine("unknown command"); break;
            }
        }
        Engine.Focus(false);
        Engine.Quit();
    }

    public static void Click(string path)
    {
        var button = GameObject.Find(path)?.GetComponent<Button>();
        if (button == null) Console.WriteLine("no active button " + path);
        else button.onClick.Invoke();
        Engine.Step(1);
    }

    public static void Drag(float dx)
    {
        for (int i = 0; i <= 5; i++)
        {
            Engine.SetMouse(true, new Vector3(500 + dx * i / 5, 500, 0));
            Engine.Step(1);
        }
        Engine.SetMouse(false, Vector3.zero);
        Engine.Step(1);
        Console.WriteLine("tower turned to " + OS_ArenaManage.Manage.AllBuilding.localEulerAngles.y.ToString("0.#"));
    }

    /// <summary>The level with the lowest tier whose pass collider is still enabled.</summary>
    public static OS_Building LowestLevel() => OS_ArenaManage.Manage.surviveBuildingDic.OrderBy(p => p.Key).Select(p => p.Value)
        .FirstOrDefault(b => b.transform.Find("Collider").GetComponent<Collider>().enabled);

    /// <summary>The level's segments in place (pooled ones are inactive).</summary>
    public static Transform[] Segments(OS_Building level)
    {
        var annulus = level.transform.Find("Annulus");
        return Enumerable.Range(0, annulus.childCount).Select(annulus.GetChild).Where(t => t.gameObject.activeSelf).ToArray();
    }

    /// <summary>
    /// Physics' part: the ball meets the lowest level still standing: its pass collider (segment -1)
    /// or segment K, which it leaves a few frames later.
    /// </summary>
    public static void Contact(int segment)
    {
        var level = LowestLevel();
        if (level == null) { Console.WriteLine("no level to meet"); return; }
        var ball = GameObject.Find("GameWorld/All/Ball");
        ball.transform.position = new Vector3(ball.transform.position.x, level.transform.position.y, ball.transform.position.z);
        Collider collider;
        if (segment < 0)
            collider = level.transform.Find("Collider").GetComponent<Collider>();
        else
        {
            var segments = Segments(level);
            if (segment >= segments.Length) { Console.WriteLine("level " + level.name + " has " + segments.Length + " segments"); return; }
            collider = segments[segment].Find("meshCollider").GetComponent<Collider>();
        }
        Console.WriteLine((segment < 0 ? "pass level " : "hit level ") + level.name + (segment < 0 ? string.Empty : " segment " + segment));
        ball.SendMessage("OnTriggerEnter", collider);
        Engine.Step(segment < 0 ? 1 : 5);
        if (segment >= 0) ball.SendMessage("OnTriggerExit", collider);
        Engine.Step(1);
    }

    public static void Texts()
    {
        foreach (var text in Engine.All<Text>())
            Console.WriteLine(Path(text.transform) + ": " + text.text);
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    public static void State()
    {
        var game = SingleClass<OS_GameManage>.Interface;
        var arena = OS_ArenaManage.Manage;
        Console.WriteLine("state " + game.CurrentGameState + ", " + arena.CurrentArenaType + " level " + OS_User.Mange._arenaLevel
            + ", tier " + arena.CurrentTier + ", score " + game.PlayScore + ", gems " + OS_User.Mange._gem);
    }
}
