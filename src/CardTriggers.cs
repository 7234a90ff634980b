/*
 * Keeps three per-card registries of effect listeners and fires them. Draggable registers a card
 * here when it is played and calls ActivateTrigger with each newly played card. GameControl calls
 * ActivateDelayed at round start, at turn start, and before and after the end-of-turn draw. Firing
 * starts the card's event through EventManager as a coroutine, then unhooks the listener held on
 * that card's own Draggable. The dictionaries exist only after the object has been reached through
 * instance, which runs Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using CTD;

public class CardTriggers : MonoBehaviour
{
    /// <summary>
    /// Keys are the cards tested against every newly played card in ActivateTrigger.
    /// </summary>
    public Dictionary<Card, UnityAction> triggerDictionary;
    public Dictionary<Card, UnityAction> delayedDictionary;
    public Dictionary<Card, UnityAction> optionalDictionary;
    /// <summary>
    /// Cached scene object, filled by the instance getter. Unity's overloaded bool check treats a
    /// destroyed object as missing, so it is searched for again.
    /// </summary>
    public static CardTriggers cardTriggers;
    public static CardTriggers instance
    {
        get
        {
            if (!cardTriggers)
            {
                // A search runs only when the cache is empty. When no object is found, the error
                // is logged and the getter returns null.
                cardTriggers = FindObjectOfType(typeof(CardTriggers)) as CardTriggers;

                if (!cardTriggers)
                {
                    Debug.LogError("There needs to be one active CardTriggers script on a GameObject in your scene.");
                }
                else
                {
                    cardTriggers.Init();
                }
            }

            return cardTriggers;
        }
    }
    /// <summary>
    /// Creates only the dictionaries that are still null, so a repeated call keeps registrations
    /// already made.
    /// </summary>
    void Init()
    {
        if (triggerDictionary == null)
        {
            triggerDictionary = new Dictionary<Card, UnityAction>();
        }

        if (delayedDictionary == null)
        {
            delayedDictionary = new Dictionary<Card, UnityAction>();
        }

        if (optionalDictionary == null)
        {
            optionalDictionary = new Dictionary<Card, UnityAction>();
        }
    }
    /// <summary>
    /// Only the first listener per card is recorded, yet EventManager.StartListening runs on every
    /// call.
    /// </summary>
    public void SetTriggerListener(Card card, UnityAction listener)
    {
        if (!triggerDictionary.ContainsKey(card))
        {
            triggerDictionary.Add(card, listener);
        }

        EventManager.StartListening(card, listener);
    }
    public void SetDelayedListener(Card card, UnityAction listener)
    {
        if (!delayedDictionary.ContainsKey(card))
        {
            delayedDictionary.Add(card, listener);
        }

        EventManager.StartListening(card, listener);
    }

    public void SetOptionalListener(Card card, UnityAction listener)
    {
        optionalDictionary.Add(card, listener);
    }
    /// <summary>
    /// Each registered card is tested with Rules.CheckTriggered against the catalyst. A match
    /// starts its event and unhooks the trigger listener taken from the card's Draggable.
    /// </summary>
    public void ActivateTrigger(Card catalyst)
    {
        //Check to see if the card played matches a card in our trigger dictionary
        foreach(Card card in triggerDictionary.Keys)
        {
            if(Rules.CheckTriggered(card, catalyst))
            {
                StartCoroutine(EventManager.TriggerEvent(card));
                EventManager.StopListening(card, card.gameObject.GetComponent<Draggable>().triggerListener);
            }
        }
    }
    /// <summary>
    /// Picks which delayed cards fire by location, card name and owner. After drawing, a
    /// SpoofedScan owned by the player not on turn fires. Before drawing, a SecurityManager owned
    /// by the current player and a PingofDeath owned by the other player fire. Any
    /// InformationSecurityAnalyst fires at round start, and at turn start a PingFlood owned by the
    /// current player fires.
    /// </summary>
    public void ActivateDelayed(DelayLocation location)
    {
        foreach (Card card in delayedDictionary.Keys)
        {
            switch (location)
            {
                case DelayLocation.afterDrawing:

                    if (card.nameEnum == CardName.SpoofedScan && card.owner != GameControl.Instance.currentPlayer)
                    {
                        UIManager.Instance.tabletopUI.UpdateCenterConsoleMessage("Select a card in your opponents hand to view.");
                        StartCoroutine(EventManager.TriggerEvent(card));
                        EventManager.StopListening(card, card.gameObject.GetComponent<Draggable>().delayedListener);
                    } break;

                case DelayLocation.beforeDrawing:
                    if(card.nameEnum == CardName.SecurityManager && card.owner == GameControl.Instance.currentPlayer)
                    {
                        StartCoroutine(EventManager.TriggerEvent(card));
                        UIManager.Instance.tabletopUI.UpdateCenterConsoleMessage("Select a card from your hand to exchange.");
                        EventManager.StopListening(card, card.gameObject.GetComponent<Draggable>().delayedListener);
                    }
                    if (card.nameEnum == CardName.PingofDeath && GameControl.Instance.currentPlayer != card.owner)
                    {
                        StartCoroutine(EventManager.TriggerEvent(card));
                        EventManager.StopListening(card, card.gameObject.GetComponent<Draggable>().delayedListener);
                    } break;

                case DelayLocation.beginningOfRound:
                    if(card.nameEnum == CardName.InformationSecurityAnalyst)
                    {
                        StartCoroutine(EventManager.TriggerEvent(card));
                        EventManager.StopListening(card, card.gameObject.GetComponent<Draggable>().delayedListener);
                    } break;

                case DelayLocation.beginningOfTurn:
                    if (card.nameEnum == CardName.PingFlood && card.owner == GameControl.Instance.currentPlayer)
                    {
                        StartCoroutine(EventManager.TriggerEvent(card));
                        EventManager.StopListening(card, card.gameObject.GetComponent<Draggable>().optionalListener);
                    } break;
            }
        }
    }
}
