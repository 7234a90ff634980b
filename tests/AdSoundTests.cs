using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Sound across the scenes, the ads and their catalogue, and the scenes outside the main flow.</summary>
public class AdSoundTests
{
    /// <summary>A new catalogue of image ads, each linking to an address named after it.</summary>
    static void WriteAds(params (AdImageType kind, string name, int weight)[] ads)
    {
        // CreateAdXML leaves an empty catalogue, as the catalogue test checks, so only the ads
        // passed here can be drawn.
        XMLAdvertising.CreateAdXML();
        foreach (var ad in ads)
        {
            XMLAdvertising.CreateAdEntry(new AdData(ad.kind, ad.name, ad.weight, DateTime.Now, DateTime.Now, 0, "http://ads.example/" + ad.name));
        }
    }

    /// <summary>From the main menu, signed in offline, to the Setup screen.</summary>
    static void ToSetup()
    {
        Host.Do("click Play Offline");
        Host.Do("click Start Game");
        // The Setup screen belongs to the Gameplay scene, so the wait is for that scene to load,
        // and the Assert fails if it has not loaded within the limit of 1.
        Assert.True(Engine.RunUntil(() => Game.Scene == "Gameplay", 1));
    }

    [Fact]
    public void LaunchButtonAndIntroVideoSceneEachReachTheirNextScene()
    {
        Game.Start();
        SceneManager.LoadScene("LaunchGame");
        // Scene loads take effect at the end of a frame, so a short run is needed before the Play
        // button can be clicked.
        Engine.RunSeconds(0.1f);
        Host.Click("Play");
        Assert.True(Engine.RunUntil(() => Game.Scene == "GameSplashIntro", 0.2f));

        SceneManager.LoadScene("IntroVideo");
        // The stub videos report playing for at most 3 s of unscaled time, so these waits check
        // only the order: the intro first, the ad later, then GameSplashOutro.
        Engine.RunSeconds(1);
        Assert.Contains("[video] Videos/Intro", Host.Show());
        Engine.RunSeconds(8);
        Assert.Contains("[video] Videos/Ad", Host.Show());
        Assert.True(Engine.RunUntil(() => Game.Scene == "GameSplashOutro", 16));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MusicFollowsTheSceneAndSliderAndAPlayedCardSoundsAtTheEffectsVolume()
    {
        Game.ToMainMenu();
        Engine.RunSeconds(1);
        Assert.Contains("[sound] Audio/Move_Ya at volume 0.3", Host.Show());
        Host.Click("Settings");
        Host.Do("slide Music Volume 0.8");
        Host.Do("slide Effects Volume 0.4");
        // The music slider changes the playing track's volume at once; the effects value is seen
        // only later, on the card sound at 0.4.
        Assert.Contains("[sound] Audio/Move_Ya at volume 0.8", Host.Show());

        ToSetup();
        // Seeding just before Start fixes the shuffle, so the same card is picked from the opening
        // hand on each run.
        UnityEngine.Random.InitState(3);
        Host.Do("click Start");
        Engine.RunSeconds(3);
        Assert.Contains("[sound] Audio/Beat_your_Competition at volume 0.8", Host.Show());
        // The one effects speaker is free again once the opening hand's draw sounds have played.
        Engine.RunSeconds(3);
        // Takes the first card in hand whose highlight is shown and which needs no choice, so
        // dragging it onto Assets plays it with no further input.
        Card card = GameControl.Instance.playerOwner.hand.Select(c => c.GetComponent<Card>()).First(c => c.highlight.gameObject.activeSelf && !c.requiresChoice);
        Host.Do("drag " + card.name + " Assets");
        Assert.Contains("[sound] Audio/draw4 at volume 0.4", Host.Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SlotsShowAdsOfTheirKindRedrawnEachRoundAndViewsAndClicksReachTheServer()
    {
        GameServer server = OnlineTests.server;
        Game.ToMainMenu();
        // Two large ads of equal weight mean either may fill the large slot, so the check below
        // accepts L1 or L2; every other kind has one ad.
        WriteAds((AdImageType.GameBoardLarge, "L1", 1), (AdImageType.GameBoardLarge, "L2", 1), (AdImageType.GameBoardMedium, "M1", 1),
            (AdImageType.GameBoardLogo, "G1", 1), (AdImageType.SetupLogo, "S1", 1));
        string log = Game.Logged(() =>
        {
            ToSetup();
            Host.Do("click Setup Logo Ad");
        });
        Assert.Contains("Application.OpenURL: http://ads.example/S1", log);
        string screen = Host.Show();
        Assert.Contains("[button] Setup Logo Ad showing AdImages/S1", screen);
        Assert.Matches("Large Ad showing AdImages/L[12]", screen);
        Assert.Contains("[button] Medium Ad showing AdImages/M1", screen);
        Assert.Contains("[button] Logo Ad showing AdImages/G1", screen);

        UnityEngine.Random.InitState(3);
        Host.Do("click Start");
        Engine.RunSeconds(3);
        Host.Click("End Turn");
        Assert.True(GameTests.RoundEnded());
        // The large slot may show a different ad in each round, so its two views are checked as
        // the sum of the L1 and L2 counts.
        Host.Do("click Continue");
        // The board's slots are drawn and viewed again; the hidden Setup slot is not.
        Assert.True(Engine.RunUntil(() => server.AdViews.GetValueOrDefault("M1") == 2 && server.AdViews.GetValueOrDefault("G1") == 2
            && server.AdViews.GetValueOrDefault("L1") + server.AdViews.GetValueOrDefault("L2") == 2, 3));
        Assert.Equal((1, 1), (server.AdViews["S1"], server.AdClicks["S1"]));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeckBuilderShowsTheLoadingScreenAndPlaysItsMusic()
    {
        Game.SignedIn();
        Host.Click("Deck Builder");
        Assert.NotNull(GameObject.Find("Loading Screen"));
        Assert.True(Engine.RunUntil(() => Game.Scene == "DeckBuilder", 0.1f));
        Engine.RunSeconds(1);
        Assert.Contains("[sound] Audio/Fly_High at volume 0.3", Host.Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdTesterWritesTheCatalogueAndLogsEachDrawWithItsShare()
    {
        Game.Start();
        string log = Game.Logged(() =>
        {
            SceneManager.LoadScene("AdTester");
            Engine.RunSeconds(1);
        });

        Assert.Equal(6, XMLAdvertising.GetAdEntries().Count);
        Assert.Contains("Selected ad: RENDANOR_Ad-Promo2 || Displayed: 5 / 5 ( 1)", log);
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
        // The video entry is built with no link, so it reads back with an empty URL; each entry
        // carries NULL for the kind of the other ad type.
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
        WriteAds((AdImageType.GameBoardLarge, "Heavy", 3), (AdImageType.GameBoardLarge, "Light", 1), (AdImageType.GameBoardMedium, "Medium", 1),
            (AdImageType.SetupLogo, "Setup", 1), (AdImageType.GameBoardLogo, "Logo", 1));
        // A video entry with the largest weight is added so that the key check below shows image
        // slots never draw it.
        XMLAdvertising.CreateAdEntry(new AdData(AdVideoType.CommercialMedium, "Video", 9, DateTime.Now, DateTime.Now, 0));
        // Inactive slots report no views.
        Func<string, List<ClickableAd>> slot = name => new List<ClickableAd> { Ui.Add<ClickableAd>(null, name, false) };
        AdManager manager = Ui.Add<AdManager>(null, "Ads");
        (manager.largeImageObjects, manager.mediumImageObjects) = (slot("Large"), slot("Medium"));
        (manager.setupLogoImageObjects, manager.gameplayLogoImageObjects) = (slot("Setup"), slot("Logo"));
        // With weights 3 and 1, the Heavy ad should fill the large slot in about 3/4 of 400 draws,
        // that is 300 times; the seed makes the count repeat, and the range 260 to 340 leaves room
        // for chance.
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

        // A kind with no entry of any weight leaves its slots as they were; the others still draw.
        WriteAds((AdImageType.GameBoardLarge, "Unweighted", 0), (AdImageType.GameBoardMedium, "Other", 1));
        // The second manager shares the first one's large and medium slots and has no setup or
        // logo slots, so its draw on the next frame can change only those two.
        AdManager second = Ui.Add<AdManager>(null, "Other Ads");
        (second.largeImageObjects, second.mediumImageObjects) = (manager.largeImageObjects, manager.mediumImageObjects);
        (second.setupLogoImageObjects, second.gameplayLogoImageObjects) = (new List<ClickableAd>(), new List<ClickableAd>());
        Func<List<ClickableAd>, string> shown = slots => slots[0].GetComponent<UnityEngine.UI.Image>().sprite.name;
        // The large slot's ad is noted first because the only large entry now has weight 0, so
        // after the frame that slot must still show it, while the medium slot switches to Other.
        string large = shown(manager.largeImageObjects);
        Engine.Frame();
        Assert.Equal((large, "AdImages/Other"), (shown(manager.largeImageObjects), shown(manager.mediumImageObjects)));
        Assert.Empty(Engine.Errors);
    }
}
