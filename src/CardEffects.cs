/*
 * Carries out what each card does when it is played, when another card's play sets it off, or when
 * its delayed moment comes, and runs the per-frame waiting loops that let a human pick a card. A
 * played card reaches DoEffectOnSelectedTarget, which switches on the card's name. Cases that need
 * a target go through SelectCard, which starts WaitForChoice; that coroutine polls mouse clicks,
 * checks each click with IsSelectedCardValid, and calls DoEffectOnSelectedTarget again with the
 * chosen card once buttonPressed is set. Many cases tie cards together by adding handlers to
 * events such as onRemovedFromPlay and onCardPutIntoPlay, so that an effect is undone or a score
 * recomputed later. The three waiting coroutines share buttonPressed, and whichever loop sees it
 * set clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains logic for executing card effects, card triggers, and card delays.
/// </summary>
public class CardEffects : MonoBehaviour
{
    /// <summary>
    /// GameControl on the same GameObject, fetched in Start. It supplies both players, the current
    /// player, the waiting flags and the UI, so none of the methods below can run before Start.
    /// </summary>
    private GameControl control;
    private UIManager UI;
    /// <summary>
    /// Set to true by ConfirmSelection and by the listeners that WaitforChoiceFromDeck adds to the
    /// deck button. Each wait loop exits on the frame it finds the flag set, then sets it back to
    /// false.
    /// </summary>
    public bool buttonPressed;

    /// <summary>
    /// The UI reference is read through control, so control has to be assigned first.
    /// </summary>
    void Start()
    {
        control = GetComponent<GameControl>();
        UI = control.UI;
        // This listener is added once for the object's lifetime. It is what ends the WaitForChoice
        // and WaitForDiscardChoice loops.
        UI.cardViewerUI.chooseCardButton.onClick.AddListener(() => { ConfirmSelection(); });
    }

    /// <summary>
    /// Finishes common Selection logic shared by all card selections and logs provided message.
    /// </summary>
    /// <param name="cardPlayed"></param>
    /// <param name="message"></param>
    public void SelectCard(GameObject cardPlayed, string message)
    {
        // Dragging is turned off for playerOwner's hand whichever side played the card, so no card
        // can be dragged into play during the choice. WaitForChoice turns dragging back on only
        // after the effect has run.
        control.playerOwner.SetHandDraggable(false);
        UIManager.Instance.LogGameAction(message);
        // The coroutine is not awaited. SelectCard returns at once, and the effect happens on a
        // later frame when the choice is confirmed.
        StartCoroutine(WaitForChoice(cardPlayed));
    }

    /// <summary>
    /// The target player is whichever player does not own the played card. Making that player's
    /// hand raycastable lets CheckMouseInputForCardSelection hit cards in it.
    /// </summary>
    private void SelectCardFromHand(GameObject cardPlayed, string message)
    {
        // select target card
        Player targetPlayer = (cardPlayed.GetComponent<Card>().owner == control.playerOwner) ? control.enemyOwner : control.playerOwner;
        SelectCard(cardPlayed, message);
        targetPlayer.SetHandRaycastable(true);
    }

    /// <summary>
    /// For each name, looks up the zone list that a card of that name belongs in for targetPlayer,
    /// then discards every card in that list with a matching nameEnum. The index runs from Count-1
    /// down to 0, so the walk stays valid if entries at or after i leave the list during Discard.
    /// </summary>
    private void DestroyTargets(Player targetPlayer, bool removeAll = true, params CardName[] targetCards)
    { 
        foreach (CardName targetCard in targetCards)
        {
        var zoneData = targetPlayer.GetPlayableZoneDataForCard(targetCard);
        // An unknown zone logs a warning and returns from the whole method. Any names after this
        // one in targetCards are then not processed either.
        if (zoneData == null)
        {
            Debug.LogWarning("CardEffects::DestroyTargets() - attempting to destroy targets in unknown zone.");
            return;
        }
        
            for (int i = zoneData.Count - 1; i >= 0; i--)
            {
                GameObject cardObject = zoneData[i];
                if (cardObject.GetComponent<Card>().nameEnum == targetCard)
                {
                    targetPlayer.Discard(cardObject, true);
                    // With removeAll false, this return leaves the whole method. At most one card
                    // is removed across all names, not one card per name.
                    if (!removeAll) // if we only want to remove one valid target
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Copies the player's assets, attacks and defenses into a new list, so changes Discard makes
    /// to those lists cannot disturb this loop. A card matches only if both its type and subtype
    /// equal the arguments. For example, (Attack, Denial) removes every Attack/Denial card in those
    /// zones. The walk starts at the last defense and ends at the first asset, so with removeAll
    /// false only the last match in that order is discarded.
    /// </summary>
    private void DestroyTargetsOfType(Player targetPlayer, CardType type, CardSubtype subtype, bool removeAll = true)
    {
        List<GameObject> cardsInPlay = new List<GameObject>();
        cardsInPlay.AddRange(targetPlayer.assets);
        cardsInPlay.AddRange(targetPlayer.attacks);
        cardsInPlay.AddRange(targetPlayer.defenses);
        for (int i = cardsInPlay.Count - 1; i >= 0; i--)
        {
            Card card = cardsInPlay[i].GetComponent<Card>();
            if (card.cardType == type && card.cardSubtype == subtype)
            {
                targetPlayer.Discard(card.gameObject, true);
                if (!removeAll) // if we only want to remove one valid target
                    return;
            }
        }
    }

    /// <summary>
    /// The restriction comes from CardFactory, keyed on the played card's name. alternate picks the
    /// alternate restriction, which WaitForChoice asks for when a RogueEmployee's target side has
    /// no non-attack Personnel. The checks run in this order: owner side, names, zone, types,
    /// subtypes. The owner test compares "same owner" with isSelfTargeting, so a restriction with
    /// isSelfTargeting false rejects the player's own card (true != false). A null names, types or
    /// subtypes list leaves that attribute unrestricted, but the zone must always match exactly.
    /// </summary>
    public bool IsSelectedCardValid(Card selectedCard, Card cardPlayed, bool alternate = false)
    {
        CardName selectedCardName = selectedCard.nameEnum;
        CardName cardPlayedName = cardPlayed.nameEnum;

        // check if effect has restriction using card names
        // by default, AlternateTargetRestriction is null
        TargetRestriction targetRestriction = CardFactory.GetCardSelectionRestriction(cardPlayedName, false);

        // if inner condition is true, then select AlternateTargetRestriction instead
        if (alternate)
        {
            targetRestriction = CardFactory.GetCardSelectionRestriction(cardPlayedName, alternate);
        }

        if (targetRestriction == null)
        {
            // With no restriction for this card, any clicked card is accepted, whatever its owner
            // or zone.
            return true;
        }

        // if the card played and selected card owners match
        if (((cardPlayed.owner == selectedCard.owner) != targetRestriction.isSelfTargeting))
        {
            // mismatch
            return false;
        }

        // check if selected card's names are restricted due to card effect restrictions
        if (targetRestriction.names != null && !targetRestriction.names.Contains(selectedCardName))
        {
            return false;
        }

        // check if selected card's zones are restricted due to card effect restrictions
        if (targetRestriction.zone != selectedCard.currentZone)
        {
            return false;
        }

        // check if selected card's enum types are restricted due to card effect restrictions
        if (targetRestriction.types != null && !targetRestriction.types.Contains(selectedCard.cardType))
        {
            return false;
        }

        // check if selected card's enum subtypes are restricted due to card effect restrictions
        if (targetRestriction.subtypes != null && !targetRestriction.subtypes.Contains(selectedCard.cardSubtype))
        {
            return false;
        }
        // Reached only when every attribute the restriction sets matches the selected card.
        return true;
    }

    /*
     * Used for Advanced Threat Monitoring, Forgot to Patch OS, or card's that cannot actually select other cards
     * This function returns true if the player playing the card cannot actually select the card due to card's effect.
     */
    public bool IsSelectionPrevented(Card card)
    {
        // Returns true when the card's effect does not go through a normal target choice.
        // AdvancedThreatMonitoring and SecurityManager always return true. ForgotToPatchOS returns
        // true only while the opponent has OSUpdate in play. FailedCertification returns true only
        // when the opponent has no non-attack Personnel. Every other name returns false.
        CardName cardName = card.nameEnum;
        Player opponent = (card.owner == control.playerOwner) ? control.enemyOwner : control.playerOwner;
        bool cardSelectionPrevented = false;

        switch (cardName)
        {
            case CardName.AdvancedThreatMonitoring:
                cardSelectionPrevented = true;
                break;

            case CardName.ForgotToPatchOS:
                if (opponent.HasCardInPlay(CardName.OSUpdate))
                {
                    cardSelectionPrevented = true;
                }
                break;

            case CardName.FailedCertification:
                // Attack-type cards carrying the Personnel subtype are dropped, so only the
                // opponent's non-attack Personnel count as targets. With none left, selection is
                // prevented.
                List<GameObject> opponentPersonelList = opponent.GetCardsOfSubType(CardSubtype.Personnel);
                opponentPersonelList.RemoveAll(cardObject => cardObject.GetComponent<Card>().cardType == CardType.Attack);
                if (opponentPersonelList.Count == 0)
                {
                    cardSelectionPrevented = true;
                }
                break;

            case CardName.SecurityManager:
                cardSelectionPrevented = true;
                break;
        }

        return cardSelectionPrevented;
    }

    /// <summary>
    /// The opponent's RedundantSystem, searched for in the Defense zone only, takes the hit in
    /// place of the selected card. The played card is discarded in both branches. The method
    /// returns true only when a RedundantSystem was found and used. cardSelected is read only when
    /// there is no RedundantSystem.
    /// </summary>
    public bool HandleRedundantSystemInPlay(Card cardPlayed, Card cardSelected)
    {
        GameObject RSObj = null;
        Player opponent = (cardPlayed.owner == control.playerOwner) ? control.enemyOwner : control.playerOwner;

        RSObj = opponent.GetCardObjectInPlay(CardName.RedundantSystem, ZoneType.Defense);
        if (RSObj != null)
        {
            opponent.Discard(RSObj, true);
        }
        else
        {
            opponent.Discard(cardSelected.gameObject, true);
        }

        cardPlayed.owner.Discard(cardPlayed.gameObject, true);
        return (RSObj != null);
    }

    /// <summary>
    /// The opponent is worked out through GameControl.Instance, not the control field. The method
    /// returns true when the opponent has InformationSharing in play.
    /// </summary>
    public bool HandleInformationSharingInPlay(Card cardPlayed)
    {
        Player opponent = (cardPlayed.owner == GameControl.Instance.playerOwner) ? GameControl.Instance.enemyOwner : GameControl.Instance.playerOwner;

        if (opponent.HasCardInPlay(CardName.InformationSharing))
        {
            // The first call passes the negated current score and the second passes -1. If
            // ModifyScoreValue adds its argument, a card at -3 goes to 0 and then to -1.
            cardPlayed.ModifyScoreValue(-cardPlayed.GetScoreValue(), false);
            cardPlayed.ModifyScoreValue(-1, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks for a Honeypot attached to the selected card. If one is found, it is activated and
    /// discarded by the selected card's owner, and the played card is discarded by its own owner.
    /// The return value tells callers whether the attack was used up this way.
    /// </summary>
    public bool HandleHoneypotInPlay(Card cardPlayed, Card cardSelected)
    {
        Card honeypotCard = cardSelected.GetAttachedCardByName(CardName.Honeypot);
        if (honeypotCard != null)
        {
            honeypotCard.gameObject.SetActive(true);
            cardSelected.owner.Discard(honeypotCard.gameObject, true);
            cardPlayed.owner.Discard(cardPlayed.gameObject, true);
        }
        return (honeypotCard != null);
    }

    /// <summary>
    /// The central dispatcher for card effects. It is called right after play with
    /// selectedCardObject null, and again from the waiting coroutines with the chosen card.
    /// AdvancedThreatMonitoring, MobileDeviceManagement, PenetrationTester, SecurityManager,
    /// SpoofedScan and FailedCertification test selectedCard for null to tell those two calls
    /// apart. Other cases use selectedCard directly, so they need a chosen card to be passed in.
    /// </summary>
    public void DoEffectOnSelectedTarget(GameObject cardPlayedObject, GameObject selectedCardObject = null)
    {
        Player cardPlayer = cardPlayedObject.GetComponent<Card>().owner;
        Player opponent = (cardPlayer == control.playerOwner) ? control.enemyOwner : control.playerOwner;
        Card cardPlayed = cardPlayedObject.GetComponent<Card>();
        Card selectedCard = null;
        if (selectedCardObject != null)
        {
            selectedCard = selectedCardObject.GetComponent<Card>();
        }

        // log selected card
        if (cardPlayed.nameEnum != CardName.ForgotToPatchOS && selectedCard != null)
        {
            // ForgotToPatchOS is left out here because its own branch writes the same log line
            // when it discards.
            string message = selectedCard.name + " was selected.";
            UIManager.Instance.LogGameAction(message);
        }

        switch (cardPlayed.nameEnum)
        {
            case CardName.AdvancedPersistentThreat:
                // The only effect here is the InformationSharing check; the returned bool is not
                // used.
                HandleInformationSharingInPlay(cardPlayed);
                break;
            case CardName.AdvancedThreatMonitoring:
                // The call made at play time has no selection and does nothing. The call that
                // comes through DoTriggeredEffect and WaitForChoice carries a card the Advanced
                // Threat Monitoring owner picked. An attack is discarded together with the
                // monitoring card. Any other card is shown in the viewer, hidden again, and the
                // monitoring card starts listening for its trigger again.
                if (selectedCard != null)
                {
                    if (selectedCard.cardType == CardType.Attack)
                    {
                        opponent.Discard(selectedCardObject, true);
                        cardPlayer.Discard(cardPlayedObject, true);
                    }
                    else
                    {
                        UI.cardViewerUI.ViewCard(selectedCard);
                        selectedCard.cardHidingImage.enabled = true;
                        EventManager.StartListening(cardPlayed, cardPlayedObject.GetComponent<Draggable>().triggerListener);
                    }
                }
                break;
            case CardName.AntiMalwareNotUpdated:
                // Removes at most one of the opponent's AntiMalware__Virus cards, then discards
                // itself.
                DestroyTargets(opponent, false, CardName.AntiMalware__Virus);
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.AntiMalware__Virus:
                // Discards every Attack/Malware card the opponent has in assets, attacks or
                // defenses. The card itself stays in play.
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.Malware);
                break;
            case CardName.AttendSecurityConference:
                // The draw runs as a coroutine, so the discard on the next line happens before the
                // three draws finish.
                StartCoroutine(cardPlayer.DrawCards(3));
                cardPlayer.Discard(cardPlayed.gameObject, true);
                break;
            case CardName.BackupFailure:
                HandleRedundantSystemInPlay(cardPlayed, selectedCard);
                break;
            // If the player owns any Denial-subtype card, every opponent System and Server card
            // gets one more disabled round; otherwise only the selected card does. Each affected
            // card discards Botnet when it leaves play. When Botnet leaves play, each affected
            // card's timer is lowered by Botnet's roundsRemaining at that moment.
            case CardName.Botnet:
                // apply to all systems if denial of service is in play
                if (cardPlayer.GetCardsOfSubType(CardSubtype.Denial).Count > 0)
                {
                    foreach (GameObject affectedCard in opponent.GetCardsOfSubType(CardSubtype.System))
                    {
                        affectedCard.GetComponent<Card>().ModifyDisabledTimer(1);
                        // Removing any one affected card discards Botnet, and Botnet's own removal
                        // handlers then lower the timers on all the other affected cards.
                        affectedCard.GetComponent<Card>().onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                        // Each foreach pass has its own affectedCard variable, so each lambda
                        // adjusts its own card and not the last card in the loop.
                        cardPlayed.onRemovedFromPlay += (Card card) => { affectedCard.GetComponent<Card>().ModifyDisabledTimer(-card.roundsRemaining); };
                    }
                    foreach (GameObject affectedCard in opponent.GetCardsOfSubType(CardSubtype.Server))
                    {
                        affectedCard.GetComponent<Card>().ModifyDisabledTimer(1);
                        affectedCard.GetComponent<Card>().onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                        cardPlayed.onRemovedFromPlay += (Card card) => { affectedCard.GetComponent<Card>().ModifyDisabledTimer(-card.roundsRemaining); };
                    }
                }
                else
                {
                    selectedCard.ModifyDisabledTimer(1);
                    selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                    cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.ModifyDisabledTimer(-card.roundsRemaining); };
                }
                break;
            case CardName.BudgetCuts:
                HandleRedundantSystemInPlay(cardPlayed, selectedCard);
                break;
            case CardName.BudgetIncreased:
                // Attaches the played card to the chosen target.
                selectedCard.AttachCard(cardPlayedObject);
                break;
            case CardName.CISO:
                // Gives +1 right away to each non-attack Personnel card the player has. It then
                // adds CISOEffect so that Personnel entering later get +1 too. On removal it takes
                // that point back from the Personnel present at that time.
                List<GameObject> temp = cardPlayer.GetCardsOfSubType(CardSubtype.Personnel);
                for (int i = temp.Count - 1; i >= 0; i--)
                {
                    if (temp[i].GetComponent<Card>().cardType == CardType.Attack)
                    {
                        // Removing temp[i] while counting down leaves the indexes below i
                        // unchanged. Removed entries are only skipped for scoring.
                        temp.Remove(temp[i]);
                    }
                    else
                    {
                        temp[i].GetComponent<Card>().ModifyScoreValue(1, false);
                    }
                }
                cardPlayer.onCardPutIntoPlay += CISOEffect;
                // Assigned with = rather than +=, so this replaces any handlers the CISO card's
                // onRemovedFromPlay already held.
                cardPlayed.onRemovedFromPlay = (Card card) => {
                    cardPlayer.onCardPutIntoPlay -= CISOEffect;
                    // The list is fetched again at removal time, so the -1 goes to the non-attack
                    // Personnel present then. Those that entered later got their +1 from
                    // CISOEffect.
                    temp = cardPlayer.GetCardsOfSubType(CardSubtype.Personnel);
                    for (int i = temp.Count - 1; i >= 0; i--)
                    {
                        if (temp[i].GetComponent<Card>().cardType == CardType.Attack)
                        {
                            temp.Remove(temp[i]);
                        }
                        else
                        {
                            temp[i].GetComponent<Card>().ModifyScoreValue(-1, false);
                        }
                    }
                };
                break;
            case CardName.CyberPatriot:
                // Removes every Phishing, PasswordCracked and ForgotToPatchOS card in the
                // opponent's zones for those names, then discards itself.
                DestroyTargets(opponent, true, CardName.Phishing, CardName.PasswordCracked, CardName.ForgotToPatchOS);
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.CyberThreatAnalysis:
                // The chosen opponent card and this card are both discarded.
                opponent.Discard(selectedCardObject, true);
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.DataBackup:
                selectedCard.AttachCard(cardPlayedObject);
                break;
            case CardName.DataDestruction:
                // The || stops after the first check that succeeds, so a Redundant System is
                // looked for only when no Honeypot is attached. Either one uses up the attack;
                // without them the target stays and only its data assets go.
                if (HandleHoneypotInPlay(cardPlayed, selectedCard) || (opponent.HasCardInPlay(CardName.RedundantSystem) && HandleRedundantSystemInPlay(cardPlayed, selectedCard)))
                {
                    break;
                }
                // GetAttachedCards is read again on each pass and the index runs downward, so
                // detaching entry i does not shift the entries still to be visited. Only the data
                // assets DigitalMediaArchive, FinancialData and ScientificResearch are detached
                // and discarded; other attachments stay.
                for (int i = selectedCard.GetAttachedCards().Count - 1; i >= 0; i--)
                {
                    Card attachedCard = selectedCard.GetAttachedCards()[i];
                    if (attachedCard.nameEnum == CardName.DigitalMediaArchive || attachedCard.nameEnum == CardName.FinancialData || attachedCard.nameEnum == CardName.ScientificResearch)
                    {
                        selectedCard.DetachCard(attachedCard.gameObject);
                        opponent.Discard(attachedCard.gameObject, true);
                    }
                }
                // Reached only when neither a Honeypot nor a RedundantSystem took the hit; the
                // attack is used up after stripping the data.
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.DataDisposalPolicy:
                // zero out dumpster divers if any
                foreach (GameObject card in opponent.GetListForZoneType(ZoneType.Attack))
                {
                    Card attackCard = card.GetComponent<Card>();
                    if (attackCard.nameEnum == CardName.DumpsterDive)
                    {
                        attackCard.ModifyScoreValue(-attackCard.GetScoreValue(), true);
                    }
                }
                break;
            case CardName.DataExfiltration:
                // After the Honeypot check, the score is -4 times the number of Asset/Data cards
                // attached to the target; two such cards give -8. The score is recomputed whenever
                // the target's attachments change. The assignment replaces any earlier
                // onAttachmentsChanged handler on that target. Removing the target discards this
                // attack.
                if (HandleHoneypotInPlay(cardPlayed, selectedCard))
                {
                    break;
                }

                cardPlayed.SetScoreValue(-4 * selectedCard.CountAttachedCardsOfType(CardType.Asset, CardSubtype.Data));
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                selectedCard.onAttachmentsChanged = (Card target, Card attachment) => { cardPlayed.SetScoreValue(-4 * selectedCard.CountAttachedCardsOfType(CardType.Asset, CardSubtype.Data)); };
                break;
            case CardName.DedicatedServer:
                // Discards the chosen card from the player's own side.
                cardPlayer.Discard(selectedCardObject, true);
                break;
            case CardName.DefenseInDepth:
                // Adds 1 to scoreModifierValue for each Defense-type card in the player's defenses
                // and stops once the modifier reaches 3. Counting starts from the modifier's
                // current value, so with four defenses and a start of 0 it ends at 3.
                foreach (GameObject card in cardPlayer.defenses)
                {
                    if (card.GetComponent<Card>().cardType == CardType.Defense)
                    {
                        cardPlayed.scoreModifierValue++;
                        if (cardPlayed.scoreModifierValue >= 3)
                            break;
                    }
                }
                break;
            case CardName.DenialOfService:
                // Uses the same linked pattern as Botnet's single-target branch: one more disabled
                // round for the target, discard when the target leaves, and on this card's removal
                // the target's timer drops by this card's roundsRemaining.
                selectedCard.ModifyDisabledTimer(1);
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.ModifyDisabledTimer(-card.roundsRemaining); };
                break;
            case CardName.DigitalMediaArchive:
                selectedCard.AttachCard(cardPlayedObject);
                break;
            case CardName.DownloadingCookies:
                // Uses the same disable pattern as DenialOfService.
                selectedCard.ModifyDisabledTimer(1);
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.ModifyDisabledTimer(-card.roundsRemaining); };
                break;
            case CardName.DumpsterDive:
                // The score is 0 while the opponent has DataDisposalPolicy in play. Otherwise it
                // is -2 times the number of Asset/Data cards in the opponent's discard; three such
                // cards give -6.
                if (opponent.HasCardInPlay(CardName.DataDisposalPolicy))
                {
                    cardPlayed.SetScoreValue(0, true);
                }
                else
                {
                    cardPlayed.SetScoreValue(-2 * opponent.GetCountOfCardTypeInZone(ZoneType.Discard, CardType.Asset, CardSubtype.Data));
                }
                // This handler sets the score of the card passed in, which is the
                // DataDisposalPolicy the opponent put into play.
                opponent.onCardPutIntoPlay += (Card card) => { if (card.nameEnum == CardName.DataDisposalPolicy) { card.SetScoreValue(0, true); } };
                // The assignment replaces whatever handlers the opponent's onCardRemovedFromPlay
                // held. From then on, each removal recomputes this card's score unless
                // DataDisposalPolicy is in play.
                opponent.onCardRemovedFromPlay = (Card card) => 
                {
                    if (!opponent.HasCardInPlay(CardName.DataDisposalPolicy))
                    {
                        cardPlayed.SetScoreValue(-2 * opponent.GetCountOfCardTypeInZone(ZoneType.Discard, CardType.Asset, CardSubtype.Data));
                    }
                };
                break;
            case CardName.Encryption:
                // Removes all the opponent's WirelessSniffing cards before attaching to the
                // target.
                DestroyTargets(opponent, true, CardName.WirelessSniffing);
                selectedCard.AttachCard(cardPlayedObject);
                break;
            case CardName.EnhancedThreatProtection:
                // Attaches to the target, then removes every opponent Attack card of the Phishing
                // subtype and of the InformationGathering subtype.
                selectedCard.AttachCard(cardPlayedObject);
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.Phishing);
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.InformationGathering);
                break;
            case CardName.ExtremeOverheating:
                // A RedundantSystem takes the hit if the opponent has one. Otherwise, when a
                // DataBackup is attached to the target, its attached data assets are detached,
                // moved under the target's parent, activated and placed in the target owner's
                // hand. The target and this card are then discarded.
                if (opponent.HasCardInPlay(CardName.RedundantSystem))
                {
                    HandleRedundantSystemInPlay(cardPlayed, selectedCard);
                }
                else
                {
                    // return attached assets first then discard equipment
                    bool backupInPlay = false;
                    // Data cards are collected in full before any detach, so the foreach over
                    // GetAttachedCards never runs while its collection is being changed.
                    List<Card> replacementList = new List<Card>();
                    foreach (Card card in selectedCard.GetAttachedCards())
                    {
                        if (card.nameEnum == CardName.DigitalMediaArchive || card.nameEnum == CardName.FinancialData || card.nameEnum == CardName.ScientificResearch)
                        {
                            replacementList.Add(card);
                        }
                        else if (card.nameEnum == CardName.DataBackup)
                        {
                            backupInPlay = true;
                        }
                    }
                    if (backupInPlay)
                    {
                        foreach (Card card in replacementList)
                        {
                            selectedCard.DetachCard(card.gameObject);
                            card.gameObject.transform.SetParent(selectedCard.gameObject.transform.parent, true);
                            card.gameObject.SetActive(true);
                            selectedCard.owner.UpdateCardLocation(card.gameObject, ZoneType.Hand, true);
                        }
                    }
                    opponent.Discard(selectedCardObject, true);
                    cardPlayer.Discard(cardPlayedObject, true);
                }
                break;
            case CardName.FailedCertification:
                // The branch without a selection acts only when the opponent is simulated. The
                // opponent's hand is revealed until this card leaves play, and the simulator's
                // AISelection picks the Personnel card to discard. A null pick discards nothing.
                // With a selection, the chosen card is discarded.
                if (selectedCard == null) // AI Player selection
                {
                    if (!(opponent.isSimulated))
                    {
                        break;
                    }
                    if (opponent.isSimulated)
                    {
                        opponent.SetHandVisibility(true);
                        cardPlayed.onRemovedFromPlay += (Card card) => { if (opponent.isSimulated) { opponent.SetHandVisibility(false); } };
                    }
                    
                    GameObject personelCard = opponent.GetComponent<PlayerSimulator>().AISelection(cardPlayedObject);
                    if (personelCard != null)
                    {
                        opponent.Discard(personelCard, true);
                    }
                }
                else
                {
                    opponent.Discard(selectedCardObject, true);
                }
                break;
            case CardName.FinancialData:
                selectedCard.AttachCard(cardPlayedObject);
                break;
            case CardName.Firewall:
                // Removes every opponent Spoofing__Hacking and FirewallNotUpdated card in their
                // zones.
                DestroyTargets(opponent, true, CardName.Spoofing__Hacking, CardName.FirewallNotUpdated);
                break;
            case CardName.FirewallNotUpdated:
                // Discards the chosen opponent card. The played card stays.
                opponent.Discard(selectedCardObject, true);
                break;
            case CardName.ForgotToPatchOS:
                // An OSUpdate on the opponent's side absorbs the attack: one OSUpdate is destroyed
                // and this card is discarded. Otherwise a human player with no selection yet is
                // asked to pick from the opponent's hand. Any other call discards the given card
                // together with this one.
                if (opponent.HasCardInPlay(CardName.OSUpdate))
                {
                    DestroyTargets(opponent, false, CardName.OSUpdate);
                    cardPlayed.owner.Discard(cardPlayed.gameObject, true);
                    break;
                }

                // target selection logic
                if (selectedCardObject == null && !(cardPlayed.owner.isSimulated))
                {
                    SelectCardFromHand(cardPlayed.gameObject, "Select a card from the opponent's hand to discard.");
                }
                else // the opponent is discarding from your hand
                {
                    string message = selectedCard.name + " was selected.";
                    UIManager.Instance.LogGameAction(message);
                    opponent.Discard(selectedCardObject, true);
                    cardPlayer.Discard(cardPlayedObject, true);
                }
                break;
            case CardName.Hacktivist:
                // Reveals the top card (index 0) of the opponent's deck, activates it and discards
                // it, so the opponent needs at least one card in their deck.
                opponent.deck[0].GetComponent<Card>().cardHidingImage.enabled = false;
                opponent.deck[0].SetActive(true);
                opponent.Discard(opponent.deck[0], true);
                break;
            case CardName.HardwareFailure:
                HandleRedundantSystemInPlay(cardPlayed, selectedCard);
                break;
            case CardName.Honeypot:
                // If the opponent has DataExfiltration in play, the first one found in their
                // Attack zone is discarded along with this card. Otherwise the Honeypot attaches
                // to the target, where HandleHoneypotInPlay can spring it later.
                if (opponent.HasCardInPlay(CardName.DataExfiltration))
                {
                    Card dataExCard = null;
                    foreach (GameObject card in opponent.GetListForZoneType(ZoneType.Attack))
                    {
                        if (card.GetComponent<Card>().nameEnum == CardName.DataExfiltration)
                        {
                            dataExCard = card.GetComponent<Card>();
                            break;
                        }
                    }
                    opponent.Discard(dataExCard.gameObject, true);
                    cardPlayer.Discard(cardPlayedObject, true);
                }
                else
                {
                    selectedCard.AttachCard(cardPlayedObject);
                }
                break;
            case CardName.Host_BasedFirewall:
                // Removes every opponent Attack card of the Denial subtype.
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.Denial);
                break;
            case CardName.InformationSharing:
                // Sets every Attack/Hack card in the opponent's Attack zone to -1, and
                // setHackScore does the same for any that enter later. When this card leaves play,
                // the handler is removed. If its owner then has no other InformationSharing in
                // play, those cards go back to their baseScoreValue.
                foreach (GameObject card in opponent.GetListForZoneType(ZoneType.Attack))
                {
                    Card hackingCard = card.GetComponent<Card>();
                    if (hackingCard.cardType == CardType.Attack && hackingCard.cardSubtype == CardSubtype.Hack)
                    {
                        hackingCard.SetScoreValue(-1);
                    }
                }
                // Kept in a local so that the removal handler can unsubscribe this same delegate
                // instance. A new lambda with the same body would not match.
                System.Action<Card> setHackScore = (Card card) => { if (card.cardType == CardType.Attack && card.cardSubtype == CardSubtype.Hack) { card.SetScoreValue(-1); } };
                opponent.onCardPutIntoPlay += setHackScore;
                cardPlayed.onRemovedFromPlay += (Card card) =>
                {
                    opponent.onCardPutIntoPlay -= setHackScore;
                    if (!cardPlayed.owner.HasCardInPlay(CardName.InformationSharing))
                    {
                        foreach (GameObject obj in opponent.GetListForZoneType(ZoneType.Attack))
                        {
                            Card attackCard = obj.GetComponent<Card>();
                            if (attackCard.cardType == CardType.Attack && attackCard.cardSubtype == CardSubtype.Hack)
                            {
                                attackCard.SetScoreValue(attackCard.baseScoreValue);
                            }
                        }
                    }
                };
                break;
            case CardName.IntelligenceDrivenDefense:
                // rearrange the had so attack cards are at the very bottom of their deck if they did not place one.
                if (UI.cardViewerUI.searchedDeckObjectContainer.transform.childCount > 0)
                {
                    foreach (Transform card in UI.cardViewerUI.searchedDeckObjectContainer.transform)
                    {
                        if (card.GetComponent<Card>().cardType == CardType.Attack)
                        {
                            GameObject attackCard = card.gameObject;
                            card.GetComponent<Card>().owner.deck.Remove(attackCard);
                            card.GetComponent<Card>().owner.deck.Add(attackCard);
                        }
                    }
                    opponent.GetComponent<PlayerSimulator>().pauseAI = false;
                    CardTriggers.instance.SetTriggerListener(cardPlayed, cardPlayed.GetComponent<Draggable>().triggerListener);
                }
                // Added on every call, including the one made at play time when the container is
                // empty.
                cardPlayed.onRemovedFromPlay += (Card card) => { CardTriggers.instance.triggerDictionary.Remove(cardPlayed); };
                break;
            case CardName.ITSecurityConsultant:
                // The top card is read before drawing, so the check below looks at the card being
                // drawn. A Defense card earns one extra draw; anything else gives this card +1
                // score.
                GameObject topCard = cardPlayer.deck[0];
                StartCoroutine(cardPlayer.DrawCards(1));
                if (topCard.GetComponent<Card>().cardType == CardType.Defense)
                {
                    StartCoroutine(cardPlayer.DrawCards(1));
                }
                else
                {
                    cardPlayed.ModifyScoreValue(1);
                }
                break;
            case CardName.ITSecurityEngineer:
                foreach (GameObject card in opponent.discard)
                {
                    if (card.GetComponent<Card>().cardType == CardType.Attack)
                    {
                        // Each attack adds a point through the modifier, and the loop stops once
                        // it reaches 3; ModifyScoreValue(0) shows the new score.
                        cardPlayed.scoreModifierValue++;
                        cardPlayed.ModifyScoreValue(0);
                        if (cardPlayed.scoreModifierValue == 3)
                            break;
                    }
                }
                // Later, each Attack-type card the opponent loses from play adds a point, until
                // the modifier reaches 3.
                opponent.onCardRemovedFromPlay += (Card card) => 
                {
                    if (card.cardType == CardType.Attack && cardPlayed.scoreModifierValue < 3) 
                    {
                        Debug.Log("added a point");
                        cardPlayed.scoreModifierValue++;
                        cardPlayed.ModifyScoreValue(0);
                    } 
                };
                break;
            case CardName.Keylogger:
                // Acts only against a simulated opponent. Their hand stays revealed until this
                // card leaves play.
                if (!(opponent.isSimulated))
                {
                    break;
                }
                opponent.SetHandVisibility(true);
                cardPlayed.onRemovedFromPlay += (Card card) => { if (opponent.isSimulated) { opponent.SetHandVisibility(false); } };
                break;
            case CardName.MaliciousApp:
                // This card is discarded when the target leaves play.
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayedObject, true); };
                break;
            case CardName.MobileDeviceManagement:
                // With a selection, the chosen card goes to the top of its owner's deck, the deck
                // is shuffled and the game stops waiting. Without one, a click handler is set up
                // for the optional effect, and it is taken down when the card leaves play.
                if (selectedCard != null)
                {
                    selectedCard.owner.ReturnToDeck(selectedCardObject, DeckPosition.top);
                    selectedCard.owner.ShuffleDeck();
                    GameControl.Instance.WaitingForChoice = false;
                }
                else
                {
                    // hook up the optional effect button
                    Debug.Log("basic mobile DeviceManagement effect"); 
                    cardPlayed.onRemovedFromPlay += (Card card) => {
                        CardTriggers.instance.optionalDictionary.Remove(cardPlayed);
                        cardPlayed.onCardClicked -= ActivateOptionalEffect;
                    };
                    cardPlayed.onCardClicked += ActivateOptionalEffect;
                }
                break;
            case CardName.PasswordCracked:
                // Uses the same InformationSharing adjustment as HandleInformationSharingInPlay,
                // written inline.
                if (opponent.HasCardInPlay(CardName.InformationSharing))
                {
                    cardPlayed.ModifyScoreValue(-cardPlayed.GetScoreValue(), false);
                    cardPlayed.ModifyScoreValue(-1, false);
                }
                break;
            case CardName.PenetrationTester:
                // The first call lists each card in the player's deck whose DefensiveCounter names
                // the name or subtype of any opponent attack; each deck card is listed once. If
                // any are found, the deck viewer opens for one pick. Confirming calls back here
                // with that card, which goes into the hand; the deck is then shuffled and the
                // tester discarded.
                if (selectedCard != null)
                {
                    // a card was selected from the deck, put it in your hand
                    cardPlayer.UpdateCardLocation(selectedCardObject, ZoneType.Hand, true);
                    selectedCard.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    selectedCard.gameObject.SetActive(true);
                    cardPlayer.ShuffleDeck();
                    cardPlayer.Discard(cardPlayed.gameObject, true);
                }
                else
                {
                    // check deck for card subtype options
                    List<Card> defenseCounters = new List<Card>();
                    foreach (GameObject objCard in opponent.attacks)
                    {
                        foreach (GameObject objCardDeck in cardPlayer.deck)
                        {
                            DefensiveCounter defensiveCounter = new DefensiveCounter(null, null);
                            defensiveCounter = CardFactory.GetDefensiveCounter(objCardDeck.GetComponent<Card>().nameEnum);
                            if (defensiveCounter != null)
                            {
                                if (defensiveCounter.names != null && (defensiveCounter.names.Contains(objCard.GetComponent<Card>().nameEnum) && !defenseCounters.Contains(objCardDeck.GetComponent<Card>())))
                                {
                                    defenseCounters.Add(objCardDeck.GetComponent<Card>());
                                    // After a match on name, continue skips the subtype test for
                                    // this deck card.
                                    continue;
                                }
                                if (defensiveCounter.subtypes != null && (defensiveCounter.subtypes.Contains(objCard.GetComponent<Card>().cardSubtype) && !defenseCounters.Contains(objCardDeck.GetComponent<Card>())))
                                {
                                    defenseCounters.Add(objCardDeck.GetComponent<Card>());
                                }
                            }
                        }
                    }
                    if (defenseCounters.Count > 0)
                    {
                        UIManager.Instance.cardViewerUI.SelectFromDeck(cardPlayed.GetComponent<Card>(), defenseCounters);
                        StartCoroutine(WaitforChoiceFromDeck(cardPlayedObject, 1));
                    }
                    else
                    {
                        // When no deck card counters an opponent attack, only a message is shown
                        // and the tester is not discarded here.
                        UIManager.Instance.tabletopUI.UpdateCenterConsoleMessage("There were no Defense cards to choose from");
                    }
                }
                break;
            case CardName.PhishingTraining:
                opponent.Discard(selectedCardObject, true);
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.PingFlood:
                // disable subtype 'server'
                selectedCard.PermanentDisable(true);
                // When the target leaves play, this card is discarded and its modifier cleared.
                // When this card leaves play, the target is enabled again and the optional-effect
                // hooks are removed. A click on this card opens its optional effect, which
                // DoDelayedEffect handles by returning the card to hand.
                selectedCard.onRemovedFromPlay += (Card card) => 
                {
                    cardPlayed.owner.Discard(cardPlayed.gameObject, true); 
                    cardPlayed.scoreModifierValue = 0;
                };
                cardPlayed.onRemovedFromPlay += (Card card) => 
                {
                    selectedCard.PermanentDisable(false); 
                    CardTriggers.instance.optionalDictionary.Remove(cardPlayed);
                    cardPlayed.onCardClicked -= ActivateOptionalEffect;
                    cardPlayed.scoreModifierValue = 0;
                };
                cardPlayed.onCardClicked += ActivateOptionalEffect;
                break;
            case CardName.PingofDeath:
                // disable wireless routers
                selectedCard.PermanentDisable(true);
                // The attack is discarded when the target leaves, and its own removal lifts the
                // permanent disable.
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.PermanentDisable(false); };
                break;
            case CardName.PoorEncryptionKey:
                // The chosen opponent card and this card are both discarded.
                opponent.Discard(selectedCardObject, true);
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.PowerOutage:
                // There are three outcomes. A BackupPowerGenerator goes to the bottom of the
                // opponent's deck and absorbs the outage. Otherwise, if the opponent still has a
                // turn this round, all their assets get one more disabled round and they lose
                // their next turn. If not, the outage is left pending and this card stays one
                // round longer.
                if (opponent.HasCardInPlay(CardName.BackupPowerGenerator))
                {
                    opponent.ReturnToDeck(opponent.GetCardObjectInPlay(CardName.BackupPowerGenerator, ZoneType.Defense), DeckPosition.bottom);
                    cardPlayer.Discard(cardPlayedObject, true);
                }
                else if (control.HasPendingTurnThisRound(opponent))
                {
                    foreach (GameObject card in opponent.assets)
                    {
                        card.GetComponent<Card>().ModifyDisabledTimer(1);
                    }
                    opponent.loseNextTurn = true;
                }
                else
                {
                    opponent.hasPendingPowerOutage = true;
                    cardPlayed.ModifyRoundsRemaining(1);
                }
                break;
            case CardName.PrivacyViolation:
                // The target's score is set to -3. Either card leaving play restores the target to
                // baseScoreValue, and the target leaving also discards this card.
                selectedCard.SetScoreValue(-3);
                selectedCard.onRemovedFromPlay += (Card card) => { selectedCard.SetScoreValue(selectedCard.baseScoreValue); cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.SetScoreValue(selectedCard.baseScoreValue); };
                break;
            case CardName.Ransomware:
                // Three disabled rounds, with the disabled flag also set directly. The linked
                // removal handlers follow the same pattern as DenialOfService.
                selectedCard.ModifyDisabledTimer(3);
                selectedCard.disabled = true;
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.ModifyDisabledTimer(-card.roundsRemaining); };
                break;
            case CardName.RecruitmentDrive:
                // Discards the player's own chosen card and starts drawing three.
                cardPlayer.Discard(selectedCardObject, true);
                StartCoroutine(cardPlayer.DrawCards(3));
                break;
            case CardName.RogueEmployee:
                opponent.Discard(selectedCardObject, true);
                break;
            case CardName.ScientificResearch:
                // When this card is detached, the host card's score display is turned off.
                selectedCard.AttachCard(cardPlayedObject); 
                cardPlayed.onDetached += (Card card) => { selectedCard.SetScoreDisplay(false); };
                break;
            case CardName.SecurityManager:
                // With a selection, the game stops waiting, the chosen card moves to the deck zone
                // and one card is drawn in its place. The optional effect is then marked unused
                // and stops listening. Without one, only the click and removal hooks are set up.
                if (selectedCard != null)
                {
                    Debug.Log("finished SecurityManager Effect");
                    GameControl.Instance.WaitingForChoice = false;
                    cardPlayer.UpdateCardLocation(selectedCardObject, ZoneType.Deck, true);
                    cardPlayer.DrawCard();
                    cardPlayed.activatedOptionalEffect = false;
                    EventManager.StopListening(cardPlayed, cardPlayed.GetComponent<Draggable>().optionalListener);
                    // The click and removal handlers are already in place from its play.
                    break;
                }
                cardPlayed.onRemovedFromPlay += (Card card) => {
                    CardTriggers.instance.optionalDictionary.Remove(cardPlayed);
                    cardPlayed.onCardClicked -= ActivateOptionalEffect;
                };
                cardPlayed.onCardClicked += ActivateOptionalEffect;
                break;
            case CardName.SecuritySystemsAdmin:
                // Removes every opponent Attack card of the Hack, DataBreach and Phishing
                // subtypes.
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.Hack);
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.DataBreach);
                DestroyTargetsOfType(opponent, CardType.Attack, CardSubtype.Phishing);
                break;
            case CardName.SecurityTraining:
                // The chosen opponent card and this card are both discarded.
                opponent.Discard(selectedCardObject, true);
                cardPlayer.Discard(cardPlayedObject, true);
                break;
            case CardName.Smishing:
                // This card is discarded when the target leaves play.
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                break;
            case CardName.SpoofedScan:
                // On the confirmed choice, the chosen card is shown and the game stops waiting.
                // The card then starts listening again with its delayed listener, so the scan can
                // repeat.
                if (selectedCard != null)
                {
                    UIManager.Instance.cardViewerUI.ViewCard(selectedCard);
                    GameControl.Instance.WaitingForChoice = false;
                    EventManager.StartListening(cardPlayed, cardPlayedObject.GetComponent<Draggable>().delayedListener);
                }
                break;
            case CardName.Spoofing__Hacking:
                HandleInformationSharingInPlay(cardPlayed);
                break;
            case CardName.ThreatAnalysis:
                // The score equals the number of Attack-type cards in the opponent's Attack zone;
                // two attacks give a score of 2. It is recomputed each time the opponent puts a
                // card into play or loses one.
                cardPlayed.SetScoreValue(opponent.GetCountOfCardTypeInZone(ZoneType.Attack, CardType.Attack));
                opponent.onCardPutIntoPlay += (Card card) => { cardPlayed.SetScoreValue(opponent.GetCountOfCardTypeInZone(ZoneType.Attack, CardType.Attack)); };
                opponent.onCardRemovedFromPlay += (Card card) => { cardPlayed.SetScoreValue(opponent.GetCountOfCardTypeInZone(ZoneType.Attack, CardType.Attack)); };
                break;
            case CardName.Two_FactorAuthentication:
                // Hack cards scoring -1 or -2 are collected first and discarded afterward, so
                // opponent.attacks is not changed while its own foreach is running.
                List<GameObject> discardListAttack = new List<GameObject>();
                foreach (GameObject attackCard in opponent.attacks)
                {
                    if (attackCard.GetComponent<Card>().cardSubtype == CardSubtype.Hack)
                    {
                        if (attackCard.GetComponent<Card>().GetScoreValue() == -1 || attackCard.GetComponent<Card>().GetScoreValue() == -2)
                        {
                            discardListAttack.Add(attackCard);
                        }
                    }
                }
                foreach (GameObject attackCard in discardListAttack)
                {
                    attackCard.GetComponent<Card>().owner.Discard(attackCard, true);
                }
                break;
            case CardName.UnscheduledMaintenance:
                // Uses the same disable pattern as DenialOfService.
                selectedCard.ModifyDisabledTimer(1);
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                cardPlayed.onRemovedFromPlay += (Card card) => { selectedCard.ModifyDisabledTimer(-card.roundsRemaining); };
                break;
            case CardName.ZeroDayExploit:
                // Applies the InformationSharing check, and is discarded when the target leaves
                // play.
                HandleInformationSharingInPlay(cardPlayed);
                selectedCard.onRemovedFromPlay += (Card card) => { cardPlayed.owner.Discard(cardPlayed.gameObject, true); };
                break;
                // Cases that are not handled here
            case CardName.AdvancedPersistentDoS:
            case CardName.AdwareVirus:
            case CardName.All_In_OneComputer:
            case CardName.BackupPowerGenerator:
            case CardName.CERT:
            case CardName.DatabaseServer:
            case CardName.DesktopComputer:
            case CardName.FootPrinting:
            case CardName.ILoveYouVirus:
            case CardName.ISAOMembership:
            case CardName.ISPConnection:
            case CardName.LaptopComputer:
            case CardName.OSUpdate:
            case CardName.Phishing:
            case CardName.PolymorphicMalware:
            case CardName.RedundantSystem:
            case CardName.ScholarshipForService:
            case CardName.Smartphone:
            case CardName.SpearPhishing:
            case CardName.Spyware:
            case CardName.StrategicPlanning:
            case CardName.Tablet:
            case CardName.TrojanHorseMalware:
            case CardName.WirelessRouter:
            case CardName.WirelessSniffing:
                // The listed names have no effect on this path; naming them keeps them out of the
                // default error log.
                break;
            default:
                // Any name not listed above is logged as an error, and the method still refreshes
                // highlights.
                Debug.LogError("Unhandled card effect for: " + cardPlayed.name);
                break;
        }
        
        // Runs after every case, including the ones that do nothing, so the playable-card glow
        // matches the new board.
        GlowEffect.Instance.UpdatePlayableCardHighlights();
    }

    /// <summary>
    /// Subscribed to the player's onCardPutIntoPlay while CISO is in play. Each entering non-attack
    /// Personnel card gets +1. It is a named method so that CISO's removal handler can unsubscribe
    /// it.
    /// </summary>
    private void CISOEffect(Card card)
    {
        if (card.GetComponent<Card>().cardSubtype == CardSubtype.Personnel && card.GetComponent<Card>().cardType != CardType.Attack)
        {
            card.ModifyScoreValue(1);
        }
    }

    /// <summary>
    /// Click handler added by the optional-effect cards; it opens the optional-effect choice in the
    /// card viewer for the clicked card.
    /// </summary>
    private void ActivateOptionalEffect(GameObject cardObject)
    {
        Debug.Log("activat effect button");
        Card cardClicked = cardObject.GetComponent<Card>();
        UIManager.Instance.cardViewerUI.ActivateOptionalAffect(cardClicked);
    }

    private List<GameObject> TriggeredEffectsList = new List<GameObject>();
    /// <summary>
    /// Checks for any card effects that occur upon another card being played. Handles such effects
    /// </summary>
    /// <param name="triggeredObject">The card object of the card with this effect.</param>
    public void DoTriggeredEffect(GameObject triggeredObject)
    {
        // Runs when another card's play sets off a waiting card. Advanced Threat Monitoring starts
        // a selection that ends in DoEffectOnSelectedTarget. FootPrinting attaches itself to its
        // owner's last played card and lowers that card's score by 1. Removing the host discards
        // FootPrinting, and removing FootPrinting adds a disabled round to the host. Intelligence
        // Driven Defense shows the opponent's top two deck cards in reorder mode, so their deck
        // needs at least two cards.
        Player cardPlayer = triggeredObject.GetComponent<Card>().owner;
        Player opponent = (cardPlayer == control.playerOwner) ? control.enemyOwner : control.playerOwner;
        Debug.Log("Do triggered effect");

        Card triggeredCard = triggeredObject.GetComponent<Card>();
        switch (triggeredCard.nameEnum)
        {
            case CardName.AdvancedThreatMonitoring:
                Debug.Log(triggeredCard.nameEnum.ToString() + " was triggered.");
                SelectCard(triggeredObject, "The attack played triggered your opponents Advanced Threat Monitoring card. They must now select one card from your hand. If it is an attack card both cards are discarded.");
                break;
            case CardName.FootPrinting:
                Debug.Log(triggeredCard.nameEnum.ToString() + " was triggered.");
                Card cardPlayed = cardPlayer.lastPlayedCard.GetComponent<Card>();
                triggeredCard.roundsRemaining = -1;
                // attach card
                cardPlayed.AttachCard(triggeredObject);
                cardPlayed.ModifyScoreValue(-1, false);
                // discard triggered card when cardPlayed is removed from play
                cardPlayed.onRemovedFromPlay += (Card card) => { cardPlayer.Discard(triggeredObject, true); };

                triggeredCard.onRemovedFromPlay += (Card card) => { cardPlayed.ModifyDisabledTimer(1); };
                break;
            case CardName.IntelligenceDrivenDefense:
                Debug.Log(triggeredCard.nameEnum.ToString() + " was triggered.");
                // call up search deck menu
                List<Card> cardsToSelect = new List<Card>();
                cardsToSelect.Add(opponent.deck[0].GetComponent<Card>());
                cardsToSelect.Add(opponent.deck[1].GetComponent<Card>());
                UIManager.Instance.cardViewerUI.SelectFromDeck(triggeredObject.GetComponent<Card>(), cardsToSelect);
                if (opponent.isSimulated)
                    opponent.GetComponent<PlayerSimulator>().pauseAI = true;
                // A count of 0 puts WaitforChoiceFromDeck in reorder mode; confirming then calls
                // DoEffectOnSelectedTarget with no selection.
                StartCoroutine(WaitforChoiceFromDeck(triggeredCard.gameObject, 0));
                break;
        }
    }

    private List<GameObject> DelayedEffectsList = new List<GameObject>();
    /// <summary>
    /// Manages cards with ongoing effects.
    /// </summary>
    /// <param name="delayedObject">The card with ongoing effects.</param>
    public void DoDelayedEffect(GameObject delayedObject, GameObject affectedObject = null)
    {
        // Runs a card's delayed or optional effect. PingFlood, when its optional flag is set,
        // returns to its owner's hand with its flags reset. PingofDeath lets the simulator pick a
        // discard when a human owns the card and the opponent is simulated; otherwise a human
        // chooses through WaitForDiscardChoice. SpoofedScan, SecurityManager and
        // MobileDeviceManagement set WaitingForChoice and start a selection.
        Player cardPlayer = delayedObject.GetComponent<Card>().owner;
        Player opponent = (cardPlayer == control.playerOwner) ? control.enemyOwner : control.playerOwner;
        Card card = delayedObject.GetComponent<Card>();
        switch (card.nameEnum)
        {
            case CardName.PingFlood:
                if (card.optionalEffect)
                {
                    cardPlayer.UpdateCardLocation(delayedObject, ZoneType.Hand, true);
                    delayedObject.GetComponent<Draggable>().enabled = true;
                    delayedObject.GetComponent<Card>().activatedOptionalEffect = false;
                    delayedObject.GetComponent<Card>().scoreModifierValue = 0;
                }
                break;
            case CardName.PingofDeath:
                if (!card.owner.isSimulated && opponent.isSimulated)
                {
                    opponent.Discard(opponent.GetComponent<PlayerSimulator>().SelectCardToDiscard(), true);
                }
                else
                {
                    GameControl.Instance.WaitingForChoice = true;
                    UIManager.Instance.LogGameAction("Select a card from your hand to discard.");
                    StartCoroutine(WaitForDiscardChoice());
                }
                break;
            case CardName.SpoofedScan:
                GameControl.Instance.WaitingForChoice = true;
                SelectCard(delayedObject, "Your opponents network has been the target of a spoofed scan and you may now view one card in their hand.");
                break;
            case CardName.InformationSecurityAnalyst:
                Debug.Log(card.nameEnum.ToString() + " was delayed correctly.");
                break;
            case CardName.SecurityManager:
                // With an empty hand there is nothing to swap, so the effect is cancelled and the
                // card stops listening for its optional effect.
                if (card.owner.hand.Count < 1)
                {
                    control.UI.tabletopUI.UpdateCenterConsoleMessage("Security Managager effect canceled. No cards in hand to choose from.");
                    card.activatedOptionalEffect = false;
                    EventManager.StopListening(card, card.GetComponent<Draggable>().optionalListener);
                    break;
                }
                Debug.Log(card.nameEnum.ToString() + " was delayed correctly.");
                GameControl.Instance.WaitingForChoice = true;
                SelectCard(delayedObject, "Your Security Manager has made some changes in your resources.");
                break;
            case CardName.MobileDeviceManagement:
                Debug.Log("the triggered effect has occured, begin waitforchoice");
                // Selection starts only if this lookup on the player's Asset zone returns at least
                // one card.
                if (cardPlayer.GetCardsOfTypeAndSubtypeInZone(ZoneType.Asset, CardType.Asset, CardSubtype.WirelessSystem, CardSubtype.System, CardSubtype.Mobile).Count > 0)
                {
                    GameControl.Instance.WaitingForChoice = true;
                    SelectCard(delayedObject, "Your Mobile Device Manager is reclaiming an asset");
                }

                break;
        }
    }

    /// <summary>
    /// Confirms selection on UI. Allows for proper waiting behavior(e.g. WaitForChoices(), WaitForDiscardChoices())
    /// </summary>
    public void ConfirmSelection()
    {
        // Only sets the flag and closes the viewer. The waiting coroutine notices the flag on its
        // next frame and does the follow-up work.
        buttonPressed = true;
        UI.cardViewerUI.CloseView();
    }

    /// <summary>
    /// Checks input only on the frame the left mouse button goes down. It raycasts the UI through
    /// the current EventSystem and keeps only the first result. That object is returned only if it
    /// is on the "CardsUI" layer; otherwise the method returns null. Callers then read a Card
    /// component from the returned object.
    /// </summary>
    private GameObject CheckMouseInputForCardSelection()
    {
        GameObject cardSelectedObject = null;
        if (Input.GetMouseButtonDown(0)) // check mouse clicks
        {
            UnityEngine.EventSystems.PointerEventData pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            pointer.position = Input.mousePosition;
            List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
            if (results.Count > 0)
            {
                GameObject clickedObject = results[0].gameObject;
                if (clickedObject.layer == LayerMask.NameToLayer("CardsUI"))
                {
                    cardSelectedObject = clickedObject;
                }
            }
        }
        return cardSelectedObject;
    }

    /// <summary>
    /// Disables end turn, then each frame records the last clicked card. The select button is
    /// enabled only when that card is in the current player's hand. After confirmation, the card is
    /// discarded and its Card component disabled. Hand input and the AI are restored, hasDiscarded
    /// is set and the game stops waiting.
    /// </summary>
    public IEnumerator WaitForDiscardChoice()
    {
        Card cardSelected = null;
        UI.endTurnButton.interactable = false;

        do // player must choose a card using the discard button before effects are handled...
        {
            // retrieve the intended object that is being clicked on
            GameObject objectSelected = CheckMouseInputForCardSelection();
            if (objectSelected != null)
            {
                cardSelected = objectSelected.GetComponent<Card>();

                // re-activate button if has valid selection
                if (cardSelected.owner == control.currentPlayer && cardSelected.currentZone == ZoneType.Hand) 
                {
                    UI.cardViewerUI.SetCardSelectionButtonActive(true);
                } 
                else 
                {
                    UI.cardViewerUI.SetCardSelectionButtonActive(false);
                }
            }
            yield return null;
        } while (!buttonPressed);

        // Cleared here so that the next waiting loop does not exit on its first frame.
        buttonPressed = false;
        // add card to discard
        cardSelected.owner.Discard(cardSelected.gameObject, true);
        cardSelected.enabled = false;

        control.playerOwner.SetHandRaycastable(true);
        control.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = false;
        control.hasDiscarded = true;
        control.WaitingForChoice = false;
    }

    /// <summary>
    /// Always returns true; it reads no state.
    /// </summary>
    public bool SelectionConfirmed()
    {
        return true;
    }

    /// <summary>
    /// A numberToSelect of 0 means reorder mode, and confirming calls the effect with no selection.
    /// Otherwise confirming passes the first chosen card. Clicks toggle selection: an unchosen card
    /// is added only while below the limit. With a limit of 1, clicking A chooses it, clicking B is
    /// then ignored, and clicking A again clears it.
    /// </summary>
    public IEnumerator WaitforChoiceFromDeck(GameObject cardPlayed, int numberToSelect)
    {
        List<Card> chosenCards = new List<Card>();
        Card cardSelected = null;
        UI.cardViewerUI.chooseFromDeckButton.interactable = false;

        if (numberToSelect == 0) // if choice is to change deck
        {
            UI.cardViewerUI.chooseFromDeckButton.onClick.AddListener(() =>
            {
            // The effect runs inside the click callback, before the loop below sees buttonPressed
            // on its next frame.
            buttonPressed = true;
            DoEffectOnSelectedTarget(cardPlayed, null);
            });
        }
        else // if choice is to search card
        {
            UI.cardViewerUI.chooseFromDeckButton.onClick.AddListener(() =>
            {
            buttonPressed = true;
            DoEffectOnSelectedTarget(cardPlayed, chosenCards[0].gameObject);
            });
        }
        do // player must choose through debug menu of deck search and click confirm to place card in hand or to change deck Order.
        {
            // retrieve the intended object that is being clicked on
            GameObject objectSelected = CheckMouseInputForCardSelection();
            if (objectSelected != null)
            {
                Debug.Log(objectSelected.name);
                cardSelected = objectSelected.GetComponent<Card>();
                if (chosenCards.Count < numberToSelect) // below limit
                {
                    if (chosenCards.Contains(cardSelected)) // <limit but clicked
                    {
                        chosenCards.Remove(cardSelected);
                        cardSelected.highlight.gameObject.SetActive(false);
                        Debug.Log("removed, already selected");
                        // card must be removed
                    }
                    else // add card because less than max and not contained
                    {
                        chosenCards.Add(cardSelected);
                        cardSelected.highlight.gameObject.SetActive(true);
                        Debug.Log("added");
                    }
                }
                else // above limit of cards selectable already - adjust selection
                {
                    if (chosenCards.Contains(cardSelected))
                    {
                        chosenCards.Remove(cardSelected);
                        cardSelected.highlight.gameObject.SetActive(false);
                        // card was replaced
                        Debug.Log("max and selected, removed");
                    }
                }
            }
            // Confirming is possible while exactly numberToSelect cards are chosen. In reorder
            // mode (0) that is true from the first frame.
            UI.cardViewerUI.chooseFromDeckButton.interactable = chosenCards.Count == numberToSelect;
            yield return null;
        } while (!buttonPressed);

        buttonPressed = false;
        // Removes every listener on the deck button, including the one added above, so repeated
        // searches do not pile up callbacks.
        UI.cardViewerUI.chooseFromDeckButton.onClick.RemoveAllListeners();

        // if searching deck and card is not selected
        for (int i = UI.cardViewerUI.searchedDeckObjectContainer.transform.childCount; i > 0; i--)
        {
            // Children are read from the last index down, because SetParent moves each one out of
            // the container. Every card left there is hidden and put back under its owner's deck
            // object, centred and sized 90 by 126.
            Card card = UI.cardViewerUI.searchedDeckObjectContainer.transform.GetChild(i-1).GetComponent<Card>();
            card.cardHidingImage.enabled = true;
            card.transform.SetParent(card.owner.deckObject.transform);
            card.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            card.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            card.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            card.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 126);
            card.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            card.GetComponent<RectTransform>().localRotation = new Quaternion(0, 0, 0, 0);
        }
        // The search window is hidden only after the leftover cards have been moved back.
        UI.cardViewerUI.searchedDeckWindow.SetActive(false);
    }

    /// <summary>
    /// Highlights valid targets and disables end turn, then checks each frame's click with
    /// IsSelectedCardValid. For RogueEmployee, the alternate restriction is used when the opposing
    /// side has no non-attack Personnel. Once confirmed, it runs the effect with the last clicked
    /// card, gives hand input back, re-enables end turn only on the human's turn, and resumes the
    /// AI.
    /// </summary>
    public IEnumerator WaitForChoice(GameObject cardPlayed)
    {
        bool selectionValid = false;
        Card cardSelected = null;
        bool alternate = false;

        GlowEffect.Instance.UpdateCardEffectTargetHighlights(cardPlayed);

        if (cardPlayed.GetComponent<Card>().nameEnum == CardName.RogueEmployee)
        {
            if (cardPlayed.GetComponent<Card>().owner == GameControl.Instance.playerOwner)
            {
                var personnelList = GameControl.Instance.enemyOwner.GetCardsOfSubType(CardSubtype.Personnel);
                personnelList.RemoveAll(card => card.GetComponent<Card>().cardType == CardType.Attack);
                if (personnelList.Count == 0)
                {
                    alternate = true;
                }
            }
            else 
            {
                var personnelList = GameControl.Instance.playerOwner.GetCardsOfSubType(CardSubtype.Personnel);
                personnelList.RemoveAll(card => card.GetComponent<Card>().cardType == CardType.Attack);
                if (personnelList.Count == 0)
                {
                    alternate = true;
                }
            }
        }

        UI.endTurnButton.interactable = false;

        do // player must choose a card using the select button before effects are handled...
        {
            // The AI is paused on every frame unless the played object's name is "GameControl" or
            // matches this component's GameObject name.
            string cardname = cardPlayed.name;

            // pause ai to wait for player input
            if (cardname != "GameControl" && cardname != gameObject.name)
                control.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = true;

            // retrieve the intended object that is being clicked on
            GameObject objectSelected = CheckMouseInputForCardSelection();
            if (objectSelected != null)
            {
                cardSelected = objectSelected.GetComponent<Card>();
                selectionValid = IsSelectedCardValid(cardSelected, cardPlayed.GetComponent<Card>(), alternate);

                // re-activate button if has valid selection
                UI.cardViewerUI.SetCardSelectionButtonActive(selectionValid);
            }
            yield return null;
        } while (!buttonPressed);

        buttonPressed = false;
        // return controls to the player only AFTER card is processed
        DoEffectOnSelectedTarget(cardPlayed, cardSelected.gameObject);
        control.playerOwner.SetHandDraggable(true);
        control.playerOwner.SetHandRaycastable(true);
        // End turn is turned back on only if it is playerOwner's turn.
        if (control.currentPlayer == control.playerOwner)
        {
            UI.endTurnButton.interactable = true;
        }
        else
        {
            UI.endTurnButton.interactable = false;
        }
        control.enemyOwner.GetComponent<PlayerSimulator>().pauseAI = false;
    }
}
