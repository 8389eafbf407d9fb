// Test helper: starts the game as the start command does (Scenes.Register, the "Game" scene), each time as a new
// process would (the game's static fields back to their first values), on a save folder of its own, and runs
// console commands on it. Frames run as fast as they can.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public sealed class GameRun : IDisposable
{
    public readonly string DataPath;
    public readonly StringWriter Log = new StringWriter();

    public GameRun()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Start();
    }

    /// <summary>Starts (or restarts) the program on this run's save folder.</summary>
    public void Start()
    {
        Engine.Reset();
        ResetStatics(typeof(GameManager).Assembly);
        Engine.RealTime = false;
        Engine.Log = Log;
        Application.persistentDataPath = DataPath;
        // An English phone; numbers in the invariant culture, as on this machine, whatever the test machine's own.
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.LoadSceneNow("Game");
        Engine.Run(1f);
    }

    /// <summary>Quits (OnApplicationQuit) and starts again on the same save.</summary>
    public void Restart()
    {
        Engine.Quit();
        Start();
    }

    static List<(FieldInfo field, object value)> firstValues;

    /// <summary>Puts every static field of the game back to the value it had before the first start.</summary>
    static void ResetStatics(Assembly a)
    {
        if (firstValues == null)
        {
            var types = a.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
            foreach (var t in types) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            firstValues = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
        }
        foreach (var (f, v) in firstValues) f.SetValue(null, Copy(v));
    }

    static object Copy(object v) => v switch
    {
        Array a => a.Clone(),
        System.Collections.ICollection c when v.GetType().IsGenericType => Activator.CreateInstance(v.GetType(), c),
        _ => v,
    };

    /// <summary>Runs a console command; returns what it printed.</summary>
    public string Cmd(string line)
    {
        var w = new StringWriter();
        EngineConsole.Execute(line, w);
        return w.ToString();
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public List<string> Screen() => EngineConsole.Screen();

    /// <summary>Exceptions the scripts threw so far.</summary>
    public string[] Exceptions() => Log.ToString().Split('\n').Where(l => l.StartsWith("Exception:")).ToArray();

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
