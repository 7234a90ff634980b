using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Local profile files: a &lt;Player&gt; document per profile. Its fields are elements named after
/// their PlayerAttribute (Name, Color as RRGGBBAA hex, the counters, LastTimeUpdated in the
/// round-trip form, Avatar), then one &lt;Shop&gt; and any number of &lt;Deck&gt; sections. A deck
/// holds its &lt;Name&gt;; both hold one element per card, named after its CardName, with the count.
/// No text holds a comma, so the sections pass through the account server's comma-split replies.
/// </summary>
public static class XML
{
    private const string StarterDeck = "StarterDeck";

    /// <summary>
    /// The profile document of that name, or null when there is no such file. Names not saved on
    /// this machine are looked up among the profiles shipped with the game (the AI's).
    /// </summary>
    public static XmlDocument LoadPlayerXML(string name)
    {
        string path = XMLUtility.GetPathForXMLFile(name);
        if (!File.Exists(path))
        {
            path = Path.Combine(Application.streamingAssetsPath, name + ".xml");
            if (!File.Exists(path))
            {
                return null;
            }
        }
        XmlDocument document = new XmlDocument();
        document.Load(path);
        return document;
    }

    /// <summary>
    /// Reads the profile's fields; the data keeps the document as its xml.
    /// </summary>
    public static PlayerData GetPlayerData(XmlDocument document)
    {
        PlayerData data = new PlayerData();
        data.xml = document;
        data.name = Text(document, PlayerAttribute.Name);
        uint color = uint.Parse(Text(document, PlayerAttribute.Color), NumberStyles.HexNumber);
        data.color = new Color32((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color);
        data.avatarFilename = Text(document, PlayerAttribute.Avatar);
        System.DateTime.TryParse(Text(document, PlayerAttribute.LastTimeUpdated), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out data.date);
        data.gamesWon = Number(document, PlayerAttribute.Wins);
        data.gamesLost = Number(document, PlayerAttribute.Losses);
        data.gamesTied = Number(document, PlayerAttribute.Ties);
        data.gamesForfeit = Number(document, PlayerAttribute.Forfeits);
        data.currentBalance = Number(document, PlayerAttribute.Currency);
        data.totalEarnings = Number(document, PlayerAttribute.TotalCurrencyEarned);
        data.gamesPlayed = Number(document, PlayerAttribute.GamesPlayed);
        data.accumulatedRoundsPlayed = Number(document, PlayerAttribute.RoundsPlayed);
        data.accumulatedTotalScore = Number(document, PlayerAttribute.AccumulatedScore);
        data.cardsPurchased = Number(document, PlayerAttribute.CardsPurchased);
        return data;
    }

    public static PlayerData GetPlayerData(string name)
    {
        return GetPlayerData(LoadPlayerXML(name));
    }

    /// <summary>
    /// The names of the profiles saved on this machine; simulated players' "~" files are left out.
    /// </summary>
    public static List<string> GetPlayerNames()
    {
        List<string> names = new List<string>();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.xml"))
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (!name.StartsWith("~"))
            {
                names.Add(name);
            }
        }
        return names;
    }

    public static List<string> GetDeckNames(XmlDocument document)
    {
        List<string> names = new List<string>();
        foreach (XmlNode deck in document.SelectNodes("/Player/Deck"))
        {
            names.Add(deck["Name"].InnerText);
        }
        return names;
    }

    /// <summary>
    /// The named deck's card counts, or null when there is no such deck or no document.
    /// </summary>
    public static Dictionary<CardName, int> GetDeckFromXML(XmlDocument document, string deckName)
    {
        XmlNode deck = document == null ? null : FindDeck(document, deckName);
        if (deck == null)
        {
            return null;
        }
        Dictionary<CardName, int> cards = new Dictionary<CardName, int>();
        foreach (XmlNode card in deck.SelectNodes("*[name() != 'Name']"))
        {
            cards[(CardName)System.Enum.Parse(typeof(CardName), card.Name)] = int.Parse(card.InnerText);
        }
        return cards;
    }

