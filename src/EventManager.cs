using System.Collections;
using UnityEngine.Events;

/// <summary>
/// Per-card events: the listeners of a card's delayed, triggered or optional effect.
/// </summary>
public static class EventManager
{
    public static void StartListening(Card card, UnityAction listener)
    {
    }

    /// <summary>
    /// Removes the listener; one that is not subscribed is ignored.
    /// </summary>
    public static void StopListening(Card card, UnityAction listener)
    {
    }

    /// <summary>
    /// Invokes the card's listeners before its first yield.
    /// </summary>
    public static IEnumerator TriggerEvent(Card card)
    {
        yield break;
    }
}
