/*
 * Signs a player in. It posts the username and password to the login script. If the reply contains
 * '~', it rebuilds a PlayerData from the reply and passes it to the profile manager, the local XML
 * writers and the login-success listeners. The reply holds a colour before the '~' and a
 * comma-separated list after it. Positions 0–10 of that list fill the stats, and the last two
 * fields carry the store and deck markup. Any other reply is a failed login.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System.Text;
using System.Xml;
using System;

public class Login : MonoBehaviour
{

    public GameObject container;
    public TMP_InputField username, password;
    public Button submitButton;

    public void CallLogin()
    {
        StartCoroutine(PlayerLogin());
    }

    IEnumerator PlayerLogin()
    {
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        formData.Add(new MultipartFormDataSection("username", username.text));
        formData.Add(new MultipartFormDataSection("password", password.text));

        using var www = UnityWebRequest.Post("http://localhost/sqlconnect/login.php", formData);

        // wait for this to finish
        yield return www.SendWebRequest();

        // Success is judged only by the reply containing a '~' separator; the server sends no
        // other status.
        if (www.downloadHandler.text.Contains("~"))
        {
            Debug.Log("User downloaded successfully");
            Debug.Log("data: " + www.downloadHandler.text);
            byte[] data = www.downloadHandler.data;
            DBManager.username = username.text;
            string[] stringdata = System.Text.Encoding.UTF8.GetString(data).Split('~');
            // Every Int32.Parse and DateTime.Parse below throws on a malformed field, which ends
            // the coroutine before any listener is told of success or failure.
            string[] statdata = stringdata[1].Split(',');

            PlayerData newData = new PlayerData();
            newData.name = username.text;
            // The colour text is expected in the RGBA(...) form that Registration sends, which
            // ColorRebuild reads back.
            newData.color = ColorRebuild(stringdata[0]) ;
            newData.UpdateGamesWon(Int32.Parse(statdata[0]));
            newData.UpdateGamesLost(Int32.Parse(statdata[1]));
            newData.UpdateGamesTied(Int32.Parse(statdata[2]));
            newData.UpdateGamesForfeit(Int32.Parse(statdata[3]));
            newData.UpdateCurrency(Int32.Parse(statdata[4]));
            newData.totalEarnings= Int32.Parse(statdata[5]);
            newData.date = DateTime.Parse(statdata[6]);
            newData.gamesPlayed = Int32.Parse(statdata[7]);
            newData.accumulatedRoundsPlayed = Int32.Parse(statdata[8]);
            newData.accumulatedTotalScore = Int32.Parse(statdata[9]);
            newData.UpdateCardsPurchased(Int32.Parse(statdata[10]));

            // The sign-in event fires first, then the profile manager takes the new data, and only
            // then is the database XML written from it.
            ProfileManager.onProfileSignedIn.Invoke(username.text);
            ProfileManager.instance.OnProfileSignIn(newData);
            ProfileWriter.CreateXMLForDatabase(newData);

            string decks = statdata[statdata.Length - 1];
            string playerstore = statdata[statdata.Length - 2];
            // Each markup field loses 8 leading and 9 trailing characters, so a 30-character field
            // keeps the 13 in the middle; a field shorter than 17 characters throws.
            decks = decks.Remove(0, 8);
            decks = decks.Remove(decks.Length - 9, 9);
            playerstore = playerstore.Remove(0, 8);
            playerstore = playerstore.Remove(playerstore.Length - 9, 9);

            
            Debug.Log(ProfileManager.instance.GetCurrentPlayer().name);
            Debug.Log(decks);
            XML.CreateLocalPlayerOnLogin(newData, decks, playerstore);

            ProfileManager.instance.AddPlayer(username.text, newData);
            CTD.ProfileReader.onAccountLoginSucceeded?.Invoke(newData);

        }
        else
        {
            Debug.Log("User login failed. Error #" + www.downloadHandler.text);
            CTD.ProfileReader.onAccountLoginFailed?.Invoke(username.text);
        }
    }


    /// <summary>
    /// Treats the last comma-separated field of a reply as XML and parses it; LoadXml throws
    /// XmlException if that field is not well-formed.
    /// </summary>
    public XmlDocument XMLRebuild(byte[] data)
    {
        string []stringData = System.Text.Encoding.UTF8.GetString(data).Split(',');
        string xml = stringData[stringData.Length - 1];

        Debug.Log(xml);
        XmlDocument document = new XmlDocument();

        document.LoadXml(xml);

        return document;
    }

   /// <summary>
   /// Reads Unity's Color.ToString form. For example, "RGBA(1.000, 0.500, 0.000, 1.000)" loses
   /// "RGBA(" and ")", splits on commas into four floats (leading spaces are allowed by
   /// float.Parse) and is returned as a Vector4 that converts to Color.
   /// </summary>
   public Color ColorRebuild(string colorString)
    {
        colorString = colorString.Remove(0, 5);
        colorString = colorString.Remove(colorString.Length-1, 1);

        string[] splitColor = colorString.Split(',');

        float r = float.Parse(splitColor[0]);
        float g = float.Parse(splitColor[1]);
        float b = float.Parse(splitColor[2]);
        float a = float.Parse(splitColor[3]);
        return new Vector4(r, g, b, a);
    }

    
    public void VerifyInputs()
    {
        // The button is enabled only with a username of at least 5 characters and a password of at
        // least 6; meant to run on input changes.
        submitButton.interactable = (username.text.Length >= 5 && password.text.Length >= 6);
    }
    
}
