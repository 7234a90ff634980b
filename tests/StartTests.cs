/*
 * Follows the game from launch to the main menu. In order, it checks the intro video in
 * GameSplashIntro, then the outro scene's logo fades, then the Start Game button and the
 * signed-out menu it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashPlaysTheIntroFadesTheLogosAndItsButtonOpensTheMainMenu()
    {
        Game.Start();
        Assert.True(Engine.RunUntil(() => Game.Scene == "GameSplashIntro", 1));
        Assert.True(Engine.RunUntil(() => VideoAdManager.instance != null && VideoAdManager.instance.videoPlayer.isPlaying, 1));
        Assert.Equal("AdVideos/RENDANORIntroFinalHD", VideoAdManager.instance.videoPlayer.clip.name);
        Assert.True(Engine.RunUntil(() => Game.Scene == "GameSplashOutro", 10));

        Image first = GameObject.Find("Studio Logo").GetComponent<Image>();
        Image last = GameObject.Find("Game Logo").GetComponent<Image>();
        // The studio logo reaches full opacity first. When Start Game appears, the studio logo has
        // faded to 0 and the game logo is fully shown.
        Assert.True(Engine.RunUntil(() => first.color.a == 1, 3));
        Assert.Null(GameObject.Find("Start Game"));
        Assert.True(Engine.RunUntil(() => GameTests.Shown("Start Game"), 10));
        Assert.Equal(0, first.color.a);
        Assert.Equal(1, last.color.a);

        Game.ClickStartGame();
        string screen = Host.Show();
        Assert.Contains("[button] Play Offline", screen);
        Assert.Contains("[button] Create Profile", screen);
        Assert.DoesNotContain("[button] Start Game", screen);
        Assert.Empty(Engine.Errors);
    }
}
