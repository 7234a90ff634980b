using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a seat by itself: its turns, discards and the choices forced on it.
/// </summary>
public class PlayerSimulator : MonoBehaviour
{
    /// <summary>
    /// While true the simulated player does not act.
    /// </summary>
    public bool pauseAI;
    public AIType behaviorType;

    /// <summary>
    /// Plays the simulated player's turn.
    /// </summary>
    public void BeginEnemyTurn()
    {
        StartCoroutine(PlayTurn());
    }

    /// <summary>
    /// Plays cards, one each step at the game speed's pace, while the rules allow one (they also
    /// ask that a card needing a target has one), then ends the turn.
    /// </summary>
    private IEnumerator PlayTurn()
    {
        Player player = GetComponent<Player>();
        while (true)
        {
            yield return new WaitForSeconds(GameData.cardDrawAnimationSpeed);
            yield return new WaitWhile(() => pauseAI || player.drawingCard);
            GameObject cardObject = Pick(player.hand.FindAll(Rules.CheckPlayability), true);
            if (cardObject == null)
            {
                break;
            }
            Play(cardObject);
        }
        GameControl.Instance.StartCoroutine(GameControl.Instance.EndTurn());
    }

    private bool NeedsTarget(Card card)
    {
        return card.requiresChoice && !GameControl.Instance.cardEffects.IsSelectionPrevented(card);
    }

    /// <summary>
    /// Puts the card into play through the steps of a human drop (Draggable), then resolves its
    /// effect on the target AISelection picks.
    /// </summary>
    private void Play(GameObject cardObject)
    {
        Card card = cardObject.GetComponent<Card>();
        Draggable draggable = cardObject.GetComponent<Draggable>();
        GameObject target = NeedsTarget(card) ? AISelection(cardObject) : null;

        draggable.ConfirmDrop(cardObject, true);
        card.owner.lastPlayedCard = cardObject;
        CardTriggers.instance.ActivateTrigger(card);
        if (card.triggeredEffect)
        {
            CardTriggers.instance.SetTriggerListener(card, draggable.triggerListener);
        }
        else if (card.delayedEffect)
        {
            CardTriggers.instance.SetDelayedListener(card, draggable.delayedListener);
        }
        if (card.optionalEffect)
        {
            EventManager.StopListening(card, draggable.delayedListener);
            EventManager.StopListening(card, draggable.triggerListener);
            CardTriggers.instance.SetOptionalListener(card, draggable.optionalListener);
        }
        UIManager.Instance.LogGameAction(GameControl.Instance.GetPlayerColorizedString(card.owner) + " put " + card.name + " into play.");
        GameControl.Instance.cardEffects.DoEffectOnSelectedTarget(cardObject, target);
    }

    /// <summary>
    /// A card from its own hand to discard: one of a type the behaviour does not prefer when there
    /// is one.
    /// </summary>
    public GameObject SelectCardToDiscard()
    {
        return Pick(GetComponent<Player>().hand, false);
    }

    /// <summary>
    /// The card the simulated player picks for the played card's effect, or null: a card its
    /// target restriction accepts; for Failed Certification, a non-attack Personnel card of the
    /// played card's opponent.
    /// </summary>
    public GameObject AISelection(GameObject cardPlayed)
    {
        Card card = cardPlayed.GetComponent<Card>();
        GameControl control = GameControl.Instance;
        Player opponent = card.owner == control.playerOwner ? control.enemyOwner : control.playerOwner;
        if (card.nameEnum == CardName.FailedCertification)
        {
            List<GameObject> personnel = opponent.GetCardsOfSubType(CardSubtype.Personnel);
            personnel.RemoveAll(cardObject => cardObject.GetComponent<Card>().cardType == CardType.Attack);
            return Pick(personnel, true);
        }
        return Pick(Rules.GetValidTargets(card).ConvertAll(target => target.gameObject), true);
    }

    /// <summary>
    /// A random card of the list, taken from those whose type the behaviour prefers (or, with
    /// preferred false, does not prefer) when there are any; null for an empty list.
    /// </summary>
    private GameObject Pick(List<GameObject> cards, bool preferred)
    {
        List<GameObject> choice = cards.FindAll(cardObject => (cardObject.GetComponent<Card>().cardType == PreferredType()) == preferred);
        if (choice.Count == 0)
        {
            choice = cards;
        }
        return choice.Count == 0 ? null : choice[Random.Range(0, choice.Count)];
    }

    /// <summary>
    /// The card type the behaviour plays first; none for Random.
    /// </summary>
    private CardType? PreferredType()
    {
        switch (behaviorType)
        {
            case AIType.Attacker: return CardType.Attack;
            case AIType.Defender: return CardType.Defense;
            case AIType.AssetBuilder: return CardType.Asset;
            default: return null;
        }
    }
}
