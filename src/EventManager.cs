using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Per-card events: the listeners of a card's delayed, triggered or optional effect.
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<Card, UnityEvent> events = new Dictionary<Card, UnityEvent>();

    /// <summary>
    /// Subscribes the listener to the card's event; a repeat call subscribes it again.
    /// </summary>
    public static void StartListening(Card card, UnityAction listener)
    {
        UnityEvent cardEvent;
        if (!events.TryGetValue(card, out cardEvent))
        {
            cardEvent = events[card] = new UnityEvent();
        }
        cardEvent.AddListener(listener);
    }

    /// <summary>
    /// Removes the listener; one that is not subscribed is ignored.
    /// </summary>
    public static void StopListening(Card card, UnityAction listener)
    {
        UnityEvent cardEvent;
        if (events.TryGetValue(card, out cardEvent))
        {
            cardEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Invokes the card's listeners at the call, so it works both as a coroutine and as a plain
    /// call; the routine it returns has nothing left to do.
    /// </summary>
    public static IEnumerator TriggerEvent(Card card)
    {
        UnityEvent cardEvent;
        if (events.TryGetValue(card, out cardEvent))
        {
            cardEvent.Invoke();
        }
        return new object[0].GetEnumerator();
    }
}
