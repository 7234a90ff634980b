// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using UnityEngine;

/// <summary>
/// The build's scene list: one builder per scene, under the names the game loads, in build order
/// (GameSplashBoot is build index 0 and the splash intro index 1, which LaunchGame loads). The
/// order: GameSplashBoot, GameSplashIntro, GameSplashOutro, MainMenu, Gameplay, DeckBuilder,
/// Tutorial, then the scenes of single tools and variants (LaunchGame, IntroVideo, AdTester,
/// CardEvaluator, TutorialLesson).
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.ClearScenes();
        Engine.RegisterScene("GameSplashBoot", SplashScenes.Boot);
        Engine.RegisterScene(EnumHelper.GetSceneNameFromEnum(SceneType.SplashIntro), SplashScenes.Intro);
        Engine.RegisterScene(EnumHelper.GetSceneNameFromEnum(SceneType.SplashOutro), SplashScenes.Outro);
        Engine.RegisterScene(EnumHelper.GetSceneNameFromEnum(SceneType.MainMenu), MainMenuScene.Build);
        Engine.RegisterScene(EnumHelper.GetSceneNameFromEnum(SceneType.Gameplay), GameplayScene.Build);
        Engine.RegisterScene(EnumHelper.GetSceneNameFromEnum(SceneType.DeckBuilder), ToolScenes.DeckBuilder);
        Engine.RegisterScene(EnumHelper.GetSceneNameFromEnum(SceneType.Tutorial), TutorialScenes.Tutorial);
        Engine.RegisterScene("LaunchGame", ToolScenes.LaunchGame);
        Engine.RegisterScene("IntroVideo", ToolScenes.IntroVideo);
        Engine.RegisterScene("AdTester", ToolScenes.AdTester);
        Engine.RegisterScene("CardEvaluator", TutorialScenes.CardEvaluator);
        Engine.RegisterScene("TutorialLesson", TutorialScenes.TutorialLesson);
    }
}
