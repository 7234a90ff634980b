using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdSoundTests
{
    [Fact]
    public void LaunchButtonAndIntroVideoSceneEachReachTheirNextScene()
    {
        Game.Start();
        SceneManager.LoadScene("LaunchGame");
        Engine.RunSeconds(0.1f);
        Host.Click("Play");
        Assert.True(Engine.RunUntil(() => Game.Scene == "GameSplashIntro", 0.2f));

        SceneManager.LoadScene("IntroVideo");
        Engine.RunSeconds(1);
        Assert.Contains("[video] Videos/Intro", Host.Show());
        Engine.RunSeconds(8);
        Assert.Contains("[video] Videos/Ad", Host.Show());
        Assert.True(Engine.RunUntil(() => Game.Scene == "GameSplashOutro", 16));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MusicChangesWithTheSceneAndFollowsTheMusicSlider()
    {
        Game.ToMainMenu();
        Engine.RunSeconds(1);
        Assert.Contains("[sound] Audio/Move_Ya at volume 0.3", Host.Show());
        Host.Click("Settings");
        Host.Do("slide Music Volume 0.8");
        Assert.Contains("[sound] Audio/Move_Ya at volume 0.8", Host.Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdTesterWritesTheCatalogueAndLogsEachDrawWithItsShare()
    {
        Game.Start();
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            SceneManager.LoadScene("AdTester");
            Engine.RunSeconds(1);
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(6, XMLAdvertising.GetAdEntries().Count);
        Assert.Contains("Selected ad: RENDANOR_Ad-Promo2 || Displayed: 5 / 5 ( 1)", log.ToString());
        Assert.Contains("[image] Large Ad: AdImages/RENDANOR_Ad-Promo", Host.Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CatalogueKeepsEveryFieldOfImageAndVideoEntries()
    {
        Game.Start();
        DateTime start = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        XMLAdvertising.CreateAdXML();
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.SetupLogo, "Logo", 3, start, start.AddDays(9), 12, "http://ads.example/a"));
        XMLAdvertising.CreateAdEntry(new AdData(AdVideoType.IncentiveLong, "Clip", 2, start, start.AddYears(1), 4));

        List<AdData> ads = XMLAdvertising.GetAdEntries();
        Assert.Equal(2, ads.Count);
        AdData image = ads[0], video = ads[1];
        Assert.Equal((AdType.Image, AdImageType.SetupLogo, AdVideoType.NULL, "Logo", 3), (image.type, image.imageType, image.videoType, image.filename, image.weight));
        Assert.Equal((start, start.AddDays(9), 12, "http://ads.example/a"), (image.startDate, image.endDate, image.numTimesDisplayed, image.URL));
        Assert.Equal((AdType.Video, AdImageType.NULL, AdVideoType.IncentiveLong, "Clip", 2), (video.type, video.imageType, video.videoType, video.filename, video.weight));
        Assert.Equal((start.AddYears(1), 4, ""), (video.endDate, video.numTimesDisplayed, video.URL));

        XMLAdvertising.CreateAdXML();
        Assert.Empty(XMLAdvertising.GetAdEntries());
    }

    [Fact]
    public void EachSlotDrawsOnlyAdsOfItsKindByWeight()
    {
        Game.Start();
        DateTime now = DateTime.Now;
        XMLAdvertising.CreateAdXML();
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardLarge, "Heavy", 3, now, now, 0, "http://a.example"));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardLarge, "Light", 1, now, now, 0, ""));
        XMLAdvertising.CreateAdEntry(new AdData(AdVideoType.CommercialMedium, "Video", 9, now, now, 0));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardMedium, "Medium", 1, now, now, 0, ""));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.SetupLogo, "Setup", 1, now, now, 0, ""));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardLogo, "Logo", 1, now, now, 0, ""));
        // Inactive slots report no views.
        Func<string, List<ClickableAd>> slot = name => new List<ClickableAd> { Ui.Add<ClickableAd>(null, name, false) };
        AdManager manager = Ui.Add<AdManager>(null, "Ads");
        (manager.largeImageObjects, manager.mediumImageObjects) = (slot("Large"), slot("Medium"));
        (manager.setupLogoImageObjects, manager.gameplayLogoImageObjects) = (slot("Setup"), slot("Logo"));
        UnityEngine.Random.InitState(7);
        Engine.Frame();

        Dictionary<string, int> drawn = new Dictionary<string, int>();
        for (int i = 0; i < 400; i++)
        {
            AdManager.instance.RotateAds();
            foreach (ClickableAd ad in new[] { manager.largeImageObjects[0], manager.mediumImageObjects[0], manager.setupLogoImageObjects[0], manager.gameplayLogoImageObjects[0] })
            {
                string name = ad.name + " " + ad.GetComponent<UnityEngine.UI.Image>().sprite.name;
                drawn[name] = drawn.GetValueOrDefault(name) + 1;
            }
        }
        Assert.Equal(new[] { "Large AdImages/Heavy", "Large AdImages/Light", "Logo AdImages/Logo", "Medium AdImages/Medium", "Setup AdImages/Setup" }, drawn.Keys.OrderBy(k => k));
        Assert.InRange(drawn["Large AdImages/Heavy"], 260, 340);
        Assert.Empty(Engine.Errors);
    }
}
