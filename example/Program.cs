// The start: does Unity's part. It registers the scenes the scripts load by name, loads "Game", then runs the
// frame loop on typed commands (see the README).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The device's language: a machine without one (the invariant culture) stands for an English phone.
        if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "iv")
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        Scenes.Register();
        Engine.RealTime = true;
        Engine.LoadSceneNow("Game");
        EngineConsole.Run(Console.In, Console.Out);
    }
}
