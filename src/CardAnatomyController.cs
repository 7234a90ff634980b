/*
 * Cycles a card image through the cards copied from CardFactory.cardsAvailableForPlay, advancing
 * one card on each button click and skipping DeckCycling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardAnatomyController : MonoBehaviour
{
    public Button interactableDisplayObject;
    public Image cardDisplayObject;
    List<CardName> alternativeCardsToDisplay;
    int currentDisplayIndex = 0;
    // Start is called before the first frame update
    void Start()
    {
        interactableDisplayObject.onClick.AddListener(() => { DisplayNextCard(); });
        alternativeCardsToDisplay = new List<CardName>();
        foreach (CardName cardName in CardFactory.cardsAvailableForPlay) {
            alternativeCardsToDisplay.Add(cardName);
        }
    }

    private void DisplayNextCard() {
        // Wraps to 0 from the last index; the first click shows index 1, because the index starts
        // at 0 and is advanced before it is used.
        if (currentDisplayIndex >= alternativeCardsToDisplay.Count - 1) {
            currentDisplayIndex = 0;
        } else {
            currentDisplayIndex++;
        }

        CardName nextDisplayCard = alternativeCardsToDisplay[currentDisplayIndex];
        // DeckCycling is skipped by recursing to the following card, so the list needs at least
        // one card other than DeckCycling.
        if (nextDisplayCard == CardName.DeckCycling) {
            DisplayNextCard();
        } else {
            cardDisplayObject.sprite = CardFactory.LoadSprite(EnumHelper.GetCardFilename(alternativeCardsToDisplay[currentDisplayIndex]));
        }
    }
}