    /// <summary>
    /// Creates or replaces the named deck with those counts.
    /// </summary>
    public static XmlDocument UpdateDeckXML(XmlDocument document, Dictionary<CardName, int> cardData, string deckName)
    {
        XmlElement deck = CardList(document, "Deck", deckName, cardData);
        XmlNode old = FindDeck(document, deckName);
        if (old == null)
        {
            document.DocumentElement.AppendChild(deck);
        }
        else
        {
            document.DocumentElement.ReplaceChild(deck, old);
        }
        return document;
    }

    /// <summary>
    /// Writes one attribute's value from the data into the document. Attributes with no value of
    /// their own (the Shop and Decks, the owned count counted from the Shop) leave it as it is.
    /// </summary>
    public static XmlDocument UpdatePlayerXML(XmlDocument document, PlayerData data, PlayerAttribute attribute)
    {
        string value;
        switch (attribute)
        {
            case PlayerAttribute.Name: value = data.name; break;
            case PlayerAttribute.Color:
                Color32 c = data.color;
                value = ((uint)c.r << 24 | (uint)c.g << 16 | (uint)c.b << 8 | c.a).ToString("X8");
                break;
            case PlayerAttribute.Avatar: value = data.avatarFilename; break;
            case PlayerAttribute.LastTimeUpdated: value = data.date.ToString("o", CultureInfo.InvariantCulture); break;
            case PlayerAttribute.Wins: value = data.gamesWon.ToString(); break;
            case PlayerAttribute.Losses: value = data.gamesLost.ToString(); break;
            case PlayerAttribute.Ties: value = data.gamesTied.ToString(); break;
            case PlayerAttribute.Forfeits: value = data.gamesForfeit.ToString(); break;
            case PlayerAttribute.Currency: value = data.currentBalance.ToString(); break;
            case PlayerAttribute.TotalCurrencyEarned: value = data.totalEarnings.ToString(); break;
            case PlayerAttribute.GamesPlayed: value = data.gamesPlayed.ToString(); break;
            case PlayerAttribute.RoundsPlayed: value = data.accumulatedRoundsPlayed.ToString(); break;
            case PlayerAttribute.AccumulatedScore: value = data.accumulatedTotalScore.ToString(); break;
            case PlayerAttribute.CardsPurchased: value = data.cardsPurchased.ToString(); break;
            default: return document;
        }
        Child(document.DocumentElement, attribute.ToString()).InnerText = value;
        return document;
    }

    /// <summary>
    /// Sets the owned count of the card in the shop.
    /// </summary>
    public static XmlDocument UpdateShopXML(XmlDocument document, CardName card, int numOwned)
    {
        Child(document.SelectSingleNode("/Player/Shop"), card.ToString()).InnerText = numOwned.ToString();
        return document;
    }

    /// <summary>
    /// Adds a node for the card to the shop, owning none, in memory only; a card already there is
    /// left as it is.
    /// </summary>
    public static void InsertCardNodeForShop(XmlDocument document, CardName card)
    {
        XmlNode node = Child(document.SelectSingleNode("/Player/Shop"), card.ToString());
        if (node.InnerText.Length == 0)
        {
            node.InnerText = "0";
        }
    }

    /// <summary>
    /// Removes the named deck, in memory only.
    /// </summary>
    public static void DeleteDeckXML(XmlDocument document, string deckName)
    {
        XmlNode deck = FindDeck(document, deckName);
        if (deck != null)
        {
            document.DocumentElement.RemoveChild(deck);
        }
    }

    /// <summary>
    /// Writes a new profile file with the starting shop and the StarterDeck; with
    /// overwriteExisting an existing one is replaced, otherwise it is kept.
    /// </summary>
    public static void CreateLocalPlayer(string name, Color color, int startingCurrency, bool overwriteExisting, string avatarFilename)
    {
        PlayerData data = new PlayerData();
        data.name = name;
        data.color = color;
        data.currentBalance = startingCurrency;
        data.avatarFilename = avatarFilename;
        data.date = System.DateTime.Now;
        XMLUtility.Save(NewDocument(data, null), XMLUtility.GetPathForXMLFile(name), overwriteExisting);
    }

