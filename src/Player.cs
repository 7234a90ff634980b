using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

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
    /// <summary>
    /// The objects that hold the cards of the other zones.
    /// </summary>
    public Transform handZone, assetZone, defenseZone, attackZone, discardZone;

    public string playerName;
    public Color playerColor;
    public PlayerData playerData;
    public string playerDeckName;
    public int initialHandSize = 7;
    public int endTurnHandSizeLimit = 7;
    public int endTurnDrawCount = 3;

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

    private bool handDraggable = true;
    private bool handRaycastable = true;
    private bool handVisible;
    private int drawsRunning;

    /// <summary>
    /// The seat is played by the AI while a PlayerSimulator is on it.
    /// </summary>
    public bool isSimulated
    {
        get { return GetComponent<PlayerSimulator>() != null; }
    }

    /// <summary>
    /// Takes the profile's name and colour; only a human's hand is face up.
    /// </summary>
    public void Initialize(PlayerData data)
    {
        playerData = data;
        playerName = data.name;
        playerColor = data.color;
        SetHandVisibility(!isSimulated);
    }

    /// <summary>
    /// Removes every card and clears the turn state and the effects' handlers of the last game.
    /// </summary>
    public void Reset()
    {
        foreach (List<GameObject> zone in new[] { hand, deck, discard, assets, attacks, defenses })
        {
            zone.ForEach(Destroy);
            zone.Clear();
        }
        loseNextTurn = hasPendingPowerOutage = drawingCard = false;
        drawsRunning = 0;
        lastPlayedCard = null;
        onCardPutIntoPlay = null;
        onCardRemovedFromPlay = null;
    }

    /// <summary>
    /// Whether the card this player played last is of that type.
    /// </summary>
    public bool HasPlayedCardType(CardType type)
    {
        return lastPlayedCard != null && lastPlayedCard.GetComponent<Card>().cardType == type;
    }

    /// <summary>
    /// Draws n cards from the top of the deck, one animation step each; the first is taken at once.
    /// </summary>
    public IEnumerator DrawCards(int n)
    {
        drawsRunning++;
        drawingCard = true;
        for (int i = 0; i < n && DrawCard(); i++)
        {
            if (GameData.cardDrawAnimationSpeed > 0)
            {
                yield return new WaitForSeconds(GameData.cardDrawAnimationSpeed);
            }
        }
        drawingCard = --drawsRunning > 0;
    }

    /// <summary>
    /// Draws the top card now; from an empty deck it raises onPlayerCannotDraw and returns false.
    /// </summary>
    public bool DrawCard()
    {
        if (deck.Count == 0)
        {
            onPlayerCannotDraw?.Invoke(this);
            return false;
        }
        UpdateCardLocation(deck[0], ZoneType.Hand, false);
        SoundController.instance.PlaySFX(AudioType.CardDraw);
        return true;
    }

    /// <summary>
    /// Starts drawing the opening hand, as much of it as the deck holds.
    /// </summary>
    public void DrawInitialHand()
    {
        StartCoroutine(DrawCards(Mathf.Min(initialHandSize, deck.Count)));
    }

    public void ShuffleDeck()
    {
        for (int i = deck.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (deck[i], deck[j]) = (deck[j], deck[i]);
        }
    }

    /// <summary>
    /// Takes cards of those names out of the deck and puts them into the zone.
    /// </summary>
    public void PlaceFromDeck(ZoneType zone, CardName[] names)
    {
        foreach (CardName name in names)
        {
            GameObject card = deck.Find(c => c.GetComponent<Card>().nameEnum == name);
            if (card != null)
            {
                UpdateCardLocation(card, zone, false);
            }
        }
    }

    /// <summary>
    /// Puts the card into this player's deck, from wherever it is.
    /// </summary>
    public void LoadNewCardIntoDeck(GameObject card)
    {
        card.GetComponent<Card>().owner = this;
        UpdateCardLocation(card, ZoneType.Deck, false);
    }

    public void ReturnToDeck(GameObject card, DeckPosition position)
    {
        UpdateCardLocation(card, ZoneType.Deck, false);
        if (position == DeckPosition.top)
        {
            deck.Remove(card);
            deck.Insert(0, card);
        }
    }

    /// <summary>
    /// Moves the card from whatever holds it to the discard pile, with the cards attached to it; a
    /// card already discarded stays where it is.
    /// </summary>
    public void Discard(GameObject card, bool animate)
    {
        if (discard.Contains(card))
        {
            return;
        }
        Card attachedTo = card.transform.parent.GetComponent<Card>();
        if (attachedTo != null)
        {
            attachedTo.DetachCard(card);
        }
        UpdateCardLocation(card, ZoneType.Discard, animate);
        foreach (Card attachment in card.GetComponent<Card>().GetAttachedCards().ToArray())
        {
            attachment.owner.Discard(attachment.gameObject, animate);
        }
        SoundController.instance.PlaySFX(AudioType.CardDiscarded);
    }

    /// <summary>
    /// Moves the card into the zone's list and object, and raises the play events after the lists
    /// have changed. A card in the hand is dragged back to it; only a human's hand shows its faces.
    /// </summary>
    public void UpdateCardLocation(GameObject card, ZoneType zone, bool animate)
    {
        Card cardData = card.GetComponent<Card>();
        bool wasInPlay = IsPlayZone(cardData.currentZone);
        foreach (List<GameObject> list in new[] { hand, deck, discard, assets, attacks, defenses })
        {
            list.Remove(card);
        }
        GetListForZoneType(zone).Add(card);
        cardData.currentZone = zone;

        Draggable draggable = card.GetComponent<Draggable>();
        draggable.ResizeLayoutElementForZone(zone);
        draggable.enabled = zone == ZoneType.Hand && handDraggable && !isSimulated;
        card.GetComponent<CanvasGroup>().blocksRaycasts = zone != ZoneType.Hand || handRaycastable;
        cardData.highlight.gameObject.SetActive(false);
        switch (zone)
        {
            case ZoneType.Deck:
                card.transform.SetParent(deckObject.transform, false);
                card.SetActive(false);
                cardData.cardHidingImage.enabled = true;
                break;
            case ZoneType.Discard:
                card.transform.SetParent(discardZone, false);
                break;
            case ZoneType.Hand:
                card.transform.SetParent(handZone, false);
                draggable.originTransform = handZone;
                card.SetActive(true);
                cardData.cardHidingImage.enabled = !handVisible;
                break;
            default:
                card.transform.SetParent(GetZoneObject(zone), false);
                card.SetActive(true);
                cardData.cardHidingImage.enabled = false;
                break;
        }
        UIManager.Instance.tabletopUI.UpdateDeckCount(this);
        if (animate && GameData.cardDrawAnimationSpeed > 0)
        {
            StartCoroutine(AnimateMovement());
        }

        if (!wasInPlay && IsPlayZone(zone))
        {
            onCardPutIntoPlay?.Invoke(cardData);
        }
        else if (wasInPlay && !IsPlayZone(zone))
        {
            cardData.onRemovedFromPlay?.Invoke(cardData);
            onCardRemovedFromPlay?.Invoke(cardData);
        }
    }

    /// <summary>
    /// A moved card takes one draw step to land; GameControl waits for it.
    /// </summary>
    private IEnumerator AnimateMovement()
    {
        GameControl.Instance.animatingMovement = true;
        yield return new WaitForSeconds(GameData.cardDrawAnimationSpeed);
        GameControl.Instance.animatingMovement = false;
    }

    private static bool IsPlayZone(ZoneType zone)
    {
        return zone == ZoneType.Asset || zone == ZoneType.Defense || zone == ZoneType.Attack;
    }

    private Transform GetZoneObject(ZoneType zone)
    {
        return zone == ZoneType.Asset ? assetZone : zone == ZoneType.Defense ? defenseZone : attackZone;
    }

    /// <summary>
    /// The zone's live list, or null for a zone that holds no cards.
    /// </summary>
    public List<GameObject> GetListForZoneType(ZoneType zone)
    {
        switch (zone)
        {
            case ZoneType.Hand: return hand;
            case ZoneType.Deck: return deck;
            case ZoneType.Discard: return discard;
            case ZoneType.Asset: return assets;
            case ZoneType.Defense: return defenses;
            case ZoneType.Attack: return attacks;
            default: return null;
        }
    }

    /// <summary>
    /// The live list of the zone where a card of that name is played.
    /// </summary>
    public List<GameObject> GetPlayableZoneDataForCard(CardName name)
    {
        return GetListForZoneType(CardFactory.GetCardData(name).playableZoneType);
    }

    /// <summary>
    /// A new list of the in-play cards of that subtype.
    /// </summary>
    public List<GameObject> GetCardsOfSubType(CardSubtype subtype)
    {
        return GetCardsInPlay().FindAll(card => card.GetComponent<Card>().cardSubtype == subtype);
    }

    /// <summary>
    /// A new list of the cards in assets, attacks and defenses.
    /// </summary>
    private List<GameObject> GetCardsInPlay()
    {
        List<GameObject> cards = new List<GameObject>(assets);
        cards.AddRange(attacks);
        cards.AddRange(defenses);
        return cards;
    }

    /// <summary>
    /// A copy of the zone's cards.
    /// </summary>
    public List<GameObject> GetCardsOfTypeInZone(ZoneType zone)
    {
        return new List<GameObject>(GetListForZoneType(zone));
    }

    /// <summary>
    /// The cards in the zone of that type and any of the subtypes.
    /// </summary>
    public List<GameObject> GetCardsOfTypeAndSubtypeInZone(ZoneType zone, CardType type, params CardSubtype[] subtypes)
    {
        return GetListForZoneType(zone).FindAll(card => card.GetComponent<Card>().cardType == type && System.Array.IndexOf(subtypes, card.GetComponent<Card>().cardSubtype) >= 0);
    }

    /// <summary>
    /// Counts the cards in the zone of that type, and of that subtype when one is given.
    /// </summary>
    public int GetCountOfCardTypeInZone(ZoneType zone, CardType type, CardSubtype? subtype = null)
    {
        return GetListForZoneType(zone).FindAll(card => card.GetComponent<Card>().cardType == type && (subtype == null || card.GetComponent<Card>().cardSubtype == subtype)).Count;
    }

    /// <summary>
    /// The sum of the card values in the zone.
    /// </summary>
    public int GetValueOfCardsInZone(ZoneType zone)
    {
        int value = 0;
        foreach (GameObject card in GetListForZoneType(zone))
        {
            value += card.GetComponent<Card>().GetScoreValue();
        }
        return value;
    }

    /// <summary>
    /// A card of that name is among this player's assets, defenses or attacks.
    /// </summary>
    public bool HasCardInPlay(CardName name)
    {
        return GetCardsInPlay().Exists(card => card.GetComponent<Card>().nameEnum == name);
    }

    /// <summary>
    /// The first card of that name in the zone, or null.
    /// </summary>
    public GameObject GetCardObjectInPlay(CardName name, ZoneType zone)
    {
        return GetListForZoneType(zone).Find(card => card.GetComponent<Card>().nameEnum == name);
    }

    /// <summary>
    /// Whether the hand cards can be dragged; a simulated player's never are by hand.
    /// </summary>
    public void SetHandDraggable(bool isDraggable)
    {
        handDraggable = isDraggable;
        hand.ForEach(card => card.GetComponent<Draggable>().enabled = isDraggable && !isSimulated);
    }

    /// <summary>
    /// Whether the hand cards can be clicked or dragged at all.
    /// </summary>
    public void SetHandRaycastable(bool isRaycastable)
    {
        handRaycastable = isRaycastable;
        hand.ForEach(card => card.GetComponent<CanvasGroup>().blocksRaycasts = isRaycastable);
    }

    /// <summary>
    /// Shows the faces of the hand cards, or hides them behind the card back.
    /// </summary>
    public void SetHandVisibility(bool isVisible)
    {
        handVisible = isVisible;
        hand.ForEach(card => card.GetComponent<Card>().cardHidingImage.enabled = !isVisible);
    }

    /// <summary>
    /// Counts down the in-play cards' lifetimes and disabled timers at the start of a round: a card
    /// whose lifetime runs out is discarded, one whose disabled timer runs out is enabled again.
    /// A lifetime of 0 or -1 has no limit.
    /// </summary>
    public void UpdateCardTimers()
    {
        foreach (GameObject cardObject in GetCardsInPlay())
        {
            Card card = cardObject.GetComponent<Card>();
            if (!IsPlayZone(card.currentZone))
            {
                continue;
            }
            if (card.roundsRemaining > 0 && --card.roundsRemaining == 0)
            {
                Discard(cardObject, true);
                continue;
            }
            card.ModifyDisabledTimer(-1);
        }
    }
}
