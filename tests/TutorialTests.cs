/*
 * Drives the tutorial scene page by page, loads each tutorial lesson, walks the help pages and
 * card browser, and runs the card evaluator scene. Cards lists the child names of a zone in
 * hierarchy order, joined by ", ", so an empty zone gives "". Arrow reads the tutorial arrow's
 * anchored position as Unity formats it. Ok advances one page and asserts the page number, so
 * calls must follow the page sequence.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    static string Cards(Transform zone) => string.Join(", ", zone.Cast<Transform>().Select(t => t.name));

    static Player Me => GameControl.Instance.playerOwner;

    static string Arrow => ((RectTransform)GameObject.Find("Arrow").transform).anchoredPosition.ToString();

    static void Ok(int page)
    {
        Host.Do("click Next Page");
        Assert.Equal(page, Object.FindObjectOfType<TutorialInfo>().pageNumber);
    }

    [Fact]
    public void BasicTutorialStepsThroughItsPagesPlacesAndClearsDemoCardsAndExitsToTheMenu()
    {
        Game.SignedIn();
        Host.Do("click Help");
        Host.Do("click Tutorials");
        Assert.Equal("Tutorial", Game.Scene);
        int deck = Me.deck.Count;
        for (int page = 1; page <= 8; page++)
        {
            Ok(page);
        }
        // Until page 8 the arrow sits at this position, and it moves as later pages point at
        // zones.
        Assert.Equal("(-4096.00, -4096.00)", Arrow);
        Ok(9);
        Assert.Equal("(180.00, -150.00)", Arrow);
        Assert.Equal("DesktopComputer, ISPConnection, LaptopComputer", Cards(Me.assetZone));
        Ok(10);
        Assert.Equal("(180.00, 50.00)", Arrow);
        Assert.Equal("", Cards(Me.assetZone));
        Assert.Equal("WirelessSniffing, AdvancedPersistentThreat, DataDestruction", Cards(Me.attackZone));
        Ok(11);
        Assert.Equal("Encryption, Honeypot, Firewall", Cards(Me.defenseZone));
        Ok(12);
        // The three zones are joined with spaces because each holds a single card.
        Assert.Equal("AttendSecurityConference ThreatAnalysis PrivacyViolation", Cards(Me.assetZone) + " " + Cards(Me.defenseZone) + " " + Cards(Me.attackZone));
        Ok(13);
        Assert.Empty(Me.assets.Concat(Me.defenses).Concat(Me.attacks));
        Ok(14);
        Ok(15);
        // The demo cards are gone and the opening assets came from the deck.
        Assert.Equal("DesktopComputer, ISPConnection", Cards(Me.assetZone));
        // The two opening assets were drawn from the deck, which is now 2 cards smaller.
        Assert.Equal(deck - 2, Me.deck.Count);
        Assert.Empty(Me.defenses.Concat(Me.attacks).Concat(Me.hand));
        Ok(16);
        // The hand fills to 7 cards within the limit of 5.
        Assert.True(Engine.RunUntil(() => Me.hand.Count == 7, 5));
        Assert.Equal("(180.00, -240.00)", Arrow);
        // Hand cards cannot be dragged until page 17 enables them.
        Assert.All(Me.hand, card => Assert.False(card.GetComponent<Draggable>().enabled));
        Ok(17);
        Assert.All(Me.hand, card => Assert.True(card.GetComponent<Draggable>().enabled));
        for (int page = 18; page <= 21; page++)
        {
            Ok(page);
        }
        Host.Do("click Exit");
        Assert.Equal("MainMenu", Game.Scene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachLessonSetsItsGoalCardsAndScoresAndBeginOpensItsHelpPage()
    {
        Game.SignedIn();
        // Lesson, its help page, scores, then the player's hand and assets and the enemy's hand,
        // assets and attacks.
        string[][] lessons =
        {
            new[] { "basic", "Basics Page 1", "28 26", "", "", "DesktopComputer", "", "" },
            new[] { "gain", "Gaining Points Page 1", "28 28", "DesktopComputer, DesktopComputer, ISPConnection, LaptopComputer", "", "AntiMalwareNotUpdated", "", "" },
            new[] { "defend", "Defending Page 1", "28 25", "Firewall, AntiMalware__Virus, Encryption", "WirelessRouter, LaptopComputer", "DenialOfService", "", "Spoofing__Hacking, TrojanHorseMalware, ILoveYouVirus, WirelessSniffing" },
            new[] { "attack", "Attacking Page 1", "29 28", "DenialOfService, PasswordCracked, Phishing, TrojanHorseMalware", "", "AntiMalware__Virus", "WirelessRouter, LaptopComputer, DesktopComputer", "" },
            new[] { "event", "Events Page 1", "28 29", "FirewallNotUpdated, BudgetIncreased, SecurityTraining", "", "Firewall, BudgetIncreased", "", "Phishing" },
        };
        // Each lesson row lists, after the name and help page, the player and enemy scores and
        // then five zones, where an empty string means an empty zone. The lesson is set before the
        // scene is loaded.
        foreach (string[] lesson in lessons)
        {
            TutorialScenes.Lesson = lesson[0];
            SceneManager.LoadScene("TutorialLesson");
            Engine.RunSeconds(0.2f);
            Player enemy = GameControl.Instance.enemyOwner;
            // Only the basic lesson opens with a different goal text.
            Assert.StartsWith(lesson[0] == "basic" ? "Here you will learn" : "Win the game this round.", GameObject.Find("Player Goal").GetComponent<Text>().text);
            Assert.Equal(lesson[2], GameData.playerScore + " " + GameData.enemyScore);
            Assert.Equal(lesson[2], GameTests.Text("Player Score") + " " + GameTests.Text("Enemy Score"));
            // Skip(3) drops the name, page and scores, leaving the five zone columns in the same
            // order as the zones listed.
            Assert.Equal(lesson.Skip(3), new[] { Me.handZone, Me.assetZone, enemy.handZone, enemy.assetZone, enemy.attackZone }.Select(Cards));
            Assert.Null(GameObject.Find(lesson[1]));
            Host.Do("click Begin");
            // The lesson's help page exists only after Begin is clicked.
            Assert.NotNull(GameObject.Find(lesson[1]));
        }
        // After the loop the last lesson loaded is "event", and that lesson's enemy uses Defender
        // behavior.
        Assert.Equal(AIType.Defender, GameControl.Instance.enemyOwner.GetComponent<PlayerSimulator>().behaviorType);
        Host.Do("card Phishing");
        Assert.Contains("Card Image: CardImages/Phishing", Host.Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HelpPagesShowAloneTheAnatomyBrowserWrapsAndTheTutorialButtonsLoadTheTutorial()
    {
        Game.SignedIn();
        Host.Do("click Help");
        string[] pages = { "Tutorials Page", "Card Anatomy Page", "Objective Page", "Playing Cards Page" };
        // Only the Tutorials page shows at first, and each page clicked in the loop then shows on
        // its own.
        Assert.Equal(new[] { "Tutorials Page" }, pages.Where(page => GameTests.Shown(page)));
        foreach (string page in pages.Skip(1).Reverse())
        {
            Host.Do("click " + page.Replace(" Page", ""));
            Assert.Equal(new[] { page }, pages.Where(shown => GameTests.Shown(shown)));
        }
        Image card = GameObject.Find("Card").GetComponent<Image>();
        List<string> seen = new List<string> { card.sprite.name };
        // Clicking Next Card once per playable card gives Count + 1 sprites. For example, with
        // three cards the list is a, b, c, a: the first Count follow cardsAvailableForPlay, and
        // the last wraps back to the first.
        for (int i = 0; i < CardFactory.cardsAvailableForPlay.Count; i++)
        {
            Host.Do("click Next Card");
            seen.Add(card.sprite.name);
        }
        Assert.Equal(CardFactory.cardsAvailableForPlay.Select(name => "CardImages/" + EnumHelper.GetCardFilename(name)), seen.Take(seen.Count - 1));
        Assert.Equal(seen[0], seen.Last());

        foreach (string button in new[] { "Tutorials", "Basics", "Gaining Points", "Attacking", "Defending", "Events" })
        {
            // Each button leaves for the Tutorial scene, so the menu is loaded again before the
            // next one.
            SceneManager.LoadScene("MainMenu");
            Engine.RunSeconds(0.2f);
            Host.Do("click Help");
            Host.Do("click " + button);
            Assert.Equal("Tutorial", Game.Scene);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CardEvaluatorWritesOneLinePerPlayableCardToItsFile()
    {
        const string file = @"C:\Users\devuser\Desktop\utilities_base.txt";
        // The file is deleted first so that a leftover copy cannot satisfy the read, and deleted
        // again afterwards.
        File.Delete(file);
        Game.Start();
        SceneManager.LoadScene("CardEvaluator");
        // The evaluator scene writes the file within its first 0.1 seconds.
        Engine.RunSeconds(0.1f);
        string[] lines = File.ReadAllLines(file);
        File.Delete(file);
        Assert.Equal(CardFactory.cardsAvailableForPlay.Count, lines.Length);
        // A lifetime of 0 counts as 10 rounds; the utility takes the score's magnitude.
        Assert.Contains("AdwareVirus = Attack = Malware = 0 = -1 = 10", lines);
        // A lifetime of 1 and a score of -4 give a utility of 4.
        Assert.Contains("AdvancedPersistentThreat = Attack = Hack = 1 = -4 = 4", lines);
        Assert.Empty(Engine.Errors);
    }
}
