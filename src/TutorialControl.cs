using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game control of the tutorial and the lessons: readies the players, and places and clears
/// the demo cards of the basic tutorial.
/// </summary>
public class TutorialControl : GameControl
{
    public static TutorialControl tutInstance;

    /// <summary>
    /// The demo cards PlaceCardsForPlayer made, wherever the tutorial has moved them since.
    /// </summary>
    private List<GameObject> demoCards = new List<GameObject>();

    /// <summary>
    /// The players are the signed-in one and the first AI profile, readied before the board's
    /// windows start.
    /// </summary>
    void Awake()
    {
        tutInstance = this;
        AICharacterManager.currentPlayerData = CTD.ProfileReader.GetAIProfileData(CTD.ProfileReader.GetAIProfileNames()[0]);
        playerOwner.Initialize(ProfileManager.instance.GetCurrentPlayer());
        enemyOwner.Initialize(AICharacterManager.currentPlayerData);
    }

    /// <summary>
    /// Puts those cards into the player's zones.
    /// </summary>
    public void PlaceCardsForPlayer(Player player, List<CardName> cards)
    {
        foreach (CardName name in cards)
        {
            GameObject card = CardFactory.Instance.CreateCard(name);
            card.GetComponent<Card>().onCardClicked += UI.HandleCardClicked;
            player.LoadNewCardIntoDeck(card);
            player.UpdateCardLocation(card, CardFactory.GetCardData(name).playableZoneType, false);
            demoCards.Add(card);
        }
    }

    /// <summary>
    /// Takes the demo cards out of the player's deck and play, then puts the opening Service
    /// Provider and System into play from the deck, as the game's setup does.
    /// </summary>
    public void RemoveCardsForPlayer(Player player)
    {
        foreach (GameObject card in demoCards)
        {
            player.GetListForZoneType(card.GetComponent<Card>().currentZone).Remove(card);
            Destroy(card);
        }
        demoCards.Clear();
        UI.tabletopUI.UpdateDeckCount(player);
        player.PlaceFromDeck(ZoneType.Asset, new CardName[] { CardName.DesktopComputer, CardName.ISPConnection });
    }

    /// <summary>
    /// Gives the players their shuffled decks and the turn order; no turn starts.
    /// </summary>
    public void BeginBasicTutorial()
    {
        Load(XML.GetDeckNames(playerOwner.playerData.xml)[0], playerOwner);
        Load("StarterDeck", enemyOwner);
        playerOwner.ShuffleDeck();
        enemyOwner.ShuffleDeck();
        // The hand is dragged only once the tutorial says cards can be played.
        playerOwner.SetHandDraggable(false);
        DeterminePlayerOrder();
    }
}
