using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card highlights: a yellow glow on cards that can be played, darkening on those that cannot, and
/// the valid targets while a selection is made.
/// </summary>
public class GlowEffect : MonoBehaviour
{
    public static GlowEffect Instance;

    /// <summary>
    /// The tint of a hand card that cannot be played now.
    /// </summary>
    public Color darkenedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Lights the human's hand cards that the rules let them play, and their cards in play whose
    /// optional effect is still unused, and darkens the hand cards that cannot be played. While a
    /// selection is about to start nothing glows.
    /// </summary>
    public void UpdatePlayableCardHighlights(bool requiresChoice = false)
    {
        Player human = GameControl.Instance.playerOwner;
        foreach (Card card in ClearHighlights())
        {
            bool glows = false;
            if (card.owner == human && card.currentZone == ZoneType.Hand)
            {
                glows = !requiresChoice && Rules.CheckPlayability(card.gameObject);
                card.image.color = glows ? Color.white : darkenedColor;
            }
            else if (card.owner == human)
            {
                glows = !requiresChoice && card.optionalEffect && !card.activatedOptionalEffect;
            }
            card.highlight.gameObject.SetActive(glows);
        }
    }

    /// <summary>
    /// Lights the cards the played card's effect may select.
    /// </summary>
    public void UpdateCardEffectTargetHighlights(GameObject cardPlayed)
    {
        ClearHighlights();
        foreach (Card card in Rules.GetValidTargets(cardPlayed.GetComponent<Card>()))
        {
            card.highlight.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns off the glow of every card in the players' hands and in play, and returns those cards.
    /// </summary>
    private List<Card> ClearHighlights()
    {
        List<Card> cards = Rules.GetCards(ZoneType.Hand, ZoneType.Asset, ZoneType.Defense, ZoneType.Attack);
        foreach (Card card in cards)
        {
            card.highlight.gameObject.SetActive(false);
            card.image.color = Color.white;
        }
        return cards;
    }
}
