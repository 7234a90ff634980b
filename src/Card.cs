using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card on the table: its catalogue data, score, timers, attached cards and the events other
/// cards' effects listen to. Cards attached to this one are kept inside it as inactive children.
/// </summary>
public class Card : MonoBehaviour
{
    /// <summary>
    /// The player whose zones hold the card.
    /// </summary>
    public Player owner;
    public CardName nameEnum;
    public CardType cardType;
    public CardSubtype cardSubtype;
    /// <summary>
    /// The zone the card is in now; Discard once a discard has landed.
    /// </summary>
    public ZoneType currentZone;
    /// <summary>
    /// The zone the card goes to when played.
    /// </summary>
    public ZoneType playableZoneType;
    /// <summary>
    /// The card needs a target selection when played.
    /// </summary>
    public bool requiresChoice;
    public bool delayedEffect;
    public bool triggeredEffect;
    public bool optionalEffect;
    /// <summary>
    /// The optional effect has been used.
    /// </summary>
    public bool activatedOptionalEffect;

    /// <summary>
    /// The face art.
    /// </summary>
    public Image image;
    /// <summary>
    /// The card back drawn over the face; enabled means the face is hidden.
    /// </summary>
    public Image cardHidingImage;
    /// <summary>
    /// The glow shown around the card.
    /// </summary>
    public Image highlight;
    public TextMeshProUGUI scoreText;

    /// <summary>
    /// The catalogue score.
    /// </summary>
    public int baseScoreValue;
    public int scoreModifierValue;
    /// <summary>
    /// Rounds left in play; -1 means no round limit.
    /// </summary>
    public int roundsRemaining;
    public bool disabled;

    /// <summary>
    /// Raised with this card when it leaves play. A plain field: effects may replace its handlers.
    /// </summary>
    public System.Action<Card> onRemovedFromPlay;
    /// <summary>
    /// Raised with this card and the attachment on every attach or detach. A plain field: effects
    /// may replace its handlers.
    /// </summary>
    public System.Action<Card, Card> onAttachmentsChanged;
    /// <summary>
    /// Raised with this card when it is detached from the card it was attached to.
    /// </summary>
    public event System.Action<Card> onDetached;
    /// <summary>
    /// Raised with this card's object when it is clicked.
    /// </summary>
    public event System.Action<GameObject> onCardClicked;

    /// <summary>
    /// The current score, before the modifier.
    /// </summary>
    private int scoreValue;
    /// <summary>
    /// Rounds left until a disabled card is enabled again.
    /// </summary>
    private int disabledTimer;
    private bool permanentlyDisabled;
    private List<Card> attachedCards = new List<Card>();

    /// <summary>
    /// The card's button raises onCardClicked.
    /// </summary>
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => onCardClicked?.Invoke(gameObject));
    }

    /// <summary>
    /// Stores the catalogue data; the score starts at the base score and the rounds remaining at
    /// the lifetime.
    /// </summary>
    public void Initialize(int baseScore, int baseLifeTime, CardName name, CardType type, CardSubtype subtype, bool requiresChoice, ZoneType currentZone, ZoneType playableZoneType, bool delayedEffect, bool triggeredEffect, bool optionalEffect)
    {
        baseScoreValue = baseScore;
        roundsRemaining = baseLifeTime;
        nameEnum = name;
        cardType = type;
        cardSubtype = subtype;
        this.requiresChoice = requiresChoice;
        this.currentZone = currentZone;
        this.playableZoneType = playableZoneType;
        this.delayedEffect = delayedEffect;
        this.triggeredEffect = triggeredEffect;
        this.optionalEffect = optionalEffect;
        SetScoreValue(baseScore);
    }

    /// <summary>
    /// The value the card scores: its score plus the modifier, and nothing while it is disabled.
    /// </summary>
    public int GetScoreValue()
    {
        return disabled ? 0 : scoreValue + scoreModifierValue;
    }

    /// <summary>
    /// Sets the current score and shows it.
    /// </summary>
    public void SetScoreValue(int value, bool isFixed = false)
    {
        scoreValue = value;
        UpdateScoreText();
    }

    /// <summary>
    /// Adds delta to the current score.
    /// </summary>
    public void ModifyScoreValue(int delta, bool isFixed = false)
    {
        SetScoreValue(scoreValue + delta, isFixed);
    }

    public void SetScoreDisplay(bool isVisible)
    {
        scoreText.gameObject.SetActive(isVisible);
    }

    private void UpdateScoreText()
    {
        scoreText.text = GetScoreValue().ToString();
    }

    public void ModifyRoundsRemaining(int rounds)
    {
        roundsRemaining += rounds;
    }

    /// <summary>
    /// Adds rounds to the card's disabled timer, which never goes below zero; the card is disabled
    /// while the timer runs.
    /// </summary>
    public void ModifyDisabledTimer(int rounds)
    {
        disabledTimer = Mathf.Max(0, disabledTimer + rounds);
        UpdateDisabled();
    }

    /// <summary>
    /// Disables the card with no timer until it is called with false.
    /// </summary>
    public void PermanentDisable(bool isDisabled)
    {
        permanentlyDisabled = isDisabled;
        UpdateDisabled();
    }

    private void UpdateDisabled()
    {
        disabled = permanentlyDisabled || disabledTimer > 0;
        UpdateScoreText();
    }

    /// <summary>
    /// Keeps the attachment inside this card, inactive.
    /// </summary>
    public void AttachCard(GameObject attachment)
    {
        Card card = attachment.GetComponent<Card>();
        attachedCards.Add(card);
        attachment.transform.SetParent(transform, false);
        attachment.SetActive(false);
        onAttachmentsChanged?.Invoke(this, card);
    }

    public void DetachCard(GameObject attachment)
    {
        Card card = attachment.GetComponent<Card>();
        if (attachedCards.Remove(card))
        {
            onAttachmentsChanged?.Invoke(this, card);
            card.onDetached?.Invoke(card);
        }
    }

    /// <summary>
    /// The live list of attached cards: DetachCard shrinks it.
    /// </summary>
    public List<Card> GetAttachedCards()
    {
        return attachedCards;
    }

    /// <summary>
    /// The attached card of that name, or null.
    /// </summary>
    public Card GetAttachedCardByName(CardName name)
    {
        return attachedCards.Find(card => card.nameEnum == name);
    }

    public int CountAttachedCardsOfType(CardType type, CardSubtype subtype)
    {
        return attachedCards.FindAll(card => card.cardType == type && card.cardSubtype == subtype).Count;
    }
}
