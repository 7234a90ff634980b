/*
 * Drives the enemy's simulated player through full turns and through direct calls, checking what
 * it plays, discards, targets and waits for. Each test starts a game with GameTests.StartGame and
 * seeds hands or zones with GameTests.Give. It then either ends the human's turn so the AI acts,
 * or calls the PlayerSimulator methods SelectCardToDiscard and AISelection directly. Results are
 * read from the two Player objects' zones and from the message log text, and each test ends by
 * requiring Engine.Errors to be empty.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class AiTests
{
    /// <summary>
    /// The log text is read fresh on each use, so an assertion sees everything logged up to that
    /// moment; several tests match the AI's moves in it by regular expression.
    /// </summary>
    static string Log => UIManager.Instance.MessageLog.text;

    /// <summary>
    /// Comparing this count before and after a pause shows whether the AI played anything in
    /// between, since any play lands in one of these three zones.
    /// </summary>
    static int InPlay(Player player) => player.assets.Count + player.defenses.Count + player.attacks.Count;

    /// <summary>
    /// Searches assets first, then the hand; First throws if neither holds a card of that name, so
    /// it is only called for cards known to be there.
    /// </summary>
    static GameObject Named(Player player, CardName name) => player.assets.Concat(player.hand).First(card => card.GetComponent<Card>().nameEnum == name);

    [Fact]
    public void TheAIPlaysItsTurnByTheRulesDiscardsToTheLimitAndEndsIt()
    {
        GameControl game = GameTests.StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        // ForgotToPatchOS and then eight more cards go to the AI's hand, so once its turn ends the
        // AI holds more than its hand limit and must discard.
        Card patch = GameTests.Give(ai, CardName.ForgotToPatchOS);
        for (int i = 0; i < 8; i++)
        {
            GameTests.Give(ai, CardName.PoorEncryptionKey);
        }
        GameTests.EndTurn(game);
        // RoundEnded waits up to 60 seconds of engine time, which covers the whole AI turn that
        // follows the human's.
        Assert.True(GameTests.RoundEnded());

        // Captures the name of the card selected right after the AI played ForgotToPatchOS; that
        // name must then appear among the human's discarded cards.
        string taken = Regex.Match(Log, "AttackerBot</color> put ForgotToPatchOS into play\\.\\n(\\w+) was selected\\.").Groups[1].Value;
        Assert.Equal(ZoneType.Discard, patch.currentZone);
        Assert.Contains(human.discard, card => card.name == taken);
        // The counter covers the AI's non-Event plays this turn: at least the ForgotToPatchOS, and
        // at most the three the rules allow.
        Assert.InRange(GameData.cardCounter, 1, 3);
        Assert.Contains("AttackerBot</color> must discard", Log);
        // After discarding down to its limit the AI draws its end-of-turn cards, so its hand ends
        // at the limit plus the draw count.
        Assert.Equal(ai.endTurnHandSizeLimit + ai.endTurnDrawCount, ai.hand.Count);
        Assert.Contains("AttackerBot</color> has decided to end their turn.", Log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SimulatePlaysTheSetNumberOfGamesWithBothDecksAndStops()
    {
        // The variable is set only around ToSetup and cleared at once afterwards, so later tests
        // boot without it.
        Environment.SetEnvironmentVariable("GAME_SIMULATION_RUNS", "3");
        GameTests.ToSetup();
        Environment.SetEnvironmentVariable("GAME_SIMULATION_RUNS", null);
        // Cleared so that the wait below ends only when this simulation writes its end time; a
        // value left from an earlier run would end it at once.
        SimulationControl.endTime = default;
        bool stopped = false;
        // Console output is captured only during the click and the wait, so each "Winner is" line
        // in it counts one simulated game.
        string console = Game.Logged(() =>
        {
            GameTests.Click("Simulate");
            stopped = Engine.RunUntil(() => SimulationControl.endTime != default, 3000);
        });

        Assert.True(stopped);
        Assert.Equal(3, Regex.Matches(console, "Winner is").Count);
        Assert.Contains("Simulations: 3 || total time: ", console);
        Assert.Equal(3, GameTests.Profile.gamesPlayed);
        Assert.StartsWith("Simulation 3 of 3\nPlayer wins: ", GameTests.Text("Stats"));
        // Both sides played their decks: a missing deck logs an error.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheAIPlaysItsPreferredTypeFirstAndDiscardsOtherTypesFirst()
    {
        GameControl game = GameTests.StartGame();
        Player ai = game.enemyOwner;
        PlayerSimulator simulator = ai.GetComponent<PlayerSimulator>();
        ai.hand.ToList().ForEach(card => ai.ReturnToDeck(card, DeckPosition.bottom));
        // Two assets, three defenses and two attacks, so a Defender's preference for one type can
        // be told apart from the others.
        foreach (CardName name in new[] { CardName.Tablet, CardName.LaptopComputer, CardName.Firewall, CardName.OSUpdate, CardName.Host_BasedFirewall, CardName.AdwareVirus, CardName.TrojanHorseMalware })
        {
            GameTests.Give(ai, name);
        }
        simulator.behaviorType = AIType.Defender;
        GameTests.EndTurn(game);
        Assert.True(GameTests.RoundEnded());
        // Sorted by name so play order does not matter; the three defenses use up the turn's three
        // non-Event plays, which is why the AI's asset count stays at its two starting assets.
        Assert.Equal(new[] { CardName.Firewall, CardName.Host_BasedFirewall, CardName.OSUpdate }, ai.defenses.Select(card => card.GetComponent<Card>().nameEnum).OrderBy(name => name.ToString()));
        Assert.Equal(2, ai.assets.Count);
        Assert.Empty(ai.attacks);

        simulator.behaviorType = AIType.Attacker;
        // Repeated so that one lucky pick cannot pass: while non-Attack cards remain, an Attacker
        // must never choose an Attack card to discard.
        for (int i = 0; i < 20; i++)
        {
            Assert.NotEqual(CardType.Attack, simulator.SelectCardToDiscard().GetComponent<Card>().cardType);
        }
        ai.hand.FindAll(card => card.GetComponent<Card>().cardType != CardType.Attack).ForEach(card => ai.Discard(card, false));
        // With only Attack cards left, the choice must still be a card from the hand.
        Assert.Contains(simulator.SelectCardToDiscard(), ai.hand);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheAIPicksATargetItsCardMayTakeOrNone()
    {
        GameControl game = GameTests.StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        PlayerSimulator simulator = ai.GetComponent<PlayerSimulator>();
        GameObject failure = GameTests.Give(ai, CardName.HardwareFailure).gameObject;
        GameObject desktop = Named(human, CardName.DesktopComputer);
        // Hardware Failure takes the human's Desktop Computer; once that is discarded, the ISP
        // Connection that remains is no valid target, so the result is null.
        Assert.Same(desktop, simulator.AISelection(failure));
        human.Discard(desktop, false);
        Assert.Null(simulator.AISelection(failure));

        // Failed Certification played on it: one of its own Personnel, not an attack.
        Card certification = GameTests.Give(human, CardName.FailedCertification);
        GameTests.Give(ai, CardName.RogueEmployee, ZoneType.Attack);
        // Null while the AI holds only an attack, even though that attack is its own card.
        Assert.Null(simulator.AISelection(certification.gameObject));
        Card manager = GameTests.Give(ai, CardName.SecurityManager, ZoneType.Asset);
        Assert.Same(manager.gameObject, simulator.AISelection(certification.gameObject));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheAIWaitsWhileTheHumanDragsOrChooses()
    {
        GameControl game = GameTests.StartGame();
        Player human = game.playerOwner, ai = game.enemyOwner;
        foreach (Player player in new[] { human, ai })
        {
            // Moves every Hardware Failure out of both hands, so the card given below is the only
            // one about.
            player.hand.FindAll(card => card.GetComponent<Card>().nameEnum == CardName.HardwareFailure).ForEach(card => player.ReturnToDeck(card, DeckPosition.bottom));
        }
        human.Discard(human.hand[0], false);
        Card failure = GameTests.Give(human, CardName.HardwareFailure);
        GameTests.EndTurn(game);
        // The AI's turn is running now; this count is the baseline while the human interferes.
        int played = InPlay(ai);

        // A left-button drag of the human's card begins; during the next two seconds the AI's
        // count of cards in play must not change.
        failure.GetComponent<Draggable>().OnBeginDrag(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        Engine.RunSeconds(2);
        Assert.Equal(played, InPlay(ai));
        // The drag completes and plays Hardware Failure on the AI's turn, and its target choice
        // keeps the AI waiting as well.
        Assert.Equal("", Host.Do("drag HardwareFailure Attacks"));
        Engine.RunSeconds(2);
        Assert.Equal(played, InPlay(ai));
        Assert.EndsWith("they must now make a selection.\n...\n", Log);

        // Choosing the AI's Desktop Computer releases the wait; the log must show that selection
        // before the AI's next play.
        GameTests.Choose(Named(ai, CardName.DesktopComputer).GetComponent<Card>());
        Assert.True(GameTests.RoundEnded());
        Assert.Matches("DesktopComputer was selected\\.\\n(.*\\n)*.*AttackerBot</color> put", Log);
        Assert.Empty(Engine.Errors);
    }
}
