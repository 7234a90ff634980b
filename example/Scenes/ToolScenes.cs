// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The scenes outside the main flow: the launcher, the intro video scene, the ad tester, and the
/// deck builder, which has no script of its own yet.
/// </summary>
public static class ToolScenes
{
    /// <summary>A launcher whose button starts the splash (build index 1).</summary>
    public static void LaunchGame()
    {
        Ui.Button(Ui.Canvas(), "Launch Game", "Play").gameObject.AddComponent<LaunchGame>();
    }

    /// <summary>The intro video, then the ad video, each on its own object with its clip set.</summary>
    public static void IntroVideo()
    {
        Transform canvas = Ui.Canvas();
        IntroVid intro = Ui.Add<IntroVid>(canvas, "Intro");
        intro.introVid = Video(canvas, "Intro Video", "Videos/Intro");
        intro.AdVid = Video(canvas, "Ad Video", "Videos/Ad");
    }

    static GameObject Video(Transform parent, string name, string clip)
    {
        VideoPlayer player = Ui.Add<VideoPlayer>(parent, name);
        player.clip = Resources.Load<VideoClip>(clip);
        return player.gameObject;
    }

    /// <summary>The ad tester with its large and medium images.</summary>
    public static void AdTester()
    {
        Transform canvas = Ui.Canvas();
        AdTester tester = Ui.Add<AdTester>(canvas, "Ad Tester");
        tester.largeImage = Ui.Image(canvas, "Large Ad");
        tester.mediumImage = Ui.Image(canvas, "Medium Ad");
    }

    /// <summary>The deck builder: its settings and its title.</summary>
    public static void DeckBuilder()
    {
        Ui.Add<CTD.Settings>(null, "Settings");
        Transform canvas = Ui.Canvas();
        Ui.Text(canvas, "Title", "Deck Builder");
    }
}
