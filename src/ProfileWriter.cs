/*
 * Creates and saves player profile data as XML. Every update method edits the current player's XML
 * document through XML helpers. Saving goes through Save, which checks the online setting.
 * Offline, it writes to a local file path built from the current player's name. Online, it hands
 * the document, the changed attribute and the player data to the Save component on ProfileManager.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class ProfileWriter : MonoBehaviour 
{
    /// <summary>
    /// Passed to XML.CreateLocalPlayer as the amount for a newly created account.
    /// </summary>
    private static int bytesForNewAccount = 0;
    public static Color32 defaultPlayerColor = new Color32(255, 140, 0, 255);

	/// <summary>
	/// Returns null on success, or an error message if the fixed local name already exists and
	/// overwriting was not requested.
	/// </summary>
	public static string CreateOfflineProfile(bool overwriteExisting = false) 
    {
		// Is the requested name already in use? 
		string playerName = "LocalPlayer";
		List<string> playerNames = XML.GetPlayerNames();

		if (playerNames.Contains(playerName) && !overwriteExisting)
            return "Player name already exists on this machine.";
        
        // Initialize player and deck data.
        XML.CreateLocalPlayer("LocalPlayer", defaultPlayerColor, bytesForNewAccount, overwriteExisting, "Mascot2.0");
		return null;
	}
    
    public static string CreateProfile(string playerName, string encryptedPassword, Color color, string avatarFilename, Dictionary<int, string> securityAnswers) 
    {
		return null;
	}

	public static XmlDocument CreateXMLForDatabase(PlayerData playerData)
	{
		return XML.CreateXMLFileForDatabase(playerData, null);
	}

	public static void UpdatePlayerDeck(Dictionary<CardName, int> cardData, string deckName) 
	{
        // The changed deck is built from the current player's XML and saved under the deck
        // attribute.
        Save(XML.UpdateDeckXML(ProfileManager.instance.GetCurrentPlayer().xml, cardData, deckName), PlayerAttribute.deck, ProfileManager.instance.GetCurrentPlayer());
	}

    public static void UpdatePlayerProfile(PlayerData data, PlayerAttribute changedAttribute)
    {
        // The XML comes from the current player, while the data and attribute to apply are passed
        // in.
        Save(XML.UpdatePlayerXML(ProfileManager.instance.GetCurrentPlayer().xml, data, changedAttribute), changedAttribute, data);
    }

    public static void InsertPlayerShopData(CardName card) 
    {
        XML.InsertCardNodeForShop(ProfileManager.instance.GetCurrentPlayer().xml, card);
    }

    public static void UpdatePlayerShopData(CardName card, int numOwned) 
    {
        Save(XML.UpdateShopXML(ProfileManager.instance.GetCurrentPlayer().xml, card, numOwned), PlayerAttribute.shop, ProfileManager.instance.GetCurrentPlayer());
    }

	public static void DeletePlayerDeck(string deckName) 
	{
        XML.DeleteDeckXML(ProfileManager.instance.GetCurrentPlayer().xml, deckName);
	}
    
    /// <summary>
    /// The offline file path is taken from the current player's name, not from playerdata.
    /// </summary>
    private static void Save(XmlDocument document, PlayerAttribute attribute, PlayerData playerdata) 
    {
        Debug.Log("Begin saving data");

        // If we are in offline mode, save to local file.
        if (!CTD.Settings.instance.isPlayingOnline)
        {
            string filepath = XMLUtility.GetPathForXMLFile(ProfileManager.instance.GetCurrentPlayer().name);
            Debug.Log("filepath: " + filepath);
            XMLUtility.Save(document, filepath, true);
        }
        // If online, save to database.
        else 
        {
            Save s = ProfileManager.instance.GetComponent<Save>();
            s.SaveData(document, attribute, playerdata);
        }
    }
}
