/*
 * Pushes one player attribute to the save script. SaveData starts a coroutine that posts the
 * username plus a single field chosen by PlayerAttribute. When no PlayerData is given, it uses the
 * current profile's data. Simple attributes are sent as ToString text. Shop and deck attributes
 * cut the matching nodes out of the given XmlDocument, wrap them in a Player root and send them as
 * UTF-8 bytes. A reply of "0" is logged as success; the caller gets no result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Xml;
using System.Text;

public class Save : MonoBehaviour
{

    /// <summary>
    /// doc is read only for the shop and deck attributes, so other attributes may pass null for it.
    /// </summary>
    public void SaveData(XmlDocument doc, PlayerAttribute attribute, PlayerData data= null)
    {
        StartCoroutine(SavePlayerData(doc, attribute, data));
    }

    IEnumerator SavePlayerData(XmlDocument doc, PlayerAttribute attribute, PlayerData data = null)
    {
        Debug.Log("save player data");
        // Without an explicit PlayerData, the signed-in profile's values are saved.
        if (data == null)
        {
            data = ProfileManager.instance.GetCurrentPlayer();
        }
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        formData.Add(new MultipartFormDataSection("username", data.name));
        
        // An attribute with no case here posts only the username.
        switch (attribute)
        {
            case PlayerAttribute.Color:
                formData.Add(new MultipartFormDataSection("color", data.color.ToString()));
                break;
            case PlayerAttribute.Wins:
                formData.Add(new MultipartFormDataSection("wins", data.gamesWon.ToString()));
                break;
            case PlayerAttribute.Losses:
                formData.Add(new MultipartFormDataSection("losses", data.gamesLost.ToString()));
                break;
            case PlayerAttribute.Ties:
                formData.Add(new MultipartFormDataSection("ties", data.gamesTied.ToString()));
                break;
            case PlayerAttribute.Forfeits:
                formData.Add(new MultipartFormDataSection("forfeits", data.gamesForfeit.ToString()));
                break;
            case PlayerAttribute.Currency:
                Debug.Log("saving currency data");
                formData.Add(new MultipartFormDataSection("currency", data.currentBalance.ToString()));
                break;
            case PlayerAttribute.TotalCurrencyEarned:
                formData.Add(new MultipartFormDataSection("totalcurrencyearned", data.totalEarnings.ToString()));
                break;
            case PlayerAttribute.LastTimeUpdated:
                formData.Add(new MultipartFormDataSection("lasttimeupdated", data.date.ToString()));
                break;
            case PlayerAttribute.GamesPlayed:
                formData.Add(new MultipartFormDataSection("gamesplayed", data.gamesPlayed.ToString()));
                break;
            case PlayerAttribute.RoundsPlayed:
                formData.Add(new MultipartFormDataSection("roundsplayed", data.accumulatedRoundsPlayed.ToString()));
                break;
            case PlayerAttribute.AccumulatedScore:
                formData.Add(new MultipartFormDataSection("accumulatedscore", data.accumulatedTotalScore.ToString()));
                break;
            case PlayerAttribute.CardsPurchased:
                formData.Add(new MultipartFormDataSection("cardspurchased", data.cardsPurchased.ToString()));
                break;
            case PlayerAttribute.TotalCardsOwned:
                formData.Add(new MultipartFormDataSection("totalcardsowned", data.cardsOwned.ToString()));
                break;
            case PlayerAttribute.shop:
                
                // The document must contain at least one /Player/Shop node; only the first one is
                // sent.
                XmlNodeList nodeStore = doc.SelectNodes("/Player/Shop");
                string xmlStringStore = nodeStore[0].OuterXml;
                // Each literal "&amp;quot;" in the serialized markup is turned into a plain double
                // quote, so "&amp;quot;x&amp;quot;" becomes "\"x\"".
                xmlStringStore = xmlStringStore.Replace("&amp;quot;", "\"");
                xmlStringStore = "<Player>" + xmlStringStore + "</Player>";
                byte[] xmlbytes = System.Text.Encoding.UTF8.GetBytes(xmlStringStore);
                formData.Add(new MultipartFormDataSection("playerstore", xmlbytes));
                break;
            case PlayerAttribute.deck:
                // Every /Player/Deck node is joined in document order; with no deck nodes, the
                // upload is just an empty Player element.
                XmlNodeList nodeDeck = doc.SelectNodes("/Player/Deck");
                Debug.Log("Document: " + doc.OuterXml);
                string xmlStringDecks = "";
                for(int i=0; i< nodeDeck.Count; i++)
                {
                    xmlStringDecks += nodeDeck[i].OuterXml;
                }
                xmlStringDecks = xmlStringDecks.Replace("&amp;quot;", "\"");
                xmlStringDecks = "<Player>" + xmlStringDecks + "</Player>";
                Debug.Log("xmlstringDecks: " + xmlStringDecks) ;
                byte[] xmlbytesDeck = System.Text.Encoding.UTF8.GetBytes(xmlStringDecks);
                formData.Add(new MultipartFormDataSection("playerdecks", xmlbytesDeck));
                break;
        }

        using var www = UnityWebRequest.Post("http://localhost/sqlconnect/savedata.php", formData);

        yield return www.SendWebRequest();

        // Only the exact reply "0" is success; anything else is logged as the error text.
        if (www.downloadHandler.text == "0")
        {
            Debug.Log("User updated successfully.");
        }
        else
        {
            Debug.Log("Update failed. Error #" + www.downloadHandler.text);
        }
    }

}
