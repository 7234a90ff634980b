using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of play: the scores that end a game and whether a card may be played or fires.
/// </summary>
public static class Rules
{
    /// <summary>
    /// A player with this many points or more at the end of a round, and ahead, wins.
    /// </summary>
    public static int pointsToWin = 30;
    /// <summary>
    /// Scores beyond this, up or down, end a runaway game.
    /// </summary>
    public static int pointsToDeclareStalemate = 100;
    /// <summary>
    /// Non-Event cards a player may play in a turn.
    /// </summary>
    private const int CardsPerTurn = 3;

    /// <summary>
    /// May the card be played now?
    /// </summary>
    public static bool CheckPlayability(GameObject card)
    {
        return GetPlayabilityFailureMessage(card) == "";
    }

    /// <summary>
    /// Why the card may not be played now, for the centre console; empty when it may. A card is
    /// played from its owner's hand, on its owner's turn unless it is an Event, within the
    /// non-Event cards allowed a turn, outside scoring and pending choices, and only if a card its
    /// effect may target exists.
    /// </summary>
    public static string GetPlayabilityFailureMessage(GameObject cardObject)
    {
        Card card = cardObject.GetComponent<Card>();
        GameControl control = GameControl.Instance;
        if (card.currentZone != ZoneType.Hand)
        {
            return "Only cards in your hand can be played.";
        }
        if (UIManager.Instance.endOfRoundUI.window.activeSelf)
        {
            return "No cards can be played during scoring.";
        }
        if (control.WaitingForChoice)
        {
            return "A choice must be made first.";
        }
        if (card.cardType != CardType.Event && card.owner != control.currentPlayer)
        {
            return "Only Event cards can be played on your opponent's turn.";
        }
        if (card.cardType != CardType.Event && GameData.cardCounter >= CardsPerTurn)
        {
            return "You have already played " + CardsPerTurn + " non-Event cards this turn.";
        }
        if (card.requiresChoice && !control.cardEffects.IsSelectionPrevented(card) && GetValidTargets(card).Count == 0)
        {
            return card.name + " has no valid target.";
        }
        return "";
    }

    /// <summary>
    /// The cards of both players that the card's effect may select.
    /// </summary>
    public static List<Card> GetValidTargets(Card cardPlayed)
    {
        return GetCards(ZoneType.Hand, ZoneType.Deck, ZoneType.Discard, ZoneType.Asset, ZoneType.Defense, ZoneType.Attack).FindAll(target => target != cardPlayed && GameControl.Instance.cardEffects.IsSelectedCardValid(target, cardPlayed));
    }

    /// <summary>
    /// The cards of both players in those zones.
    /// </summary>
    public static List<Card> GetCards(params ZoneType[] zones)
    {
        List<Card> cards = new List<Card>();
        foreach (Player player in new[] { GameControl.Instance.playerOwner, GameControl.Instance.enemyOwner })
        {
            foreach (ZoneType zone in zones)
            {
                player.GetListForZoneType(zone).ForEach(card => cards.Add(card.GetComponent<Card>()));
            }
        }
        return cards;
    }

    /// <summary>
    /// Does the registered trigger card fire on the card just played? Advanced Threat Monitoring
    /// and Intelligence Driven Defense fire on an attack by their owner's opponent, FootPrinting on
    /// an attack by its own owner.
    /// </summary>
    public static bool CheckTriggered(Card triggered, Card catalyst)
    {
        if (catalyst.cardType != CardType.Attack)
        {
            return false;
        }
        switch (triggered.nameEnum)
        {
            case CardName.AdvancedThreatMonitoring:
            case CardName.IntelligenceDrivenDefense:
                return catalyst.owner != triggered.owner;
            case CardName.FootPrinting:
                return catalyst.owner == triggered.owner;
            default:
                return false;
        }
    }
}
