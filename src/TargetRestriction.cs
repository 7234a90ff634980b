using System.Collections.Generic;

/// <summary>
/// Which cards a card's effect may target. The zone is always checked; a null list of names, types
/// or subtypes places no limit on that aspect.
/// </summary>
public class TargetRestriction
{
    /// <summary>
    /// True when the target must be the player's own card, false when it must be the opponent's.
    /// </summary>
    public bool isSelfTargeting;
    public ZoneType zone;
    public List<CardName> names;
    public List<CardType> types;
    public List<CardSubtype> subtypes;

    public TargetRestriction(bool isSelfTargeting, ZoneType zone, List<CardName> names, List<CardType> types, List<CardSubtype> subtypes)
    {
        this.isSelfTargeting = isSelfTargeting;
        this.zone = zone;
        this.names = names;
        this.types = types;
        this.subtypes = subtypes;
    }
}
