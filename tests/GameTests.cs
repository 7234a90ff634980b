/*
 * Carries a test from boot through sign-in, setup and the first turn, and checks the card game end
 * to end: rules, scoring, timers, effects, menus and game over. The helpers chain: StartGame calls
 * ToSetup, which calls Game.SignedIn. Each step waits with Engine.RunUntil for its scene or window
 * before the next click, then lets a further 0.2 seconds run. Give builds a card straight into any
 * zone, and tests set GameData fields or pause the AI's PlayerSimulator to reach a state quickly.
 * The static GameData scores and counters are read and written directly, and each test requires
 * Engine.Errors to stay empty.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// GameObject.Find skips inactive objects and returns null, so this throws rather than
    /// returning text when the named object is not shown.
    /// </summary>
    internal static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// True only while an active object of that name exists.
    /// </summary>
    internal static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Read fresh on each use, so values reflect changes made earlier in the same test.
    /// </summary>
    internal static PlayerData Profile => ProfileManager.instance.GetCurrentPlayer();

    /// <summary>A user's click, with the moment after it.</summary>
    internal static void Click(string button) => Assert.Equal("", Host.Do("click " + button));

    /// <summary>Offline sign-in (unless the menu shows a signed-in player), Start Game: the setup screen.</summary>
    internal static void ToSetup(bool signIn = true)
    {
        if (signIn)
        {
            Game.SignedIn();
        }
        Click("Start Game");
        // Allows five seconds for the Gameplay scene to load with its Setup screen shown.
        Assert.True(Engine.RunUntil(() => Game.Scene == "Gameplay" && Shown("Setup"), 5));
        Engine.RunSeconds(0.2f);
    }

    /// <summary>From the setup screen's Start to the first turn.</summary>
    internal static GameControl StartGame(bool signIn = true)
    {
        ToSetup(signIn);
        Click("Start");
        // Waits for the game to start, then returns the singleton so tests can reach both players.
        Assert.True(Engine.RunUntil(() => GameControl.Instance.hasGameStarted, 10));
        Engine.RunSeconds(0.2f);
        return GameControl.Instance;
    }

    /// <summary>A new card of that name for the player, put into the zone as the game's moves do.</summary>
    internal static Card Give(Player player, CardName name, ZoneType zone = ZoneType.Hand)
    {
        GameObject card = CardFactory.Instance.CreateCard(name);
        // Gives the new card the same click handler as dealt cards, so Host.ClickCard and Choose
        // work on it.
        card.GetComponent<Card>().onCardClicked += UIManager.Instance.HandleCardClicked;
        // The card is loaded into the player's deck first, and only then moved to the requested
        // zone.
        player.LoadNewCardIntoDeck(card);
        player.UpdateCardLocation(card, zone, false);
        // One frame lets the move take effect before the caller inspects the card.
        Engine.Frame();
        return card.GetComponent<Card>();
    }

    internal static void Choose(Card card)
    {
        // Clicking the card marks it, and the Choose button then confirms it.
        Host.ClickCard(card.gameObject);
        Click("Choose");
        Engine.RunSeconds(0.2f);
    }

    /// <summary>The human ends the first turn; the AI's turn follows.</summary>
    internal static void EndTurn(GameControl game)
    {
        Click("End Turn");
        // Fails if the turn has not passed to the AI within five seconds.
        Assert.True(Engine.RunUntil(() => game.currentPlayer == game.enemyOwner, 5));
    }

    /// <summary>
    /// Returns false rather than failing, so callers wrap it in Assert.True; 60 seconds covers a
    /// whole AI turn.
    /// </summary>
    internal static bool RoundEnded() => Engine.RunUntil(() => Shown("End Of Round Window"), 60);

    /// <summary>Ends the round now and confirms its window once it shows.</summary>
    static void EndRoundAndConfirm(GameControl game)
    {
        // Ends the round at once, skipping any turns still due; one frame lets the window appear
        // before Continue is clicked.
        game.EndOfRound();
        Engine.Frame();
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
        // The order of the opponents is not fixed here, so the three names are sorted before
        // comparing.
        Assert.Equal(new[] { "AttackerBot", "BuilderBot", "DefenderBot" }, new[] { first, second, third }.OrderBy(n => n));
        Click("Next");
        // Next wraps from the third opponent back to the first, and Previous from the first back
        // to the third.
        Assert.Equal(first, Text("AI Name"));
        Click("Previous");
        Assert.Equal(third, Text("AI Name"));
        Assert.Equal(AICharacterManager.currentPlayerData.color, GameObject.Find("AI Avatar").GetComponent<Image>().color);
        Assert.Contains("[button] StarterDeck (selected)", Host.Show());
        // The selected deck's button shows the pressed color as its normal color.
        Assert.Equal(ColorBlock.defaultColorBlock.pressedColor, Host.Find<Button>("StarterDeck").colors.normalColor);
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
            // Both players start with the same two assets and seven cards in hand.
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
        // End Turn stays disabled while Ransomware's target choice is pending.
        Assert.False(UIManager.Instance.endTurnButton.interactable);
        Card target = ai.assets[0].GetComponent<Card>();
        Choose(target);
        Assert.True(target.disabled);
        Assert.Equal(new[] { ZoneType.Asset, ZoneType.Defense, ZoneType.Attack }, new[] { tablet, firewall, ransomware }.Select(c => c.currentZone));
        Assert.Equal("3", Text("Cards Played"));
        Host.Do("drag AdwareVirus Attacks");
        // Three non-Event cards is the limit, so Adware is refused.
        Assert.Equal("You have already played 3 non-Event cards this turn.", Text("Center Console"));
        Host.Do("drag PhishingTraining Defenses");
        // Phishing Training needs an opponent's attack in play, and the AI has none yet.
        Assert.Equal("PhishingTraining has no valid target.", Text("Center Console"));
        Assert.Equal(ZoneType.Hand, adware.currentZone);
        Assert.Equal(ZoneType.Hand, training.currentZone);

        // End Turn: the two cards over the limit are discarded, then three are drawn.
        int deck = human.deck.Count;
        Click("End Turn");
        // The 7 dealt cards plus 5 given, minus 3 played, leave 9, two over the limit of 7; after
        // two discards and a draw of three, the hand holds 10.
        Assert.Equal("Discard 2 cards from your hand.", Text("Center Console"));
        Choose(adware);
        Choose(training);
        Assert.True(Engine.RunUntil(() => game.currentPlayer == ai, 5));
        Assert.Equal(ZoneType.Discard, adware.currentZone);
        Assert.Equal(10, human.hand.Count);
        Assert.Equal(deck - 3, human.deck.Count);

        // The AI's turn ends the round; confirming adds the points and starts the next round.
        Assert.True(RoundEnded());
        // One frame lets the window fill in its point texts before they are read.
        Engine.Frame();
        int points = int.Parse(Text("Player Points")), enemyPoints = int.Parse(Text("Opponent Points"));
        Click("Continue");
        // Continue adds the round's points to the running scores, which must then match what the
        // window showed.
        Assert.Equal((points, enemyPoints), (GameData.playerScore, GameData.enemyScore));
        Assert.Equal(points.ToString(), Text("Player Score"));
        Assert.Matches("(?s)STARTING ROUND 2.*LocalPlayer's</color> turn", UIManager.Instance.MessageLog.text);

        // The next round's scoring ends the game.
        ai.GetComponent<PlayerSimulator>().pauseAI = true;
        // Forty puts the human ahead past thirty, so this round's scoring ends the game.
        GameData.playerScore = 40;
        EndRoundAndConfirm(game);
        Assert.Equal("Game Over", Text("Header"));
        Assert.Contains("Player Header: WINNER: LocalPlayer", Host.Show());
        Assert.Equal("Way to go! You earned 250 coins.", Text("Coins Earned"));
        // Each test uses a fresh profile, so the balance is exactly the 250-coin win; two rounds
        // have been scored.
        Assert.Equal((250, 1, 1, 2), (Profile.currentBalance, Profile.gamesWon, Profile.gamesPlayed, Profile.accumulatedRoundsPlayed));
        // Reloading the saved XML shows that the balance was written to disk, not only held in
        // memory.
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
        // The menu pauses by setting timeScale to 0; Resume and Quit Game must each restore it to
        // 1.
        Assert.Equal(0, Time.timeScale);
        Click("View Log");
        Assert.Contains("STARTING ROUND 1", Host.Show());
        Click("Help");
        // Opening Help closes the Log window.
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
        // BackQuote toggles the cheat input, and Return submits what was typed into it.
        Host.Do("key BackQuote");
        Assert.True(Shown("Cheat Input"));
        Host.Do("type Cheat Code packet protector");
        Host.Do("key Return");
        Assert.Equal(10000, Profile.currentBalance);
        // The saved file must hold the same balance as the profile in memory.
        Assert.Equal(10000, XML.GetPlayerData(XML.LoadPlayerXML("LocalPlayer")).currentBalance);
        Host.Do("key BackQuote");
        Assert.False(Shown("Cheat Input"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CardsArePlayableAndGlowOnlyAsTheRulesAllow()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        Card attack = Give(human, CardName.Spyware), outage = Give(human, CardName.PowerOutage), training = Give(human, CardName.PhishingTraining);
        // An empty message means the card may be played.
        string Refusal(Card card) => Rules.GetPlayabilityFailureMessage(card.gameObject);

        // The highlights are refreshed by hand so that they reflect the cards just given.
        GlowEffect.Instance.UpdatePlayableCardHighlights();
        Assert.True(attack.highlight.gameObject.activeSelf);
        Assert.False(training.highlight.gameObject.activeSelf);
        Assert.Equal("PhishingTraining has no valid target.", Refusal(training));
        // An AI attack in play gives Phishing Training a target.
        Give(ai, CardName.SpearPhishing, ZoneType.Attack);
        Assert.Equal("", Refusal(training));
        Assert.Equal("Only cards in your hand can be played.", Refusal(human.assets[0].GetComponent<Card>()));

        game.WaitingForChoice = true;
        // A pending choice refuses even an Event card.
        Assert.Equal("A choice must be made first.", Refusal(outage));
        game.WaitingForChoice = false;
        // Setting the counter reaches the per-turn limit without playing anything; an Event card
        // is still playable past it.
        GameData.cardCounter = 3;
        Assert.Equal("You have already played 3 non-Event cards this turn.", Refusal(attack));
        Assert.True(Rules.CheckPlayability(outage.gameObject));

        // On the opponent's turn only Event cards pass, and during scoring no card does.
        game.ChangeTurn();
        Assert.Equal("Only Event cards can be played on your opponent's turn.", Refusal(attack));
        Assert.True(Rules.CheckPlayability(outage.gameObject));
        game.EndOfRound();
        Assert.Equal("No cards can be played during scoring.", Refusal(outage));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RoundPointsAreOwnAssetsAndDefensesAndTheOpponentsAttacks()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        // A one-round disable drops the Desktop Computer's score to 0 for this scoring.
        human.assets[0].GetComponent<Card>().ModifyDisabledTimer(1);
        Give(human, CardName.Firewall, ZoneType.Defense);
        Card depth = Give(human, CardName.DefenseInDepth);
        Host.Do("drag DefenseInDepth Defenses");
        Assert.Equal(2, depth.GetScoreValue());
        Give(human, CardName.Spyware, ZoneType.Attack);
        Give(ai, CardName.ZeroDayExploit, ZoneType.Attack);

        game.EndOfRound();
        Engine.Frame();
        // Disabled Desktop Computer 0, ISP Connection 1, Firewall 0, Defense in Depth 2, the
        // opponent's Zero Day Exploit -5; the opponent's two assets 2 and Spyware -1.
        Assert.Equal(("-2", "1"), (Text("Player Points"), Text("Opponent Points")));
        Click("Continue");
        // Continue turns the window's round points into the running scores.
        Assert.Equal((-2, 1), (GameData.playerScore, GameData.enemyScore));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CardTimersExpireAndReenableCardsAsRoundsPass()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner;
        Card desktop = human.assets[0].GetComponent<Card>(), isp = human.assets[1].GetComponent<Card>();
        Card spyware = Give(human, CardName.Spyware, ZoneType.Attack);
        int removed = 0;
        // Counts removals, so the test can show the handler fires once: on expiry, not again on a
        // later discard.
        spyware.onRemovedFromPlay += card => removed++;
        // The one-round disable clears at the next timer update, while the permanent disable
        // survives every update below.
        desktop.ModifyDisabledTimer(1);
        isp.PermanentDisable(true);

        human.UpdateCardTimers();
        // After one update Spyware has one round left and stays in play; the next update sends it
        // to the discard.
        Assert.Equal((1, ZoneType.Attack), (spyware.roundsRemaining, spyware.currentZone));
        Assert.False(desktop.disabled);
        Assert.True(isp.disabled);
        human.UpdateCardTimers();
        Assert.Equal((ZoneType.Discard, 1), (spyware.currentZone, removed));
        Assert.Equal(ZoneType.Asset, desktop.currentZone);
        human.Discard(spyware.gameObject, true);
        // Discarding it again neither fires the removal handler nor adds a second discard entry.
        Assert.Equal((1, 1), (removed, human.discard.Count));
        isp.PermanentDisable(false);
        // Lifting the permanent disable restores the ISP Connection's score of 1.
        Assert.Equal(1, isp.GetScoreValue());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EffectsChangeOnlyWhatTheyNameAndLastOnlyWhileTheirCardIsInPlay()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        ai.GetComponent<PlayerSimulator>().pauseAI = true;

        // With no Honeypot or Redundant System, Data Destruction strips the server of its data.
        Card server = Give(ai, CardName.DatabaseServer, ZoneType.Asset), data = Give(ai, CardName.FinancialData, ZoneType.Asset);
        // With Financial Data attached to the server, Data Destruction discards the data along
        // with the attack card and leaves the server in play.
        server.AttachCard(data.gameObject);
        Card destruction = Give(human, CardName.DataDestruction);
        Host.Do("drag DataDestruction Attacks");
        Choose(server);
        Assert.Equal((ZoneType.Asset, ZoneType.Discard, ZoneType.Discard), (server.currentZone, data.currentZone, destruction.currentZone));
        // Only Data Destruction reaches the human's discard; the Financial Data goes to the AI's.
        Assert.Single(human.discard);

        // Information Sharing holds the opponent's new hack attacks at -1 only while in play.
        Card sharing = Give(human, CardName.InformationSharing);
        Host.Do("drag InformationSharing Defenses");
        // A Zero Day Exploit that arrives while Information Sharing is in play scores -1; one that
        // arrives after it has left scores the full -5.
        Assert.Equal(-1, Give(ai, CardName.ZeroDayExploit, ZoneType.Attack).GetScoreValue());
        human.Discard(sharing.gameObject, true);
        Card zeroDay = Give(ai, CardName.ZeroDayExploit, ZoneType.Attack);
        Assert.Equal(-5, zeroDay.GetScoreValue());

        // IT Security Engineer gains a point for each attack the opponent has lost, up to 3.
        Give(ai, CardName.Spyware, ZoneType.Discard);
        Give(ai, CardName.Phishing, ZoneType.Discard);
        Card engineer = Give(human, CardName.ITSecurityEngineer);
        Host.Do("drag ITSecurityEngineer Assets");
        // Two attacks in the AI's discard give 2; discarding the Zero Day makes 3, shown at once
        // on the card's score text.
        Assert.Equal(2, engineer.GetScoreValue());
        ai.Discard(zeroDay.gameObject, true);
        Assert.Equal("3", engineer.scoreText.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ADeckSearchIsConfirmedOnlyWithACardChosenAndActsOnce()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner;
        game.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;
        Give(game.enemyOwner, CardName.WirelessSniffing, ZoneType.Attack);
        Card first = Give(human, CardName.Encryption, ZoneType.Deck), second = Give(human, CardName.Encryption, ZoneType.Deck);
        Give(human, CardName.PenetrationTester);
        Host.Do("drag PenetrationTester Defenses");
        // A second click on the same card unselects it, so the confirm button stays disabled until
        // a third click selects it again.
        Host.ClickCard(first.gameObject);
        Host.ClickCard(first.gameObject);
        Assert.False(Host.Find<Button>("Choose From Deck").interactable);
        Host.ClickCard(first.gameObject);
        Click("Choose From Deck");
        Assert.Equal(ZoneType.Hand, first.currentZone);

        // The second search's confirm takes its own card, and the first search's is not taken again.
        System.Func<int> selections = () => UIManager.Instance.MessageLog.text.Split(" was selected.").Length;
        int hand = human.hand.Count, selected = selections();
        Give(human, CardName.PenetrationTester);
        Host.Do("drag PenetrationTester Defenses");
        Host.ClickCard(second.gameObject);
        Click("Choose From Deck");
        // One card joins the hand and one selection is logged, so the first search did not act
        // again.
        Assert.Equal((ZoneType.Hand, hand + 1, selected + 1), (second.currentZone, human.hand.Count, selections()));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TriggeredAndDelayedCardsFireWhereTheirRulesSay()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        Card footprint = Give(human, CardName.FootPrinting), spyware = Give(human, CardName.Spyware);
        Host.Do("drag FootPrinting Attacks");
        Host.Do("drag Spyware Attacks");
        // Footprinting played first attaches to the next attack and takes Spyware from -1 to -2.
        Assert.Contains(footprint, spyware.GetAttachedCards());
        Assert.Equal(-2, spyware.GetScoreValue());

        Card monitoring = Give(human, CardName.AdvancedThreatMonitoring, ZoneType.Defense), intelligence = Give(human, CardName.IntelligenceDrivenDefense, ZoneType.Defense);
        Card enemyAttack = Give(ai, CardName.Spyware, ZoneType.Attack), enemyAsset = ai.assets[0].GetComponent<Card>();
        Assert.True(Rules.CheckTriggered(monitoring, enemyAttack) && Rules.CheckTriggered(intelligence, enemyAttack));
        // Neither defense reacts to the human's own Spyware or to the AI's asset, and Footprinting
        // does not trigger on the AI's attack.
        Assert.False(Rules.CheckTriggered(monitoring, spyware) || Rules.CheckTriggered(footprint, enemyAttack) || Rules.CheckTriggered(monitoring, enemyAsset));

        // Ping of Death fires before its owner's opponent draws: the AI discards one card first.
        Give(human, CardName.PingofDeath);
        Host.Do("drag PingofDeath Attacks");
        Choose(enemyAsset);
        // The AI's own Ping of Death has the human pick the discard, before the human draws.
        Card enemyPing = Give(ai, CardName.PingofDeath, ZoneType.Attack), dropped = human.hand[0].GetComponent<Card>();
        // A card made by Give skips the drag that sets its delayed listener, so the listener for
        // the AI's Ping of Death is set here by hand.
        CardTriggers.instance.SetDelayedListener(enemyPing, enemyPing.GetComponent<Draggable>().DelayedListener);
        int deck = human.deck.Count;
        Click("End Turn");
        Engine.RunSeconds(1);
        // After a second of waiting the deck is unchanged: the human's draw is held until the
        // discard is chosen.
        Assert.Equal(deck, human.deck.Count);
        Choose(dropped);
        ai.GetComponent<PlayerSimulator>().pauseAI = true;
        Assert.True(Engine.RunUntil(() => game.currentPlayer == ai, 5));
        Assert.Equal((ZoneType.Discard, ZoneType.Asset, deck - 3), (dropped.currentZone, enemyAsset.currentZone, human.deck.Count));
        int hand = ai.hand.Count, discarded = ai.discard.Count;
        game.StartCoroutine(game.EndTurn());
        Assert.True(Engine.RunUntil(() => Shown("End Of Round Window"), 10));
        // The human's Ping of Death makes the AI discard one card before it draws three when its
        // turn ends.
        Assert.Equal((hand - 1 + 3, discarded + 1), (ai.hand.Count, ai.discard.Count));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABeforeDrawingChoiceIsMadeBeforeTheTurnsDraw()
    {
        GameControl game = StartGame();
        Player human = game.playerOwner;
        game.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;
        Card manager = Give(human, CardName.SecurityManager);
        Host.Do("drag SecurityManager Assets");
        Host.ClickCard(manager.gameObject);
        // Use Effect queues an exchange that must be chosen before the human's next draw.
        Click("Use Effect");
        int deck = human.deck.Count;
        Click("End Turn");
        Engine.RunSeconds(2);
        Assert.Equal("Select a card from your hand to exchange.", Text("Center Console"));
        // No card has been drawn while the exchange choice is pending.
        Assert.Equal(deck, human.deck.Count);
        Choose(human.hand[0].GetComponent<Card>());
        Assert.True(Engine.RunUntil(() => game.currentPlayer != human, 5));
        Assert.Equal(deck - 3, human.deck.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATurnLostToAPowerOutageIsLoggedAndEndedBeforeTheNextTurnBegins()
    {
        GameControl game = StartGame();
        game.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;
        EndTurn(game);
        // A pending outage makes the human lose their next turn.
        game.playerOwner.hasPendingPowerOutage = true;
        game.StartCoroutine(game.EndTurn());
        Assert.True(RoundEnded());
        Click("Continue");
        Assert.Equal(game.enemyOwner, game.currentPlayer);
        // The lost turn is logged at the start of round 2, and the AI's turn follows at once.
        Assert.Matches("(?s)STARTING ROUND 2\nIt is now <[^>]*>LocalPlayer's</color> turn. However, they were affected by a power outage.*\nIt is now ", UIManager.Instance.MessageLog.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GamesEndOnlyAheadOfThirtyInATieOrWhenADeckRunsOut()
    {
        GameControl game = StartGame();
        game.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;
        // A tie, even above thirty, does not end the game; the round's 2 points take the human to
        // 42.
        GameData.playerScore = GameData.enemyScore = 40;
        EndRoundAndConfirm(game);
        Assert.False(Shown("End Of Round Window"));
        Assert.Equal(42, GameData.playerScore);
        // Round 501 makes this scoring end the game despite the tie; the tie pays 100 coins.
        GameData.gameplayRoundCount = 501;
        EndRoundAndConfirm(game);
        Assert.Equal("Game Over", Text("Header"));
        Assert.Equal((1, 0, 0, 100), (Profile.gamesTied, Profile.gamesWon, Profile.gamesLost, Profile.currentBalance));
        Click("Continue");

        // A player who cannot draw loses.
        game = StartGame(false);
        Player ai = game.enemyOwner;
        ai.GetComponent<PlayerSimulator>().pauseAI = true;
        EndRoundAndConfirm(game);
        // Copies the deck before discarding it, so the loop does not run over the list it is
        // emptying; after that the AI cannot draw.
        ai.deck.ToArray().ToList().ForEach(card => ai.Discard(card, false));
        game.StartCoroutine(game.EndTurn());
        Assert.True(Engine.RunUntil(() => Text("Header") == "Game Over", 5));
        // The turn that ended the game neither closes the round nor starts another turn.
        Engine.RunSeconds(5);
        Assert.Equal("Game Over", Text("Header"));
        // The turn stays with the AI because no new turn began after game over.
        Assert.Equal(ai, game.currentPlayer);
        Assert.Contains("Player Header: WINNER: LocalPlayer", Host.Show());
        // The second game's win adds 250 coins to the earlier 100, making 350.
        Assert.Equal((1, 2, 350), (Profile.gamesWon, Profile.gamesPlayed, Profile.currentBalance));
        Assert.Empty(Engine.Errors);
    }
}
