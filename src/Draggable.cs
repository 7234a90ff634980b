/*
 * Moves a card under the mouse while it is dragged with the left button. On release it either puts
 * the card into play or sends it back to the parent it came from. DropZone writes
 * destinationTransform as the pointer crosses zones, which works because OnBeginDrag stops the
 * card from blocking raycasts. A good drop confirms placement, runs other cards' triggers with
 * this card as catalyst, registers this card's own listeners with CardTriggers, then starts its
 * effect directly or through a selection. The simulated opponent is paused from drag start to drag
 * end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform destinationTransform;
    public Transform originTransform;
    Canvas gameplayCanvas;
    /// <summary>
    /// The three delegates are built once in Start, so the same instances reach EventManager's
    /// StartListening and StopListening, both here and in CardTriggers.
    /// </summary>
    public UnityEngine.Events.UnityAction triggerListener;
    public UnityEngine.Events.UnityAction delayedListener;
    public UnityEngine.Events.UnityAction optionalListener;

    private void Start()
    {
        gameplayCanvas = UIManager.Instance.gameplayUICanvas;
        triggerListener = new UnityEngine.Events.UnityAction(TriggerListener);
        delayedListener = new UnityEngine.Events.UnityAction(DelayedListener);
        optionalListener = new UnityEngine.Events.UnityAction(OptionalListener);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        // Pauses the simulated opponent while a drag is in progress; OnEndDrag lifts the pause.
        GameControl.Instance.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Reparenting to the canvas takes the card out of its zone's layout so it can follow the
        // pointer.
        transform.SetParent(gameplayCanvas.transform);

    }
    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        // Converts the mouse position into the canvas rectangle's local space through the canvas
        // camera, so the card's local position matches the cursor.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameplayCanvas.transform as RectTransform, Input.mousePosition, gameplayCanvas.worldCamera, out var position);
        transform.localPosition = position;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        GameControl.Instance.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = false;
        //check to see if the card being played meets all of the rules to be played correctly
        if (!Rules.CheckPlayability(gameObject))
        {
            string debugString = Rules.GetPlayabilityFailureMessage(gameObject);
            UIManager.Instance.tabletopUI.UpdateCenterConsoleMessage(debugString);
            CancelDrop();
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            return;
        }

        //identify the card's destination
        DropZone currentDropZone = destinationTransform.GetComponent<DropZone>();

        //as long as the card hasn't been played to an invalid zone, do everything else for playing a card and setting it in its new status.
        if (currentDropZone.zoneType == ZoneType.Asset || currentDropZone.zoneType == ZoneType.Defense || currentDropZone.zoneType == ZoneType.Attack)
        {
            //run functions to confirm card played status. add card to appropriate lists, etc.
            ConfirmDrop(gameObject);

            //keep information that tracks the last played card
            gameObject.GetComponent<Card>().owner.lastPlayedCard = gameObject;

            //check playing card to see if it matches any registered trigger dictionaries
            CardTriggers.instance.ActivateTrigger(gameObject.GetComponent<Card>());

            Card card = GetComponent<Card>();
            // Starts the log line with the colorized owner name, " put " and the card name. The
            // ending is appended below, depending on whether a selection follows.
            string gameActionMessage = GameControl.Instance.GetPlayerColorizedString(card.owner) + " put " + card.name + " into play";

            GameControl.Instance.currentPlayer.HasPlayedCardType(card.cardType);

            bool requiresSelection = false;

            //if card has a triggered effect or delayed effect, create the appropriate listener for it
            if (card.triggeredEffect || card.delayedEffect)
            {
                // A triggered effect takes precedence: a card with both flags gets only the
                // trigger listener.
                if (card.triggeredEffect)
                {
                    CardTriggers.instance.SetTriggerListener(card, triggerListener);
                }
                else //card.delayedEffect
                {
                    //set event listener for this card based on the delayed action call
                    CardTriggers.instance.SetDelayedListener(card, delayedListener);
                }
            }
            //card has an optional effect and needs a way to start activating it
            if (card.optionalEffect)
            {
                Debug.Log("optional listner set");
                // Unhooks the trigger and delayed delegates from the card's event. The optional
                // listener is then only recorded in CardTriggers' optional dictionary.
                EventManager.StopListening(card, delayedListener);
                EventManager.StopListening(card, triggerListener);
                CardTriggers.instance.SetOptionalListener(card, optionalListener);

            }

            //determine if the card needs additional input/selection regardless of other actions
            if (card.requiresChoice && !card.owner.isSimulated && !GameControl.Instance.cardEffects.IsSelectionPrevented(card))
            {
                // Selection is asked only of a non-simulated owner, for a card that requires a
                // choice card effects do not prevent. Otherwise the effect is applied at once
                // below.
                requiresSelection = true;
            }

            if (requiresSelection)
            {
                gameActionMessage += ", and they must now make a selection.";
            }
            else
            {
                gameActionMessage += ".";
            }
            UIManager.Instance.LogGameAction(gameActionMessage);

            if (requiresSelection)
            {
                GameControl.Instance.cardEffects.SelectCard(gameObject, "...");
            }
            else
            {
                GameControl.Instance.cardEffects.DoEffectOnSelectedTarget(gameObject);
            }
            // Restores raycast blocking so the card receives pointer events again; every exit
            // after a left-button release does this.
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            return;
        }
        // Reached when the drop zone is not Asset, Defense or Attack, for example the hand; the
        // card goes back under originTransform.
        CancelDrop();
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        return;
    }

    private void CancelDrop(string debugMessage = "")
    {
        if (debugMessage.Length > 0)
        {
            GameControl.Instance.UI.tabletopUI.UpdateCenterConsoleMessage(debugMessage);
        }

        ReturnToHand();
    }

    /// <summary>
    /// Works on the given card object, not necessarily this one. It moves the card to its
    /// playableZoneType, which need not be the zone it was dropped on, counts non-Event cards,
    /// plays the sound and refreshes highlights.
    /// </summary>
    public void ConfirmDrop(GameObject cardObject, bool isAnimated = false, string debugMessage = "")
    {
        Card card = cardObject.GetComponent<Card>();

        card.owner.UpdateCardLocation(cardObject, card.playableZoneType, isAnimated);

        GameControl.Instance.UI.InfoChannel(card);

        if(card.cardType != CardType.Event)
        {
            // ChangeTurn resets this counter to 0, so two non-Event cards and one Event played in
            // a turn leave it at 2.
            GameData.cardCounter++;
            GameControl.Instance.UI.UpdateCardsPlayed(GameData.cardCounter);
        }
        SoundController.instance.PlaySFX(AudioType.CardPlayed);
        GlowEffect.Instance.UpdatePlayableCardHighlights(card.requiresChoice);
    }
    private void ReturnToHand()
    {
        transform.SetParent(originTransform);
    }

    /// <summary>
    /// Hand cards get 150x210 and cards in any other zone 90x126, both a 5:7 width to height;
    /// ZoneType.None leaves the layout untouched.
    /// </summary>
    public void ResizeLayoutElementForZone(ZoneType zoneType)
    {
        if(zoneType == ZoneType.None)
        {
            return;
        }
        Vector2 handSize = new Vector2(150, 210);
        Vector2 regularSize = new Vector2(90, 126);

        if(zoneType == ZoneType.Hand)
        {
            GetComponent<LayoutElement>().preferredWidth = handSize.x;
            GetComponent<LayoutElement>().preferredHeight = handSize.y;
        }
        else
        {
            GetComponent<LayoutElement>().preferredWidth = regularSize.x;
            GetComponent<LayoutElement>().preferredHeight = regularSize.y;
        }
    }
    public void TriggerListener()
    {
        GameControl.Instance.cardEffects.DoTriggeredEffect(gameObject);
    }
    public void DelayedListener()
    {
        GameControl.Instance.cardEffects.DoDelayedEffect(gameObject);
    }
    /// <summary>
    /// Runs the same delayed-effect routine as DelayedListener.
    /// </summary>
    public void OptionalListener()
    {
        Debug.Log("optionalListener called");
        GameControl.Instance.cardEffects.DoDelayedEffect(gameObject);
    }

}
