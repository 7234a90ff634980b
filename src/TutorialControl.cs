using System.Collections.Generic;

/// <summary>
/// The game control of the tutorial scene: places and clears the demo cards of the basic
/// tutorial.
/// </summary>
public class TutorialControl : GameControl
{
    public static TutorialControl tutInstance;

    void Awake()
    {
        tutInstance = this;
    }

    /// <summary>
    /// Puts those cards into the player's zones.
    /// </summary>
    public void PlaceCardsForPlayer(Player player, List<CardName> cards)
    {
    }

    public void RemoveCardsForPlayer(Player player)
    {
    }

    public void BeginBasicTutorial()
    {
    }
}