    /// <summary>
    /// Writes the local file of a player signed in online, from the server's data: decks is the
    /// run of &lt;Deck&gt; elements, playerstore the &lt;Shop&gt; element. The data keeps the new
    /// document as its xml.
    /// </summary>
    public static void CreateLocalPlayerOnLogin(PlayerData data, string decks, string playerstore)
    {
        data.xml = NewDocument(data, playerstore + decks);
        XMLUtility.Save(data.xml, XMLUtility.GetPathForXMLFile(data.name), true);
    }

    /// <summary>
    /// The server payload for one section ("shop" or "deck"; null for the whole profile), a
    /// &lt;Player&gt; element with no declaration or whitespace. Data with no document yet (a new
    /// account) gives a new profile's starting shop and StarterDeck.
    /// </summary>
    public static XmlDocument CreateXMLFileForDatabase(PlayerData data, string section)
    {
        XmlDocument source = data.xml ?? NewDocument(data, null);
        XmlDocument payload = new XmlDocument();
        payload.AppendChild(payload.CreateElement("Player"));
        string path = section == null ? "*" : char.ToUpper(section[0]) + section.Substring(1);
        foreach (XmlNode node in source.SelectNodes("/Player/" + path))
        {
            payload.DocumentElement.AppendChild(payload.ImportNode(node, true));
        }
        return payload;
    }

    /// <summary>
    /// A profile document for the data: its fields, then the given sections' XML, or with none the
    /// starting shop and the StarterDeck.
    /// </summary>
    private static XmlDocument NewDocument(PlayerData data, string sections)
    {
        XmlDocument document = new XmlDocument();
        document.AppendChild(document.CreateElement("Player"));
        foreach (PlayerAttribute attribute in System.Enum.GetValues(typeof(PlayerAttribute)))
        {
            UpdatePlayerXML(document, data, attribute);
        }
        if (sections == null)
        {
            document.DocumentElement.AppendChild(CardList(document, "Shop", null, CardFactory.initialShopAvailability));
            document.DocumentElement.AppendChild(CardList(document, "Deck", StarterDeck, CardFactory.baseDeck));
        }
        else
        {
            XmlDocumentFragment fragment = document.CreateDocumentFragment();
            fragment.InnerXml = sections;
            document.DocumentElement.AppendChild(fragment);
        }
        return document;
    }

    /// <summary>
    /// A Shop or Deck element holding the card counts, and a deck's name.
    /// </summary>
    private static XmlElement CardList(XmlDocument document, string tag, string deckName, Dictionary<CardName, int> cards)
    {
        XmlElement list = document.CreateElement(tag);
        if (deckName != null)
        {
            Child(list, "Name").InnerText = deckName;
        }
        foreach (KeyValuePair<CardName, int> card in cards)
        {
            Child(list, card.Key.ToString()).InnerText = card.Value.ToString();
        }
        return list;
    }

    /// <summary>
    /// The parent's child element of that name, added when there is none.
    /// </summary>
    private static XmlNode Child(XmlNode parent, string name)
    {
        return parent[name] ?? parent.AppendChild(parent.OwnerDocument.CreateElement(name));
    }

    private static XmlNode FindDeck(XmlDocument document, string deckName)
    {
        foreach (XmlNode deck in document.SelectNodes("/Player/Deck"))
        {
            if (deck["Name"].InnerText == deckName)
            {
                return deck;
            }
        }
        return null;
    }

    private static string Text(XmlDocument document, PlayerAttribute attribute)
    {
        XmlNode node = document.DocumentElement[attribute.ToString()];
        return node == null ? null : node.InnerText;
    }

    /// <summary>
    /// The counter's stored value; 0 when the profile does not hold it (the AI's).
    /// </summary>
    private static int Number(XmlDocument document, PlayerAttribute attribute)
    {
        int value;
        int.TryParse(Text(document, attribute), out value);
        return value;
    }
}
