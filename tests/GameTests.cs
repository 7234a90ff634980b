using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    internal static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    internal static bool Shown(string name) => GameObject.Find(name) != null;

    internal static PlayerData Profile => ProfileManager.instance.GetCurrentPlayer();

    /// <summary>A user's click, with the moment after it.</summary>
    internal static void Click(string button) => Assert.Equal("", Host.Do("click " + button));

    /// <summary>Offline sign-in, Start Game: the setup screen.</summary>
    internal static void ToSetup()
    {
        Game.ToMainMenu();
        Click("Play Offline");
        Click("Start Game");
        Assert.True(Engine.RunUntil(() => Game.Scene == "Gameplay" && Shown("Setup"), 5));
        Engine.RunSeconds(0.2f);
    }

    /// <summary>From the setup screen's Start to the first turn.</summary>
    internal static GameControl StartGame()
    {
        ToSetup();
        Click("Start");
        Assert.True(Engine.RunUntil(() => GameControl.Instance.hasGameStarted, 10));
        Engine.RunSeconds(0.2f);
        return GameControl.Instance;
    }

    /// <summary>A new card of that name for the player, put into the zone as the game's moves do.</summary>
    internal static Card Give(Player player, CardName name, ZoneType zone = ZoneType.Hand)
    {
        GameObject card = CardFactory.Instance.CreateCard(name);
        card.GetComponent<Card>().onCardClicked += UIManager.Instance.HandleCardClicked;
        player.LoadNewCardIntoDeck(card);
        player.UpdateCardLocation(card, zone, false);
        Engine.Frame();
        return card.GetComponent<Card>();
    }

    internal static void Choose(Card card)
    {
        Host.ClickCard(card.gameObject);
        Click("Choose");
        Engine.RunSeconds(0.2f);
    }

    static void EndRoundAndConfirm(GameControl game)
    {
        game.EndOfRound();
        Click("Continue");
    }

    [Fact]
    public void SetupCyclesTheAIOpponentsShowsTheDecksAndGoesBack()
    {
        ToSetup();
        string first = Text("AI Name");
        Click("Next");
        string second = Text("AI Name");
        Click("Next");
        string third = Text("AI Name");
        Assert.Equal(new[] { "AttackerBot", "BuilderBot", "DefenderBot" }, new[] { first, second, third }.OrderBy(n => n));
        Click("Next");
        Assert.Equal(first, Text("AI Name"));
        Click("Previous");
        Assert.Equal(third, Text("AI Name"));
        Assert.Equal(AICharacterManager.currentPlayerData.color, GameObject.Find("AI Avatar").GetComponent<Image>().color);
        Assert.Contains("[button] StarterDeck (selected)", Host.Show());
        Click("Back");
        Assert.True(Engine.RunUntil(() => Game.Scene == "MainMenu", 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGameIsPlayedFromSetupToGameOver()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        foreach (Player player in new[] { human, ai })
        {
            Assert.Equal(new[] { CardName.DesktopComputer, CardName.ISPConnection }, player.assets.Select(c => c.GetComponent<Card>().nameEnum).OrderBy(n => n));
            Assert.Equal(7, player.hand.Count);
        }
        Assert.Contains("LocalPlayer's</color> turn.", UIManager.Instance.MessageLog.text);

        // The card viewer shows a clicked card, face down where the card is.
        Host.ClickCard(ai.hand[0]);
        Assert.Contains("Card Image: CardImages/Card Back", Host.Show());
        Click("Close Card");

        // An asset, a defense and an attack are played, the attack on the target chosen; a fourth
        // non-Event card and a card without a target are refused.
        Card tablet = Give(human, CardName.Tablet), firewall = Give(human, CardName.Firewall), ransomware = Give(human, CardName.Ransomware);
        Card adware = Give(human, CardName.AdwareVirus), training = Give(human, CardName.PhishingTraining);
        Host.Do("drag Tablet Assets");
        Host.Do("drag Firewall Defenses");
        Assert.Equal("2", Text("Cards Played"));
        Host.Do("drag Ransomware Attacks");
        Assert.False(UIManager.Instance.endTurnButton.interactable);
        Card target = ai.assets[0].GetComponent<Card>();
        Choose(target);
        Assert.True(target.disabled);
        Assert.Equal(new[] { ZoneType.Asset, ZoneType.Defense, ZoneType.Attack }, new[] { tablet, firewall, ransomware }.Select(c => c.currentZone));
        Assert.Equal("3", Text("Cards Played"));
        Host.Do("drag AdwareVirus Attacks");
        Assert.Equal("You have already played 3 non-Event cards this turn.", Text("Center Console"));
        Host.Do("drag PhishingTraining Defenses");
        Assert.Equal("PhishingTraining has no valid target.", Text("Center Console"));
        Assert.Equal(ZoneType.Hand, adware.currentZone);
        Assert.Equal(ZoneType.Hand, training.currentZone);

        // End Turn: the two cards over the limit are discarded, then three are drawn.
        int deck = human.deck.Count;
        Click("End Turn");
        Assert.Equal("Discard 2 cards from your hand.", Text("Center Console"));
        Choose(adware);
        Choose(training);
        Assert.True(Engine.RunUntil(() => game.currentPlayer == ai, 5));
        Assert.Equal(ZoneType.Discard, adware.currentZone);
        Assert.Equal(10, human.hand.Count);
        Assert.Equal(deck - 3, human.deck.Count);

        // The AI's turn ends the round; confirming adds the points and starts the next round.
        Assert.True(Engine.RunUntil(() => Shown("End Of Round Window"), 60));
        Engine.Frame();
        int points = int.Parse(Text("Player Points")), enemyPoints = int.Parse(Text("Opponent Points"));
        Click("Continue");
        Assert.Equal((points, enemyPoints), (GameData.playerScore, GameData.enemyScore));
        Assert.Equal(points.ToString(), Text("Player Score"));
        Assert.Matches("(?s)STARTING ROUND 2.*LocalPlayer's</color> turn", UIManager.Instance.MessageLog.text);

        // The next round's scoring ends the game.
        ai.GetComponent<PlayerSimulator>().pauseAI = true;
        GameData.playerScore = 40;
        EndRoundAndConfirm(game);
        Assert.Equal("Game Over", Text("Header"));
        Assert.Contains("Player Header: WINNER: LocalPlayer", Host.Show());
        Assert.Equal("Way to go! You earned 250 coins.", Text("Coins Earned"));
        Assert.Equal((250, 1, 1, 2), (Profile.currentBalance, Profile.gamesWon, Profile.gamesPlayed, Profile.accumulatedRoundsPlayed));
        Assert.Equal(Profile.currentBalance, XML.GetPlayerData(XML.LoadPlayerXML("LocalPlayer")).currentBalance);
        Click("Continue");
        Assert.True(Engine.RunUntil(() => Game.Scene == "MainMenu", 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheInGameMenuPausesShowsItsWindowsAndQuits()
    {
        StartGame();
        Click("Menu");
        Assert.Equal(0, Time.timeScale);
        Click("View Log");
        Assert.Contains("STARTING ROUND 1", Host.Show());
        Click("Help");
        Assert.True(Shown("Help Window") && !Shown("Log Window"));
        Click("Settings");
        Assert.Contains("[slider] AI Speed", Host.Show());
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Menu Window"));
        Click("Menu");
        Click("Quit Game");
        Assert.True(Engine.RunUntil(() => Game.Scene == "MainMenu", 1));
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCheatCodeAddsCoinsAndSavesThem()
    {
        StartGame();
        Host.Do("key BackQuote");
        Assert.True(Shown("Cheat Input"));
        Host.Do("type Cheat Code packet protector");
        Host.Do("key Return");
        Assert.Equal(10000, Profile.currentBalance);
        Assert.Equal(10000, XML.GetPlayerData(XML.LoadPlayerXML("LocalPlayer")).currentBalance);
        Host.Do("key BackQuote");
        Assert.False(Shown("Cheat Input"));
        Assert.Empty(Engine.Errors);
    }
}
