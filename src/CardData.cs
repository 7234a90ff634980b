/// <summary>
/// One card's catalogue entry in CardFactory's table, handed to Card.Initialize when a card is
/// made. A base lifetime of 0 means the card stays in play.
/// </summary>
public class CardData
{
    public int baseScoreValue;
    public int baseLifeTime;
    public CardType cardType;
    public CardSubtype subtype;
    public bool requiresChoice;
    public ZoneType playableZoneType;
    public bool delayedEffect;
    public bool triggeredEffect;
    public bool optionalEffect;

    public CardData(int baseScoreValue, int baseLifeTime, CardType cardType, CardSubtype subtype, bool requiresChoice, ZoneType playableZoneType, bool delayedEffect, bool triggeredEffect, bool optionalEffect)
    {
        this.baseScoreValue = baseScoreValue;
        this.baseLifeTime = baseLifeTime;
        this.cardType = cardType;
        this.subtype = subtype;
        this.requiresChoice = requiresChoice;
        this.playableZoneType = playableZoneType;
        this.delayedEffect = delayedEffect;
        this.triggeredEffect = triggeredEffect;
        this.optionalEffect = optionalEffect;
    }
}
