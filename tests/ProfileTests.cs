/*
 * Exercises the main menu's signed-out and offline paths, the local XML profile files, settings
 * that survive scene loads, and the AI profiles, all inside the running game. The test drives the
 * game through the Game, Host and Engine helpers. ReloadMenu rebuilds the menu by loading the
 * outro splash and clicking Start Game, which lets tests check what persists across a scene load.
 * Assertions compare what the UI shows with what XML reads back from disk. Each test ends by
 * requiring that Engine.Errors stayed empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProfileTests
{
    static void ReloadMenu()
    {
        SceneManager.LoadScene("GameSplashOutro");
        // Checking the scene name as well as the button makes sure the outro has actually loaded,
        // not just that a Start Game button is visible.
        Assert.True(Engine.RunUntil(() => GameTests.Shown("Start Game") && Game.Scene == "GameSplashOutro", 15));
        Game.ClickStartGame();
    }

    [Fact]
    public void MenuShowsTheSignedOutButtonsAndOpensItsWindows()
    {
        Game.ToMainMenu();
        // The second argument names the failing button in the assertion message.
        foreach (string hidden in new[] { "Start Game", "Deck Builder", "Help", "Bonus" })
        {
            Assert.False(GameTests.Shown(hidden), hidden);
        }
        foreach (string window in new[] { "Credits", "Create Profile", "Settings", "Version Notes", "Feedback" })
        {
            Host.Do("click " + window);
            Assert.True(GameTests.Shown(window + " Window"), window);
        }
        string console = Game.Logged(() => Host.Do("click Take Survey 2"));
        Assert.Contains("Application.OpenURL: https://", console);
        // Both windows were left open by the loop, so a second click on each hides it again.
        Host.Do("click Version Notes");
        Host.Do("click Feedback");
        Assert.False(GameTests.Shown("Version Notes Window") || GameTests.Shown("Feedback Window"));
        Host.Do("click Quit");
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayOfflineCreatesSignsInKeepsAndSignsOutTheLocalProfile()
    {
        // Game.SignedIn leaves the offline LocalPlayer profile signed in, as the assertions below
        // show.
        Game.SignedIn();
        PlayerData local = ProfileManager.instance.GetCurrentPlayer();
        Assert.Equal("LocalPlayer", GameTests.Text("Profile Name"));
        // The default color is cast to Color so it can be compared with the label's color.
        Assert.Equal((Color)ProfileWriter.defaultPlayerColor, GameObject.Find("Profile Name").GetComponent<TextMeshProUGUI>().color);
        Assert.Equal("0", GameTests.Text("Coins"));
        Assert.True(GameTests.Shown("Start Game") && GameTests.Shown("Deck Builder") && !GameTests.Shown("Play Offline"));
        Assert.Equal(new List<string> { "StarterDeck" }, XML.GetDeckNames(XML.LoadPlayerXML("LocalPlayer")));
        Host.Click("View Stats");
        Assert.Equal("0", GameTests.Text("Games Played"));
        // Only the owned count of 53 is pinned; the total after the slash is not checked.
        Assert.StartsWith("53 / ", GameTests.Text("Cards Owned"));
        Host.Click("Bonus");
        // While the Bonus window is open, View Stats and Sign Out are hidden. After Close, one
        // engine frame must pass before both show again.
        Assert.True(GameTests.Shown("Bonus Window") && !GameTests.Shown("View Stats") && !GameTests.Shown("Sign Out"));
        Host.Click("Close");
        Engine.Frame();
        Assert.True(GameTests.Shown("View Stats") && GameTests.Shown("Sign Out"));

        // Currency changes on the signed-in profile go to its file, so the rebuilt menu shows 250.
        local.UpdateCurrency(250);
        ReloadMenu();
        Assert.Equal("250", GameTests.Text("Coins"));
        Assert.True(GameTests.Shown("Start Game"));

        GameTests.Click("Sign Out");
        Assert.False(ProfileManager.instance.IsPlayerSignedIn());
        // Signing out of the offline profile switches the settings back to online play.
        Assert.True(CTD.Settings.instance.isPlayingOnline);
        Assert.Equal("[No Player Profile Loaded]", GameTests.Text("Profile Name"));
        Assert.True(GameTests.Shown("Play Offline") && !GameTests.Shown("Start Game") && !GameTests.Shown("Deck Builder"));

        GameTests.Click("Play Offline");
        // Play Offline loads a new PlayerData, which still shows 250 because that value came from
        // the file.
        Assert.NotSame(local, ProfileManager.instance.GetCurrentPlayer());
        Assert.Equal("250", GameTests.Text("Coins"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DamagedLocalProfileIsRebuiltWithItsCountersAndABonus()
    {
        Game.ToMainMenu();
        // The written profile has a foreign name, no Losses, no decks and an empty Shop element.
        File.WriteAllText(XMLUtility.GetPathForXMLFile("LocalPlayer"), "<Player><Name>Somebody</Name><Color>00FF00FF</Color>" +
            "<Wins>4</Wins><Ties>1</Ties><Currency>300</Currency><GamesPlayed>10</GamesPlayed><RoundsPlayed>37</RoundsPlayed>" +
            "<AccumulatedScore>250</AccumulatedScore><TotalCurrencyEarned>1200</TotalCurrencyEarned><Shop /></Player>");
        GameTests.Click("Play Offline");
        Assert.Equal("LocalPlayer", GameTests.Text("Profile Name"));
        // The balance comes back as 6200, more than the 300 stored in the file; this is the bonus
        // the test name refers to.
        Assert.Equal("6200", GameTests.Text("Coins"));
        PlayerData saved = XML.GetPlayerData("LocalPlayer");
        // With no Losses element in the file, losses come back as 5, which is 10 played minus 4
        // won minus 1 tied. The other counters keep their stored values.
        Assert.Equal(new[] { 10, 4, 1, 5, 37, 250, 6200 }, new[] { saved.gamesPlayed, saved.gamesWon, saved.gamesTied, saved.gamesLost,
            saved.accumulatedRoundsPlayed, saved.accumulatedTotalScore, saved.currentBalance });
        Assert.Equal(CardFactory.baseDeck, XML.GetDeckFromXML(saved.xml, "StarterDeck"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsSlidersChangeSettingsAndLabelsAndHoldAcrossSceneLoads()
    {
        Game.ToMainMenu();
        Host.Click("Settings");
        Host.Do("slide Music Volume 0.55");
        Host.Do("slide Effects Volume 0");
        Host.Do("slide AI Speed 2");
        // A volume of 0.55 shows as "55" in the first two characters, 0 shows as "0", and AI speed
        // 2 shows as "Fast".
        Assert.Equal(new[] { "55", "0", "Fast" }, new[] { GameTests.Text("Music Volume Value").Substring(0, 2).Trim(), GameTests.Text("Effects Volume Value").Substring(0, 1), GameTests.Text("AI Speed Value") });
        // Setting AISpeed in code also updates the label, so the view listens to the setting's
        // change event. It is set back to Fast so the persisted value can be checked after the
        // reload.
        CTD.Settings.instance.AISpeed = GameSpeed.Normal;
        Assert.Equal("Normal", GameTests.Text("AI Speed Value"));
        CTD.Settings.instance.AISpeed = GameSpeed.Fast;
        // The unloaded menu's views leave the static events they listened to.
        System.Func<int> handlersOfDestroyedObjects = () => new System.Delegate[] { CTD.Settings.onMusicVolumeChanged, CTD.Settings.onSFXVolumeChanged,
            CTD.Settings.onAISpeedChanged, ProfileOnlineLoginView.onWindowClosed, ProfileOfflineLoginView.onWindowClosed, CTD.ProfileReader.onAccountLoginFailed }
            .SelectMany(e => e?.GetInvocationList() ?? new System.Delegate[0]).Count(d => d.Target is Object o && !o);
        // The lambda counts handlers whose target is a destroyed Unity object, which Unity's
        // overloaded bool reports as false; an event with no handlers adds none. An equal count
        // after the reload shows that the reload added no dangling handler.
        int handlers = handlersOfDestroyedObjects();
        ReloadMenu();
        Assert.Equal(handlers, handlersOfDestroyedObjects());
        Host.Click("Settings");
        Assert.Equal(0.55f, CTD.Settings.instance.volumeBGM);
        Assert.Equal(0f, CTD.Settings.instance.volumeSFX);
        Assert.Equal(GameSpeed.Fast, CTD.Settings.instance.AISpeed);
        // The new menu's sliders are set from the stored settings and are not left at their scene
        // defaults.
        Assert.Equal(new[] { 0.55f, 0f, 2f }, new[] { Host.Find<UnityEngine.UI.Slider>("Music Volume").value, Host.Find<UnityEngine.UI.Slider>("Effects Volume").value, Host.Find<UnityEngine.UI.Slider>("AI Speed").value });
        Assert.Equal("Fast", GameTests.Text("AI Speed Value"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ProfileWriterCallsChangeTheSignedInOfflineProfilesFile()
    {
        Game.ToMainMenu();
        Host.Click("Play Offline");
        PlayerData local = ProfileManager.instance.GetCurrentPlayer();
        ProfileWriter.UpdatePlayerDeck(new Dictionary<CardName, int> { { CardName.Phishing, 2 } }, "Mine");
        Assert.Equal(2, XML.GetDeckFromXML(XML.LoadPlayerXML("LocalPlayer"), "Mine")[CardName.Phishing]);
        ProfileWriter.InsertPlayerShopData(CardName.Firewall);
        ProfileWriter.DeletePlayerDeck("Mine");
        // Right after the shop insert and the deck delete, the file still reads 53 cards and still
        // has the deck "Mine".
        Assert.Equal(53, XML.GetPlayerData("LocalPlayer").cardsOwned);
        Assert.Contains("Mine", XML.GetDeckNames(XML.LoadPlayerXML("LocalPlayer")));
        ProfileWriter.UpdatePlayerShopData(CardName.Phishing, 4);
        local.gamesForfeit = 3;
        ProfileWriter.UpdatePlayerProfile(local, PlayerAttribute.Forfeits);
        // After the later shop update and profile write, the file holds the forfeits, 55 cards, a
        // Firewall entry of 0, and no "Mine" deck.
        PlayerData saved = XML.GetPlayerData("LocalPlayer");
        Assert.Equal(3, saved.gamesForfeit);
        Assert.Equal(55, saved.cardsOwned);
        Assert.Equal("0", saved.xml.SelectSingleNode("/Player/Shop/Firewall").InnerText);
        Assert.DoesNotContain("Mine", XML.GetDeckNames(saved.xml));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnlyTheSignedInPlayersChangesAreSaved()
    {
        Game.ToMainMenu();
        Host.Click("Play Offline");
        // Changes to an AI profile, or to a copy read from a file, are not saved; only the
        // signed-in player's own object writes.
        PlayerData bot = CTD.ProfileReader.GetAIProfileData("~AttackerBot");
        bot.UpdateGamesWon(1);
        PlayerData copy = XML.GetPlayerData("LocalPlayer");
        copy.UpdateCurrency(50);
        Assert.Equal(0, XML.GetPlayerData("LocalPlayer").currentBalance);
        Assert.Equal(0, XML.GetPlayerData("~AttackerBot").gamesWon);
        // The AI profile's file is only found by its name with the leading tilde.
        Assert.Null(XML.LoadPlayerXML("AttackerBot"));
        ProfileManager.instance.GetCurrentPlayer().UpdateGamesWon(2);
        Assert.Equal(2, XML.GetPlayerData("LocalPlayer").gamesWon);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ProfileDocumentRoundTripsAndGivesCommaFreeServerSections()
    {
        Game.Start();
        XML.CreateLocalPlayer("Alice", new Color32(10, 20, 30, 255), 40, false, "Mascot2.0");
        // Creating the same name again does not replace the profile, so the color, balance and
        // avatar of the first call remain.
        XML.CreateLocalPlayer("Alice", Color.white, 99, false, "Other");
        PlayerData alice = XML.GetPlayerData("Alice");
        Assert.Equal(new Color32(10, 20, 30, 255), (Color32)alice.color);
        Assert.Equal(40, alice.currentBalance);
        Assert.Equal("Mascot2.0", alice.avatarFilename);
        Assert.Equal(new List<string> { "StarterDeck" }, XML.GetDeckNames(alice.xml));
        Assert.Equal(CardFactory.baseDeck, XML.GetDeckFromXML(alice.xml, "StarterDeck"));
        Assert.Null(XML.GetDeckFromXML(alice.xml, "Missing"));
        Assert.Null(XML.LoadPlayerXML("Nobody"));

        alice.UpdateGamesWon(3);
        alice.date = new System.DateTime(2024, 5, 6, 7, 8, 9);
        // The attributes are written into the in-memory document, and reading back from that same
        // document returns the new wins and date.
        XML.UpdatePlayerXML(alice.xml, alice, PlayerAttribute.Wins);
        XML.UpdatePlayerXML(alice.xml, alice, PlayerAttribute.LastTimeUpdated);
        PlayerData copy = XML.GetPlayerData(alice.xml);
        Assert.Equal(3, copy.gamesWon);
        Assert.Equal(alice.date, copy.date);

        // The server sections of a new account, as Registration sends them and Login trims them.
        PlayerData account = new PlayerData { name = "Bobby", color = Color.red, date = System.DateTime.Now };
        string shop = XML.CreateXMLFileForDatabase(account, "shop").OuterXml;
        string decks = XML.CreateXMLFileForDatabase(account, "deck").OuterXml;
        Assert.StartsWith("<Player><Shop><", shop);
        Assert.StartsWith("<Player><Deck><Name>StarterDeck</Name><", decks);
        // None of the three generated documents contains a comma.
        Assert.DoesNotContain(",", XML.CreateXMLFileForDatabase(alice, null).OuterXml + shop + decks);
        // Substring(8, Length - 17) removes the 8-character "<Player>" and the 9-character
        // "</Player>". The inner deck XML is used twice, the second time renamed, to make two
        // decks.
        string twoDecks = decks.Substring(8, decks.Length - 17) + decks.Substring(8, decks.Length - 17).Replace("StarterDeck", "Second");
        XML.CreateLocalPlayerOnLogin(account, twoDecks, shop.Substring(8, shop.Length - 17));
        PlayerData loaded = XML.GetPlayerData("Bobby");
        Assert.Equal(new List<string> { "StarterDeck", "Second" }, XML.GetDeckNames(loaded.xml));
        Assert.Equal(53, loaded.cardsOwned);
        // The names are sorted because the listing order is not pinned.
        Assert.Equal(new List<string> { "Alice", "Bobby" }, XML.GetPlayerNames().OrderBy(n => n));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AIProfilesLoadByTheirFileNamesAndHoldTheStarterDeck()
    {
        Game.Start();
        // The AI file names carry a leading "~" that the profile's name field drops, as the loop
        // checks.
        Assert.Equal(new List<string> { "~AttackerBot", "~BuilderBot", "~DefenderBot" }, XMLAI.GetAINames());
        foreach (string name in XMLAI.GetAINames())
        {
            PlayerData bot = CTD.ProfileReader.GetAIProfileData(name);
            Assert.Equal("~" + bot.name, name);
            Assert.NotEqual(Color.clear, bot.color);
            Assert.NotNull(bot.avatarFilename);
            Assert.Equal(CardFactory.baseDeck, XML.GetDeckFromXML(XML.LoadPlayerXML("~" + bot.name), "StarterDeck"));
        }
        // AI profiles are not listed among the player names.
        Assert.Empty(XML.GetPlayerNames());
        Assert.Empty(Engine.Errors);
    }
}
