// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The start: the boot scene with the objects that live on through every scene, the splash intro
/// video and the splash outro with its logos and start button.
/// </summary>
public static class SplashScenes
{
    public static void Boot()
    {
        Ui.Add<CTD.Settings>(null, "Settings");
        Ui.Add<SoundController>(null, "SoundController");
        Ui.Add<WWWQuery>(null, "WWWQuery");
        Ui.Add<GameSplashBoot>(null, "GameSplashBoot");
    }

    public static void Intro()
    {
        Transform canvas = Ui.Canvas();
        VideoAdManager videoAdManager = Ui.Add<VideoAdManager>(null, "VideoAdManager");
        videoAdManager.videoPlayer = videoAdManager.gameObject.AddComponent<VideoPlayer>();
        videoAdManager.adMenu = BonusWindow(videoAdManager.transform);
        Ui.Add<TempSplashVideoHandler>(canvas, "Splash Video").videoAdManager = videoAdManager;
    }

    /// <summary>The bonus window kept with the video ad manager; the main menu shows it.</summary>
    static GameObject BonusWindow(Transform parent)
    {
        GameObject window = Ui.Window(parent, "Bonus Window", "Bonus");
        Ui.Text(window.transform, "Info", "Watch an ad to earn bonus coins.");
        return window;
    }

    public static void Outro()
    {
        Transform canvas = Ui.Canvas();
        MainMenuHandler handler = Ui.Add<MainMenuHandler>(canvas, "Splash");
        handler.logos = new List<Image> { Ui.Image(canvas, "Studio Logo"), Ui.Image(canvas, "Game Logo") };
        handler.startGame = Ui.Button(canvas, "Start Game", "Start", false);
        handler.ps = Ui.Add<ParticleSystem>(canvas, "Sparkles");
    }
}
