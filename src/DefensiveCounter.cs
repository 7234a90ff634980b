using System.Collections.Generic;

/// <summary>
/// The attack names or subtypes a defensive card counters. Either list may be null.
/// </summary>
public class DefensiveCounter
{
    public List<CardName> names;
    public List<CardSubtype> subtypes;

    public DefensiveCounter(List<CardName> names, List<CardSubtype> subtypes)
    {
        this.names = names;
        this.subtypes = subtypes;
    }
}
