using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up viewer for a single card, its attached cards, and cards found by a deck search.
/// </summary>
public class CardViewerUI : MonoBehaviour
{
    public Image cardImage;
    public Animator viewerAnimator;
    public Button chooseCardButton, chooseFromDeckButton, optionalCardButton, closeViewButton;
    public Card lastCardViewed;
    public List<GameObject> attachedCardObjects;
    public GameObject attachedCardObjectContainer, attachedCardWindow, searchedDeckObjectContainer, searchedDeckWindow;

    // Start is called before the first frame update
    void Start()
    {
        closeViewButton.onClick.AddListener(() => { CloseView(); });
    }

    /// <summary>
    /// Displays the found cards from the searched deck in the searched deck window.
    /// </summary>
    /// <param name="foundCards"></param>
    public void SelectFromDeck(Card effectCard, List<Card> foundCards) {
        // Found cards are shown face up by turning off their hiding image and reparenting them
        // into the search window without keeping world position.
        searchedDeckWindow.SetActive(true);
        foreach (Card c in foundCards) {
            c.gameObject.SetActive(true);
            c.cardHidingImage.enabled = false;
            c.transform.SetParent(searchedDeckObjectContainer.transform, false);
        }
    }

    public void UpdateAttachedCardsView(List<Card> attachedCards) {
            // Clearing first keeps a re-viewed or restacked card from listing its attachments
            // twice.
            ClearAttachedCardsView(); // in case of restack, we clear the view.
            // First clear out any attached cards (which there shouldn't be, but in case)
            // Next redisplay all attached cards in viewable area.
            foreach (Card c in attachedCards) {
                c.gameObject.SetActive(true);
            // Encryption cards are never reparented into the attachment area, and the clear step
            // also leaves them alone.
            if (c.nameEnum != CardName.Encryption) {
                c.transform.SetParent(attachedCardObjectContainer.transform, false);
            }
                // Enemy cards have their score text rotation reset so it reads upright in the
                // viewer.
                if (c.owner == GameControl.Instance.enemyOwner) {
                    c.scoreText.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                }

                c.GetComponent<Draggable>().ResizeLayoutElementForZone(ZoneType.Asset);

                attachedCardObjects.Add(c.gameObject);

            }
            // The window is shown only when at least one attached card was added.
            if (attachedCardObjects.Count == 0) {
                attachedCardWindow.SetActive(false);
            } else {
                attachedCardWindow.SetActive(true);
            }
    }

    /// <summary>
    /// Walks backwards and returns each hidden attached card under lastCardViewed; it must run
    /// before lastCardViewed changes, so ViewCard clears through UpdateAttachedCardsView before
    /// reassigning it.
    /// </summary>
    public void ClearAttachedCardsView() {
        // Hide any attached cards (so we don't duplicate) or cause any graphical errors
        for (int i = attachedCardObjects.Count - 1; i >= 0; i--) {
            GameObject attachedCard = attachedCardObjects[i];
            if (attachedCard.GetComponent<Card>().nameEnum != CardName.Encryption) {
                attachedCard.gameObject.SetActive(false);
                attachedCard.transform.SetParent(lastCardViewed.transform, false);
            }
        }
        attachedCardObjects.Clear();
    }

    /// <summary>
    /// Listeners are cleared first so repeated calls never stack multiple optional actions on the
    /// one button.
    /// </summary>
    public void ActivateOptionalAffect(Card cardPlayed) {
        // Make sure we only have one option to expose / use MDM optional behavior.
        optionalCardButton.onClick.RemoveAllListeners();
        if (!cardPlayed.activatedOptionalEffect) {
            optionalCardButton.gameObject.SetActive(true);

            // Add all button press actions here

            // Activate the optional effect
            optionalCardButton.onClick.AddListener(() => { EventManager.StartListening(cardPlayed, CardTriggers.instance.optionalDictionary[cardPlayed]); });
            // Hide button
            optionalCardButton.onClick.AddListener(() => { optionalCardButton.gameObject.SetActive(false); });
            // Mark card to never perform this action again
            optionalCardButton.onClick.AddListener(() => { cardPlayed.activatedOptionalEffect = true; });
            // Hide highlight on card
            optionalCardButton.onClick.AddListener(() => { cardPlayed.highlight.gameObject.SetActive(false); });
            // Close the view
            optionalCardButton.onClick.AddListener(() => { CloseView(); });

        }

        // Mobile Device Management also fires its event on the button press, even when its
        // optional effect was already used.
        if (cardPlayed.nameEnum == CardName.MobileDeviceManagement) {
            // Add optional trigger condition
            optionalCardButton.onClick.AddListener(() => { EventManager.TriggerEvent(cardPlayed); });
        }
    }

    /// <summary>
    /// Shows the card back when isHidden, so hidden cards reveal no face art.
    /// </summary>
    public void ViewCard(Card card, bool isHidden = false) {
        this.gameObject.SetActive(true);
        optionalCardButton.gameObject.SetActive(false);
        cardImage.enabled = true;
        if (isHidden) {
            cardImage.sprite = card.cardHidingImage.sprite;
        } else {
            cardImage.sprite = card.image.sprite;
        }

        UpdateAttachedCardsView(card.GetAttachedCards());
        lastCardViewed = card;
        viewerAnimator.SetBool("Visible", true);
    }

    public void SetCardSelectionButtonActive(bool isActive) {
        chooseCardButton.gameObject.SetActive(isActive);
        if (isActive) {
            // The coroutine is started and stopped by name; StopCoroutine with a string only stops
            // coroutines started with the same string.
            StartCoroutine("MakeButtonGlow");
        } else {
            StopCoroutine("MakeButtonGlow");
        }
    }

    IEnumerator MakeButtonGlow() {
        Image borderImage = chooseCardButton.transform.Find("ButtonBorder").GetComponent<Image>();
        optionalCardButton.gameObject.SetActive(false);
        while (true) {
            // Each half steps i by 0.01 up to 1.5, about 150 frames, and Color.Lerp clamps past 1,
            // so each colour holds for roughly the last third of each half.
            for (float i = 0; i < 1.5f; i += 0.01f) {
                borderImage.color = Color.Lerp(Color.white, Color.black, i);
                yield return null;
            }
            for (float i = 0; i < 1.5f; i += 0.01f) {
                borderImage.color = Color.Lerp(Color.black, Color.white, i);
                yield return null;
            }
        }
    }

    public void CloseView() {
        StopCoroutine("MakeButtonGlow");
        ClearAttachedCardsView();
        viewerAnimator.SetBool("Visible", false);
        SetCardSelectionButtonActive(false);
    }

}
