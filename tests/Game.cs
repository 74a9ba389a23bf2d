using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's own start on a fresh data folder, and plays it as a
/// player would: holds, waits, clicks and reads the screen.
/// </summary>
static class Game
{
    public static void Start(string group, int seed = 1, bool keepData = false)
    {
        if (!keepData) NewData();
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        Program.Boot(group);
    }

    /// <summary>A fresh data folder, for a test that stores prefs before its start.</summary>
    public static void NewData() => Application.persistentDataPath = Directory.CreateTempSubdirectory("hoop").FullName;

    /// <summary>Quits (saving prefs) and starts again on a copy of the data folder, read anew.</summary>
    public static void Restart(string group)
    {
        PlayerPrefs.Save();
        var copy = Directory.CreateTempSubdirectory("hoop").FullName;
        foreach (var file in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(copy, Path.GetRelativePath(Application.persistentDataPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Application.persistentDataPath = copy;
        Start(group, keepData: true);
    }

    public static void Hold(float seconds) => Program.Hold(seconds);
    public static void Wait(float seconds) => Host.Run(seconds);
    public static string Click(string name) => Program.Click(name);
    public static string Screen => Program.Screen();

    public static bool WaitFor(Func<bool> condition, float seconds = 10)
    {
        for (int i = 0; i < seconds * 60; i++, Host.Step())
            if (condition()) return true;
        return condition();
    }

    public static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<Transform>().First(t => t.name == name).GetComponent<T>();

    public static GameObject Go(string name) => Find<Transform>(name).gameObject;

    public static string Text(string name)
    {
        var go = Go(name);
        return go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>().text;
    }

    public static bool Shown(string screen) => Screen.Split('\n').First(l => l.StartsWith("screens:")).Contains(" " + screen);
}
