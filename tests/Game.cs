using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example program does: the same scene builders, a fresh engine and a
/// fresh data folder for each test.
/// </summary>
public static class Game
{
    public static string Scene => SceneManager.GetActiveScene().name;

    public static void Start()
    {
        Engine.Reset();
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        string assets = Path.Combine(data, "StreamingAssets");
        Directory.CreateDirectory(assets);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")))
        {
            File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
        }
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", data);
        Environment.SetEnvironmentVariable("GAME_STREAMING_ASSETS_PATH", assets);
        Scenes.Register();
        Engine.LoadFirstScene();
    }

    /// <summary>Boots, lets the splash run and clicks its start button.</summary>
    public static void ToMainMenu()
    {
        Start();
        Assert.True(Engine.RunUntil(() => Scene == "GameSplashOutro" && GameTests.Shown("Start Game"), 30));
        ClickStartGame();
    }

    /// <summary>The splash's Start Game, the main menu it opens, and the moment after.</summary>
    public static void ClickStartGame()
    {
        Host.Click("Start Game");
        Assert.True(Engine.RunUntil(() => Scene == "MainMenu", 1));
        Engine.RunSeconds(0.2f);
    }

    /// <summary>The main menu, signed in offline by Play Offline.</summary>
    public static void SignedIn()
    {
        ToMainMenu();
        GameTests.Click("Play Offline");
    }

    /// <summary>What the game writes to the console while it acts.</summary>
    public static string Logged(Action act)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
