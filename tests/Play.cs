using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a fresh game for each test: the stand-in's scene, time, input and prefs are cleared and the
/// game's statics set back to default, then Main is loaded and a second of frames runs.
/// </summary>
static class Play
{
    public static StringWriter Log;

    public static void Start(string profileJson = null, string prefsFile = null)
    {
        Engine.Reset();
        MiliSdkUtil.NoAd = false;
        foreach (var type in typeof(OS_GameManage).Assembly.GetTypes())
            for (var t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
                if (!t.ContainsGenericParameters)
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsLiteral)
                            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Engine.OpenPrefs(prefsFile);
        if (profileJson != null) PlayerPrefs.SetString("OS_User", profileJson);
        Log = new StringWriter();
        Console.SetOut(Log);
        Engine.Load("Main");
        Engine.Step(60);
    }

    /// <summary>A returning player, in the lobby.</summary>
    public static void StartInLobby(string profileFields = "") => Start("{\"isFirstLogin\":false,\"UserLanguage\":\"EN\"" + profileFields + "}");

    public static OS_GameManage Game => SingleClass<OS_GameManage>.Interface;
    public static OS_ArenaManage Arena => OS_ArenaManage.Manage;
    public static void Pass() => Program.Contact(-1);
    public static void Hit(int segment) => Program.Contact(segment);
    public static void Click(string path) => Program.Click(path);
    public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    public static bool Shown(string path) => GameObject.Find(path) != null;
    public static Transform Ball => GameObject.Find("GameWorld/All/Ball").transform;

    /// <summary>Lands on an obstacle of the lowest level still standing.</summary>
    public static void HitObstacle()
    {
        var segments = Program.Segments(Program.LowestLevel()).ToList();
        Hit(segments.FindIndex(t => t.GetComponent<OS_Terrace>().terraceType == TerraceType.Obstacle));
    }

    public static void Die()
    {
        HitObstacle();
        Engine.Step(60);
    }
}
