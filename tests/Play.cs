// Starts the game as the program does, in a fresh data folder, and plays it through the start's
// commands; reads what the game shows (look), prints and saves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
    public readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    // The game's static fields as a new process has them.
    private static readonly List<(FieldInfo, object)> statics = typeof(Data).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null))).ToList();

    // Saved progress may be set through PlayerPrefs before Start.
    public Play(string culture = "en-US")
    {
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        CultureInfo.CurrentCulture.ClearCachedData();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "alpaka-test-" + Guid.NewGuid());
        // A new process: the game's static state starts again.
        foreach (var (field, value) in statics) field.SetValue(null, value is Array a ? a.Clone() : value);
        UnityEngine.Random.InitState(1);
        Console.SetOut(log);
    }

    public Play Start()
    {
        Scene.Build();
        PlayerLoop.Frame();
        return this;
    }

    // Foods due at once (true) or still recharging (false).
    public static void Foods(params bool[] due)
    {
        for (int i = 0; i < due.Length; i++)
        {
            PlayerPrefs.SetString("FOOD_CHARGE_TIME_" + i, due[i] ? "1" : DateTime.Now.Ticks.ToString());
            PlayerPrefs.SetString("FOOD_CHARGE_LIMIT_" + i, due[i] ? "0" : "36000000000");
        }
    }

    // Level 6 with the rival out.
    public static void Rival(int power, int hp)
    {
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 6);
        PlayerPrefs.SetInt("ENDING_ENABLED_0", 1);
        PlayerPrefs.SetInt("ENDING_ENABLED_1", 1);
        PlayerPrefs.SetInt("ENEMY_ENABLE", 1);
        PlayerPrefs.SetInt("POWER", power);
        PlayerPrefs.SetInt("ENEMY_HP", hp);
    }

    public void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Command(c);
    }

    public List<string> Look() { return Host.Look(); }

    // The look lines of a texture or sprite by name.
    public List<string> Seen(string name)
    {
        return Look().Where(l => l.Split(' ')[1] == name).ToList();
    }

    public Vector2 Point(string line)
    {
        string[] w = line.Split(' ');
        return new Vector2(float.Parse(w[w.Length - 2], CultureInfo.InvariantCulture), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
    }

    public void Tap(string name, int index = 0)
    {
        List<string> seen = Seen(name);
        Assert.True(seen.Count > index, name + " is not on the screen");
        Vector2 p = Point(seen[index]);
        PlayerLoop.Tap(p.x, p.y);
    }

    // Knocks down the first food on the screen, then absorbs it.
    public void Feed()
    {
        Tap("alpaka");
        Do("wait 2");
        Vector2 p = Point(Seen("alpaka").First(l => l.Split(' ')[2] == "alpaka_1_down"));
        PlayerLoop.Tap(p.x, p.y);
        Do("wait 2");
    }

    // Runs frames until what is seen fits, for at most the given seconds.
    public bool Until(float seconds, Func<List<string>, bool> fits)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (fits(Look())) return true;
            PlayerLoop.Run(0.1f);
        }
        return fits(Look());
    }

    // A tap on a GUI rect (origin top-left), as the player taps a button drawn inside a bigger image.
    public void Tap(Rect r)
    {
        PlayerLoop.Tap(r.center.x, Screen.height - r.center.y);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        PlayerPrefs.Save();
        Directory.Delete(Application.persistentDataPath, true);
        Assert.Equal(0, PlayerLoop.errors);
    }
}
