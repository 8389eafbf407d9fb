// The start: does Unity's part. It registers the scenes the scripts load by name, loads "Game", then runs the
// frame loop on typed commands (see the README).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.RealTime = true;
        Engine.LoadSceneNow("Game");
        EngineConsole.Run(Console.In, Console.Out);
    }
}
