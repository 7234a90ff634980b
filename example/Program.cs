// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using System;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: what the engine's player does. It registers the scenes, starts at the first one and
/// runs frames; game time follows the clock while it waits for the user, and each action line is
/// acted on as it comes.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Console.WriteLine("Type 'help' for the actions.");
        Engine.LoadFirstScene();
        // "--lesson TYPE" names the lesson that the TutorialLesson scene sets up; lessons are
        // played by a signed-in player, so the local profile signs in as Play Offline does.
        int lesson = Array.IndexOf(args, "--lesson");
        if (lesson >= 0 && lesson + 1 < args.Length)
        {
            TutorialScenes.Lesson = args[lesson + 1];
            new GameObject("ProfileManager").AddComponent<ProfileManager>().OnOfflineProfileSignIn();
        }
        // "--scene NAME" starts straight into that scene, with the boot scene's lasting objects.
        int scene = Array.IndexOf(args, "--scene");
        if (scene >= 0 && scene + 1 < args.Length)
        {
            SceneManager.LoadScene(args[scene + 1]);
            Engine.Frame();
        }

        Stopwatch clock = Stopwatch.StartNew();
        double ran = 0;
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The game went on while the user thought.
            Engine.RunSeconds((float)(clock.Elapsed.TotalSeconds - ran));
            if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
            {
                break;
            }
            if (!Engine.QuitRequested)
            {
                Host.Do(line);
            }
            ran = clock.Elapsed.TotalSeconds;
        }
    }
}
