/*
 * Runs a two-player match. InitializeGame zeroes the shared GameData counters and starts
 * PlayerSetup, which places two named assets from each deck, shuffles, waits for both opening
 * hands, fixes the turn order and begins the first turn. Each turn goes from BeginTurn to the
 * EndTurn coroutine to OnTurnEnded. That either hands the turn to the other player or, after the
 * last player in turnOrder, shows the end-of-round screen. AdvanceToNextRound then adds round
 * points to the running scores and either ends the game or starts the next round, and GameOver
 * records results for both profiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public UIManager UI;
    /// <summary>
    /// Set by EndTurn's discard loop for a simulated player; the loop waits on it once per card to
    /// discard.
    /// </summary>
    public bool hasDiscarded;
    public bool hasGameStarted;
    /// <summary>
    /// EndTurn polls animatingMovement and WaitingForChoice frame by frame before drawing and
    /// before finishing the turn.
    /// </summary>
    public bool animatingMovement;
    public bool WaitingForChoice;
    public CardEffects cardEffects;

    /// <summary>
    /// Assigned in Start, so it is still null for any code reading it during Awake.
    /// </summary>
    public static GameControl Instance;

    public Player playerOwner;
    public Player enemyOwner;
    public Player currentPlayer;
    /// <summary>
    /// Filled by DeterminePlayerOrder with playerOwner first; the last entry marks the end of a
    /// round.
    /// </summary>
    public List<Player> turnOrder;

    /// <summary>
    /// Any player other than enemyOwner takes the profile player's color.
    /// </summary>
    public Color GetPlayerColor(Player player)
    {
        return player == enemyOwner ? AICharacterManager.currentPlayerData.color : ProfileManager.instance.GetCurrentPlayer().color;
    }

    public string GetPlayerColorizedString(Player player, string additionalText = "")
    {
        // ToHtmlStringRGBA gives eight hex digits, so pure white yields "<color=#FFFFFFFF>"
        // followed by the name, the extra text such as "'s" and "</color>".
        string colorCode = ColorUtility.ToHtmlStringRGBA(GetPlayerColor(player));
        return "<color=#" + colorCode + ">" + player.playerName + additionalText + "</color>";
    }
    /// <summary>
    /// Invoked through onPlayerCannotDraw, subscribed in InitializePlayer. The player who could not
    /// draw loses, and the other one is passed to GameOver.
    /// </summary>
    public void HandlePlayerCannotDraw(Player player)
    {
        Debug.Log("someone is out of cards!!!");
        enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;
        playerOwner.SetHandDraggable(false);
        Debug.Log("the player that ran out of cards is: " + player.name);
        Player victoriousPlayer = player == playerOwner ? enemyOwner : playerOwner;
        GameOver(victoriousPlayer);

    }

    /// <summary>
    /// Clears the end-of-round screen, the message log and both players; GameData scores are zeroed
    /// separately in InitializeGame.
    /// </summary>
    public void Reset()
    {
        UI.endOfRoundUI.Initialize();
        UI.MessageLog.text = "";
        playerOwner.Reset();
        enemyOwner.Reset();
    }
    private void InitializePlayer(Player player, string deckFileName)
    {
        player.onPlayerCannotDraw += HandlePlayerCannotDraw;
        Load(deckFileName, player);
    }
    /// <summary>
    /// The AI opponent's XML is looked up by name with a "~" prefix, the profile player's by its
    /// own name even when a simulation plays its side. A missing deck logs and leaves the deck
    /// unloaded, and the game proceeds with it.
    /// </summary>
    public void Load(string deckName, Player player)
    {
        if (player.isSimulated && player != playerOwner)
        {
            player.playerData.xml = XML.LoadPlayerXML("~" + player.playerData.name);
        }
        else
        {
            player.playerData.xml = XML.LoadPlayerXML(player.playerData.name);
        }

        var loadedDeckList = XML.GetDeckFromXML(player.playerData.xml, deckName);

        if (loadedDeckList == null)
        {
            Debug.LogError("Deck data not found for: " + deckName + " for " + GetPlayerColorizedString(player));
            return;
        }

        foreach (var cardEntry in loadedDeckList.Keys)
        {
            // Each deck entry maps to a copy count, so an entry with value 3 creates three cards.
            // Each card is wired to UIManager's click handler before going into the deck.
            for (int i = 0; i < loadedDeckList[cardEntry]; i++)
            {
                GameObject newCard = CardFactory.Instance.CreateCard(cardEntry);
                newCard.GetComponent<Card>().onCardClicked += UIManager.Instance.HandleCardClicked;
                player.LoadNewCardIntoDeck(newCard);
            }
        }

        UIManager.Instance.LogGameAction(GetPlayerColorizedString(player) + " has selected their deck, which is named \"" + deckName + "\".");
        player.playerDeckName = deckName;

    }
    /// <summary>
    /// Records the simulation start time and resets per-game state; play starts only when
    /// InitializeGame is called.
    /// </summary>
    void Start()
    {
        SimulationControl.startTime = System.DateTime.Now;
        Instance = this;
        cardEffects = gameObject.GetComponent<CardEffects>();
        turnOrder = new List<Player>();
        hasGameStarted = false;
    }
    public void InitializeGame()
    {
        GameData.playerScore = 0;
        GameData.enemyScore = 0;

        GameData.gameplayRoundCount = 0;
        GameData.cardCounter = 0;
        // The configured speed is applied before the setup coroutine starts.
        CTD.Settings.instance.UpdateAISpeed(CTD.Settings.instance.speedValue);
        GameData.SetGameSpeed(CTD.Settings.instance.AISpeed);

        StartCoroutine(PlayerSetup());
    }
    /// <summary>
    /// Compares positions in turnOrder. With playerOwner then enemyOwner and playerOwner on turn,
    /// index 1 &gt; 0 gives true; a player missing from the list gets -1 and gives false.
    /// </summary>
    public bool HasPendingTurnThisRound(Player otherPlayer)
    {
        int currentIndex = turnOrder.IndexOf(currentPlayer);
        int otherIndex = turnOrder.IndexOf(otherPlayer);

        // If the other player has a higher index, they haven't taken their turn yet this round.
        if (otherIndex > currentIndex)
            return true;

        return false;
    }
    protected void DeterminePlayerOrder()
    {
        // Appends to the list created in Start, so playerOwner takes the first turn.
        turnOrder.Add(playerOwner);
        turnOrder.Add(enemyOwner);
        currentPlayer = turnOrder[0];
        UI.UpdatePlayerTurnDisplay(currentPlayer);
    }
    public IEnumerator PlayerSetup()
    {
        UI.Initialize();

        UI.UpdateScore(GameData.playerScore, GameData.enemyScore);
        UI.endTurnButton.interactable = false;

        //load back_up equipment cards
        playerOwner.PlaceFromDeck(ZoneType.Asset, new CardName[] { CardName.DesktopComputer, CardName.ISPConnection });
        enemyOwner.PlaceFromDeck(ZoneType.Asset, new CardName[] { CardName.DesktopComputer, CardName.ISPConnection });

        playerOwner.ShuffleDeck();
        enemyOwner.ShuffleDeck();

        playerOwner.DrawInitialHand();
        enemyOwner.DrawInitialHand();

        // Setup continues once each player holds at least its initial hand size or has an empty
        // deck, so a short deck cannot stall the start.
        yield return new WaitUntil(() => (playerOwner.hand.Count >= playerOwner.initialHandSize || playerOwner.deck.Count <= 0) && (enemyOwner.hand.Count >= enemyOwner.initialHandSize || enemyOwner.deck.Count <= 0));

        DeterminePlayerOrder();
        hasGameStarted = true;
        GlowEffect.Instance.UpdatePlayableCardHighlights();
        // Raises the round count from 0 to 1 and fires beginning-of-round effects before the first
        // turn begins.
        UpdateRoundInfo();
        BeginTurn();
    }
    public void BeginTurn()
    {
        string turnMessage = "It is now " + GetPlayerColorizedString(currentPlayer, "'s") + " turn.";
        // Only the human player gets an active end-turn button.
        if (currentPlayer == playerOwner)
        {
            UI.endTurnButton.interactable = true;
        }
        else
        {
            UI.endTurnButton.interactable = false;
        }

        //for power outage that skips the next turn
        if (currentPlayer.loseNextTurn)
        {
            // Clearing the flag first means only one turn is lost. OnTurnEnded then either ends
            // the round or calls BeginTurn again for the next player.
            currentPlayer.loseNextTurn = false;
            turnMessage += " However, they were affected by a power outage and will lose this turn. [[po1]]";
            UIManager.Instance.LogGameAction(turnMessage);
            OnTurnEnded();
            return;
        }
        else if (currentPlayer.hasPendingPowerOutage)
        {
            // A pending outage adds one to every asset's disabled timer before the turn is
            // skipped.
            foreach (var asset in currentPlayer.assets)
            {
                asset.GetComponent<Card>().ModifyDisabledTimer(1);
            }
            currentPlayer.hasPendingPowerOutage = false;
            turnMessage += " However, they were affected by a power outage and will lose this turn. [[po2]]";
            UIManager.Instance.LogGameAction(turnMessage);
            OnTurnEnded();
            return;
        }
        else
        {
            if (currentPlayer.isSimulated)
            {
                // The simulated player's turn starts here, before beginning-of-turn effects run
                // and before the turn message is logged.
                currentPlayer.GetComponent<PlayerSimulator>().BeginEnemyTurn();
            }
        }

        // A lost turn is logged and ended above, so beginning-of-turn effects run only on a
        // turn that is played.
        if (!currentPlayer.hasPendingPowerOutage && !currentPlayer.loseNextTurn)
        {
            CardTriggers.instance.ActivateDelayed(DelayLocation.beginningOfTurn);
        }
        UIManager.Instance.LogGameAction(turnMessage);
    }
    /// <summary>
    /// Only disables input; the remaining end-of-turn work is in EndTurn.
    /// </summary>
    public void OnEndTurnInitiated()
    {
        UI.LogGameAction(GetPlayerColorizedString(currentPlayer) + " has decided to end their turn.");
        UI.endTurnButton.interactable = false;

        //disable hand
        playerOwner.SetHandDraggable(false);
        enemyOwner.SetHandDraggable(false);
    }
    public void OnTurnEnded()
    {
        // The last player in turnOrder closes the round; an earlier player hands over to the next
        // one at once.
        if (turnOrder[turnOrder.Count - 1] == currentPlayer)
        {
            EndOfRound();
        }
        else
        {
            ChangeTurn();
            BeginTurn();
        }

    }

    public void UpdateRoundInfo()
    {
        // Incremented before it is logged, so the log starts at round 1.
        GameData.gameplayRoundCount++;
        UI.LogGameAction("***** ***** ***** ***** *****");
        UI.LogGameAction("STARTING ROUND " + GameData.gameplayRoundCount.ToString());
        CardTriggers.instance.ActivateDelayed(DelayLocation.beginningOfRound);
    }
    /// <summary>
    /// Order matters: pending choices finish, then discard down to the hand limit one card at a
    /// time, then before-drawing effects, then draw, then after-drawing effects, then end the turn.
    /// </summary>
    public IEnumerator EndTurn()
    {
        OnEndTurnInitiated();

        while (WaitingForChoice)
        {
            yield return null;
        }

        int currentHandSize = currentPlayer.hand.Count;
        // Cards above the limit, never negative: 9 cards with a limit of 7 gives 2, and a hand of
        // 5 gives 0.
        int overLimit = Mathf.Max(0, currentHandSize - currentPlayer.endTurnHandSizeLimit);

        string endOfTurnCardDrawString;

        //display discard message telling currentPlayer to discard 'overLimit' number of cards
        if (overLimit > 0)
        {
            endOfTurnCardDrawString = overLimit == 1 ? "card" : "cards";
            UIManager.Instance.LogGameAction(GetPlayerColorizedString(currentPlayer) + " must discard " + overLimit.ToString() + " " + endOfTurnCardDrawString + " from their hand.");

            // Counts down, so an excess of 2 prompts "Discard 2 cards" and then "Discard 1 card".
            for (int i = overLimit; i > 0; i--)
            {
                hasDiscarded = false;

                GameObject cardToDiscard = null;
                endOfTurnCardDrawString = i == 1 ? "card" : "cards";
                string centerConsoleMessage = "Discard " + i.ToString() + " " + endOfTurnCardDrawString + " from your hand.";
                UI.tabletopUI.UpdateCenterConsoleMessage(centerConsoleMessage);

                if (currentPlayer.isSimulated)
                {
                    cardToDiscard = currentPlayer.GetComponent<PlayerSimulator>().SelectCardToDiscard();

                    if (cardToDiscard == null)
                    {
                        Debug.LogError("NO CARD CHOSEN FOR DISCARD!");
                    }
                    else
                    {
                        currentPlayer.Discard(cardToDiscard, true);
                        hasDiscarded = true;
                    }
                }
                else
                {
                    // This method sets hasDiscarded itself only for a simulated player. For a
                    // human the wait below depends on the coroutine started here.
                    StartCoroutine(cardEffects.WaitForDiscardChoice());
                }
                yield return new WaitUntil(() => hasDiscarded);
                if (currentPlayer.isSimulated)
                {
                    // For a simulated player it also waits until the chosen card has reached the
                    // discard zone before the next one is picked.
                    yield return new WaitUntil(() => cardToDiscard.GetComponent<Card>().currentZone == ZoneType.Discard);
                }
            }
        }
        //draw cards according to player draw rules
        int cardDrawAmount = currentPlayer.endTurnDrawCount;

        Debug.Log("cardDrawAmount: " + cardDrawAmount + " currentplayer.deck.count: " + currentPlayer.deck.Count + " currentplayer.endturndrawcount: " + currentPlayer.endTurnDrawCount);

        //don't draw new cards until discarding finishes
        while (animatingMovement)
        {
            yield return null;
        }
        CardTriggers.instance.ActivateDelayed(DelayLocation.beforeDrawing);
        // A before-drawing effect may open a selection that must finish before the draw.
        while (WaitingForChoice)
        {
            yield return null;
        }
        // Drawing runs as its own coroutine. The wait below covers the animation time, so a speed
        // of 0.5 with 2 cards waits 1 second, and the loop after it waits for the drawing flag.
        StartCoroutine(currentPlayer.DrawCards(cardDrawAmount));

        yield return new WaitForSeconds(GameData.cardDrawAnimationSpeed * cardDrawAmount);

        //wait for drawing logic to finish before continuing (even though animations are already done)
        while (currentPlayer.drawingCard || animatingMovement)
        {
            yield return null;
        }

        //check for cards that depend on the state of the game AFTER drawing
        CardTriggers.instance.ActivateDelayed(DelayLocation.afterDrawing);

        // A selection opened by an after-drawing effect must finish before the turn can end.
        while (WaitingForChoice)
        {
            yield return null;
        }

        //update things based on card draws as needed
        // A draw from an empty deck ends the game; then no round closes and no turn follows.
        if (hasGameStarted)
        {
            OnTurnEnded();
        }
    }

    /// <summary>
    /// These points are only shown on the end-of-round screen; the running scores change later
    /// through TallyPoints. The animated version is used when both sides are simulated.
    /// </summary>
    public void EndOfRound()
    {
        int playerPoints = GetPlayerPointsForCurrentRound(playerOwner);
        int enemyPoints = GetPlayerPointsForCurrentRound(enemyOwner);
        if (playerOwner.isSimulated && enemyOwner.isSimulated)
        {
            StartCoroutine(UI.endOfRoundUI.DisplayAnimatedEndOfRound(GameData.gameplayRoundCount, playerPoints, enemyPoints));
        }
        else
        {
            UI.endOfRoundUI.DisplayEndOfRound(GameData.gameplayRoundCount, playerPoints, enemyPoints);
        }

        // Re-arms the optional effect of MobileDeviceManagement cards among playerOwner's defenses
        // for the next round.
        foreach (var defense in playerOwner.defenses)
        {
            if (defense.GetComponent<Card>().nameEnum == CardName.MobileDeviceManagement)
            {
                defense.GetComponent<Card>().activatedOptionalEffect = false;
            }
        }
    }
    /// <summary>
    /// Repeats HasGameEnded's checks in the same order and maps them to a winner. A side at or
    /// above pointsToWin with the higher score wins, and the stalemate and round-limit cases give
    /// null. Past those, an empty deck makes the other side win.
    /// </summary>
    Player GetVictoriousPlayer()
    {
        //simulation game-end cases
        Player victoriousPlayer = null;
        if (GameData.playerScore >= Rules.pointsToWin && GameData.playerScore > GameData.enemyScore)
        {
            victoriousPlayer = playerOwner;
        }
        else if (GameData.enemyScore >= Rules.pointsToWin && GameData.playerScore < GameData.enemyScore)
        {
            victoriousPlayer = enemyOwner;
        }
        else if (GameData.playerScore < -Rules.pointsToDeclareStalemate && GameData.enemyScore > GameData.playerScore)
        {
            victoriousPlayer = null;
        }
        else if (GameData.enemyScore < -Rules.pointsToDeclareStalemate && GameData.playerScore > GameData.enemyScore)
        {
            victoriousPlayer = null;
        }
        else if (GameData.playerScore > Rules.pointsToDeclareStalemate && GameData.enemyScore == GameData.playerScore)
        {
            victoriousPlayer = null;
        }
        else if (GameData.gameplayRoundCount > 500)
        {
            victoriousPlayer = null;
        }
        else if (playerOwner.deck.Count <= 0)
        {
            victoriousPlayer = enemyOwner;
        }
        else if (enemyOwner.deck.Count <= 0)
        {
            victoriousPlayer = playerOwner;
        }
        return victoriousPlayer;
    }
    /// <summary>
    /// True when a side reaches pointsToWin with the higher score, or a score falls below the
    /// negative stalemate bound while the other is higher. Also true when both are equal above the
    /// positive bound, or after more than 500 rounds; stalemate cases log the seed.
    /// </summary>
    bool HasGameEnded()
    {
        //simulation game-end cases
        bool didGameEnd = false;

        if (GameData.playerScore >= Rules.pointsToWin && GameData.playerScore > GameData.enemyScore)
        {
            didGameEnd = true;
        }
        else if (GameData.enemyScore >= Rules.pointsToWin && GameData.playerScore < GameData.enemyScore)
        {
            didGameEnd = true;
        }
        else if (GameData.playerScore < -Rules.pointsToDeclareStalemate && GameData.enemyScore > GameData.playerScore)
        {
            Debug.Log("INFINITELY NEGATIVE RESULT on seed: " + GameData.currentSeed.ToString());
            didGameEnd = true;
        }
        else if (GameData.enemyScore < -Rules.pointsToDeclareStalemate && GameData.playerScore > GameData.enemyScore)
        {
            Debug.Log("INFINITELY NEGATIVE RESULT on seed: " + GameData.currentSeed.ToString());
            didGameEnd = true;
        }
        else if (GameData.playerScore > Rules.pointsToDeclareStalemate && GameData.enemyScore == GameData.playerScore)
        {
            Debug.Log("INFINITELY POSITIVE RESULT on seed: " + GameData.currentSeed.ToString());
            didGameEnd = true;
        }
        else if (GameData.gameplayRoundCount > 500)
        {
            Debug.Log("INFINITELY STALEMATED RESULT on seed: " + GameData.currentSeed.ToString());
            didGameEnd = true;
        }
        return didGameEnd;
    }

    /// <summary>
    /// A null winner counts as a tie for both records. Clearing hasGameStarted is what EndTurn
    /// checks before ending the turn.
    /// </summary>
    void GameOver(Player winner)
    {
        //cleanup
        if (winner == null)
        {
            ProfileManager.instance.GetCurrentPlayer().UpdateGamesTied(1);
            AICharacterManager.currentPlayerData.UpdateGamesTied(1);
        }
        else if (winner == playerOwner)
        {
            ProfileManager.instance.GetCurrentPlayer().UpdateGamesWon(1);
            AICharacterManager.currentPlayerData.UpdateGamesLost(1);
        }
        else
        {
            ProfileManager.instance.GetCurrentPlayer().UpdateGamesLost(1);
            AICharacterManager.currentPlayerData.UpdateGamesWon(1);
        }

        ProfileManager.instance.GetCurrentPlayer().UpdateRoundsPlayed(GameData.gameplayRoundCount);
        ProfileManager.instance.GetCurrentPlayer().UpdateGamesPlayed(1);
        AICharacterManager.currentPlayerData.UpdateRoundsPlayed(GameData.gameplayRoundCount);
        AICharacterManager.currentPlayerData.UpdateGamesPlayed(1);

        enemyOwner.onPlayerCannotDraw -= HandlePlayerCannotDraw;
        playerOwner.onPlayerCannotDraw -= HandlePlayerCannotDraw;
        hasGameStarted = false;
        UI.endOfRoundUI.DisplayEndOfGame(winner);
    }
    public void AdvanceToNextRound()
    {
        
        // Logs, for round 3, "***** End of Round 3 *****" and then a separator line.
        string endOfRoundString = "***** End of Round " + GameData.gameplayRoundCount.ToString() + " *****\n";
        endOfRoundString += "***** ***** ***** ***** *****";

        UIManager.Instance.LogGameAction(endOfRoundString);

        // Scores must be updated before HasGameEnded reads them.
        TallyPoints();

        if (HasGameEnded())
        {
            //resets the game and scores.
            //winner will be NULL if something weird happens, and not equal to player1 or player2.
            Player victoriousPlayer = GetVictoriousPlayer();
            GameOver(victoriousPlayer);
        }
        else
        {
            AdManager.instance.RotateAds();
            ConfirmStartOfNextRound();
        }
    }
    public void ConfirmStartOfNextRound()
    {
        // Both players' card timers advance once per round, before the new round starts.
        playerOwner.UpdateCardTimers();
        enemyOwner.UpdateCardTimers();
        UpdateRoundInfo();
        // With the order set by DeterminePlayerOrder, the turn passes from the round's last
        // player, so playerOwner opens each new round.
        ChangeTurn();
        BeginTurn();
    }
    public void ChangeTurn()
    {
        // Toggles between the two owners directly instead of reading turnOrder.
        currentPlayer = currentPlayer == playerOwner ? enemyOwner : playerOwner;

        //update card playability counter
        GameData.cardCounter = 0;
        // Clears the per-turn count of non-Event cards played.
        UI.UpdateCardsPlayed(GameData.cardCounter);

        UI.UpdatePlayerTurnDisplay(currentPlayer);
        // Only the human player's hand is made draggable again.
        playerOwner.SetHandDraggable(true);
        GlowEffect.Instance.UpdatePlayableCardHighlights();
    }

    /// <summary>
    /// Adds the player's own asset and defense values to the value of the opponent's attack cards.
    /// Assets 5, defenses 3 and opponent attacks 2 give 10.
    /// </summary>
    int GetPlayerPointsForCurrentRound(Player player)
    {
        int playerPoints = 0;
        var enemy = player == playerOwner ? enemyOwner : playerOwner;
        playerPoints += player.GetValueOfCardsInZone(ZoneType.Asset);
        playerPoints += player.GetValueOfCardsInZone(ZoneType.Defense);
        playerPoints += enemy.GetValueOfCardsInZone(ZoneType.Attack);
        return playerPoints;
    }
    void TallyPoints()
    {
        int playerInitialScore = GameData.playerScore;
        int enemyInitialScore = GameData.enemyScore;
        //determine how many points to award a player
        int playerPoints = GetPlayerPointsForCurrentRound(playerOwner);
        int enemyPoints = GetPlayerPointsForCurrentRound(enemyOwner);

        // Round points are added to the running totals, so a score of 12 with 4 round points
        // becomes 16, and the log shows both values.
        GameData.playerScore += playerPoints;
        GameData.enemyScore += enemyPoints;

        UI.LogGameAction(GetPlayerColorizedString(playerOwner, "'s") + " score changed by " + playerPoints.ToString() + " || Previous score: " + playerInitialScore.ToString() + " || Current score: " + GameData.playerScore.ToString());
        UI.LogGameAction(GetPlayerColorizedString(enemyOwner, "'s") + " score changed by " + enemyPoints.ToString() + " || Previous score: " + enemyInitialScore.ToString() + " || Current score: " + GameData.enemyScore.ToString());
        //update points after awarding
        UI.UpdateScore(GameData.playerScore, GameData.enemyScore);
    }
}
