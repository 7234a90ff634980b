using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Local profile files: a &lt;Player&gt; document per profile, with its counters, one &lt;Shop&gt;
/// and any number of named &lt;Deck&gt; sections.
/// </summary>
public static class XML
{
    /// <summary>
    /// The profile document of that name, or null when there is no such file.
    /// </summary>
    public static XmlDocument LoadPlayerXML(string name)
    {
        return null;
    }

    public static PlayerData GetPlayerData(XmlDocument document)
    {
        return null;
    }

    public static PlayerData GetPlayerData(string name)
    {
        return null;
    }

    /// <summary>
    /// The names of the profiles saved on this machine.
    /// </summary>
    public static List<string> GetPlayerNames()
    {
        return new List<string>();
    }

    public static List<string> GetDeckNames(XmlDocument document)
    {
        return new List<string>();
    }

    /// <summary>
    /// The named deck's card counts, or null when there is no such deck.
    /// </summary>
    public static Dictionary<CardName, int> GetDeckFromXML(XmlDocument document, string deckName)
    {
        return null;
    }

    /// <summary>
    /// Creates or replaces the named deck with those counts.
    /// </summary>
    public static XmlDocument UpdateDeckXML(XmlDocument document, Dictionary<CardName, int> cardData, string deckName)
    {
        return document;
    }

    /// <summary>
    /// Writes one attribute's value from the data into the document.
    /// </summary>
    public static XmlDocument UpdatePlayerXML(XmlDocument document, PlayerData data, PlayerAttribute attribute)
    {
        return document;
    }

    /// <summary>
    /// Sets the owned count of the card in the shop.
    /// </summary>
    public static XmlDocument UpdateShopXML(XmlDocument document, CardName card, int numOwned)
    {
        return document;
    }

    /// <summary>
    /// Adds a node for the card to the shop, in memory only.
    /// </summary>
    public static void InsertCardNodeForShop(XmlDocument document, CardName card)
    {
    }

    /// <summary>
    /// Removes the named deck, in memory only.
    /// </summary>
    public static void DeleteDeckXML(XmlDocument document, string deckName)
    {
    }

    /// <summary>
    /// Writes a new profile file; with overwriteExisting an existing one is replaced.
    /// </summary>
    public static void CreateLocalPlayer(string name, Color color, int startingCurrency, bool overwriteExisting, string avatarFilename)
    {
    }

    /// <summary>
    /// Writes the local file of a player signed in online, from the server's data: decks is the
    /// run of &lt;Deck&gt; elements, playerstore the &lt;Shop&gt; element.
    /// </summary>
    public static void CreateLocalPlayerOnLogin(PlayerData data, string decks, string playerstore)
    {
    }

    /// <summary>
    /// The server payload for one section ("shop" or "deck"; null for the whole profile), a
    /// &lt;Player&gt; element with no declaration or whitespace.
    /// </summary>
    public static XmlDocument CreateXMLFileForDatabase(PlayerData data, string section)
    {
        return null;
    }
}
