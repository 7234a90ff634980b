using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void ProfileDocumentRoundTripsAndGivesCommaFreeServerSections()
    {
        Game.Start();
        XML.CreateLocalPlayer("Alice", new Color32(10, 20, 30, 255), 40, false, "Mascot2.0");
        XML.CreateLocalPlayer("Alice", Color.white, 99, false, "Other");
        PlayerData alice = XML.GetPlayerData("Alice");
        Assert.Equal(new Color32(10, 20, 30, 255), (Color32)alice.color);
        Assert.Equal(40, alice.currentBalance);
        Assert.Equal("Mascot2.0", alice.avatarFilename);
        Assert.Equal(new List<string> { "StarterDeck" }, XML.GetDeckNames(alice.xml));
        Assert.Equal(CardFactory.baseDeck, XML.GetDeckFromXML(alice.xml, "StarterDeck"));
        Assert.Null(XML.GetDeckFromXML(alice.xml, "Missing"));
        Assert.Null(XML.LoadPlayerXML("Nobody"));

        alice.UpdateGamesWon(3);
        alice.date = new System.DateTime(2024, 5, 6, 7, 8, 9);
        XML.UpdatePlayerXML(alice.xml, alice, PlayerAttribute.Wins);
        XML.UpdatePlayerXML(alice.xml, alice, PlayerAttribute.LastTimeUpdated);
        PlayerData copy = XML.GetPlayerData(alice.xml);
        Assert.Equal(3, copy.gamesWon);
        Assert.Equal(alice.date, copy.date);

        // The server sections of a new account, as Registration sends them and Login trims them.
        PlayerData account = new PlayerData { name = "Bobby", color = Color.red, date = System.DateTime.Now };
        string shop = XML.CreateXMLFileForDatabase(account, "shop").OuterXml;
        string decks = XML.CreateXMLFileForDatabase(account, "deck").OuterXml;
        Assert.StartsWith("<Player><Shop><", shop);
        Assert.StartsWith("<Player><Deck><Name>StarterDeck</Name><", decks);
        Assert.DoesNotContain(",", XML.CreateXMLFileForDatabase(alice, null).OuterXml + shop + decks);
        string twoDecks = decks.Substring(8, decks.Length - 17) + decks.Substring(8, decks.Length - 17).Replace("StarterDeck", "Second");
        XML.CreateLocalPlayerOnLogin(account, twoDecks, shop.Substring(8, shop.Length - 17));
        PlayerData loaded = XML.GetPlayerData("Bobby");
        Assert.Equal(new List<string> { "StarterDeck", "Second" }, XML.GetDeckNames(loaded.xml));
        Assert.Equal(53, loaded.cardsOwned);
        Assert.Equal(new List<string> { "Alice", "Bobby" }, Sorted(XML.GetPlayerNames()));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AIProfilesLoadByTheirFileNamesAndHoldTheStarterDeck()
    {
        Game.Start();
        Assert.Equal(new List<string> { "~AttackerBot", "~BuilderBot", "~DefenderBot" }, XMLAI.GetAINames());
        foreach (string name in XMLAI.GetAINames())
        {
            PlayerData bot = CTD.ProfileReader.GetAIProfileData(name);
            Assert.Equal("~" + bot.name, name);
            Assert.NotEqual(Color.clear, bot.color);
            Assert.NotNull(bot.avatarFilename);
            Assert.Equal(CardFactory.baseDeck, XML.GetDeckFromXML(XML.LoadPlayerXML("~" + bot.name), "StarterDeck"));
        }
        Assert.Empty(XML.GetPlayerNames());
        Assert.Empty(Engine.Errors);
    }

    static List<string> Sorted(List<string> names)
    {
        names.Sort();
        return names;
    }
}
