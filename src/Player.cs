using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One seat at the table: the player's zones, turn state and the moves that take cards between
/// zones. deck[0] is the top of the deck.
/// </summary>
public class Player : MonoBehaviour
{
    public List<GameObject> hand = new List<GameObject>();
    public List<GameObject> deck = new List<GameObject>();
    public List<GameObject> discard = new List<GameObject>();
    public List<GameObject> assets = new List<GameObject>();
    /// <summary>
    /// Attacks this player has played; they count against the opponent.
    /// </summary>
    public List<GameObject> attacks = new List<GameObject>();
    public List<GameObject> defenses = new List<GameObject>();
    /// <summary>
    /// The object deck cards are kept under, inactive and face down.
    /// </summary>
    public GameObject deckObject;

    public string playerName;
    public Color playerColor;
    public PlayerData playerData;
    public string playerDeckName;
    public bool isSimulated;
    public int initialHandSize;
    public int endTurnHandSizeLimit;
    public int endTurnDrawCount;

    public bool loseNextTurn;
    public bool hasPendingPowerOutage;
    /// <summary>
    /// True while drawing is in progress.
    /// </summary>
    public bool drawingCard;
    public GameObject lastPlayedCard;

    /// <summary>
    /// Raised with this player when they must draw from an empty deck.
    /// </summary>
    public event System.Action<Player> onPlayerCannotDraw;
    /// <summary>
    /// Raised with a card entering this player's play zones.
    /// </summary>
    public event System.Action<Card> onCardPutIntoPlay;
    /// <summary>
    /// Raised with a card leaving this player's play zones. A plain field: effects may replace its
    /// handlers.
    /// </summary>
    public System.Action<Card> onCardRemovedFromPlay;

    public void Initialize(PlayerData data)
    {
    }

    public void Reset()
    {
    }

    public bool HasPlayedCardType(CardType type)
    {
        return false;
    }

    /// <summary>
    /// Draws n cards from the top of the deck, one animation step each.
    /// </summary>
    public IEnumerator DrawCards(int n)
    {
        yield break;
    }

    public void DrawCard()
    {
    }

    /// <summary>
    /// Starts drawing the opening hand.
    /// </summary>
    public void DrawInitialHand()
    {
    }

    public void ShuffleDeck()
    {
    }

    /// <summary>
    /// Takes cards of those names out of the deck and puts them into the zone.
    /// </summary>
    public void PlaceFromDeck(ZoneType zone, CardName[] names)
    {
    }

    /// <summary>
    /// Puts the card into this player's deck, from wherever it is.
    /// </summary>
    public void LoadNewCardIntoDeck(GameObject card)
    {
    }

    public void ReturnToDeck(GameObject card, DeckPosition position)
    {
    }

    /// <summary>
    /// Moves the card from whatever holds it to the discard pile.
    /// </summary>
    public void Discard(GameObject card, bool animate)
    {
    }

    public void UpdateCardLocation(GameObject card, ZoneType zone, bool animate)
    {
    }

    public List<GameObject> GetListForZoneType(ZoneType zone)
    {
        return new List<GameObject>();
    }

    /// <summary>
    /// The live list of the zone where a card of that name is played.
    /// </summary>
    public List<GameObject> GetPlayableZoneDataForCard(CardName name)
    {
        return new List<GameObject>();
    }

    /// <summary>
    /// A new list of the in-play cards of that subtype.
    /// </summary>
    public List<GameObject> GetCardsOfSubType(CardSubtype subtype)
    {
        return new List<GameObject>();
    }

    /// <summary>
    /// A copy of the zone's cards.
    /// </summary>
    public List<GameObject> GetCardsOfTypeInZone(ZoneType zone)
    {
        return new List<GameObject>();
    }

    /// <summary>
    /// The cards in the zone of that type and any of the subtypes.
    /// </summary>
    public List<GameObject> GetCardsOfTypeAndSubtypeInZone(ZoneType zone, CardType type, params CardSubtype[] subtypes)
    {
        return new List<GameObject>();
    }

    /// <summary>
    /// Counts the cards in the zone of that type, and of that subtype when one is given.
    /// </summary>
    public int GetCountOfCardTypeInZone(ZoneType zone, CardType type, CardSubtype? subtype = null)
    {
        return 0;
    }

    /// <summary>
    /// The sum of the card values in the zone.
    /// </summary>
    public int GetValueOfCardsInZone(ZoneType zone)
    {
        return 0;
    }

    /// <summary>
    /// A card of that name is among this player's assets, defenses or attacks.
    /// </summary>
    public bool HasCardInPlay(CardName name)
    {
        return false;
    }

    /// <summary>
    /// The first card of that name in the zone, or null.
    /// </summary>
    public GameObject GetCardObjectInPlay(CardName name, ZoneType zone)
    {
        return null;
    }

    public void SetHandDraggable(bool isDraggable)
    {
    }

    public void SetHandRaycastable(bool isRaycastable)
    {
    }

    public void SetHandVisibility(bool isVisible)
    {
    }

    /// <summary>
    /// Counts down the in-play cards' lifetimes and disabled timers at the start of a round.
    /// </summary>
    public void UpdateCardTimers()
    {
    }
}
