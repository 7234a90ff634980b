/*
 * Creates an account. It builds a PlayerData from the form and chosen colour, serializes starter
 * shop and deck documents, and posts them with the credentials to the register script. A reply of
 * exactly "0" means success: the fields are cleared, the profile creation window closes and a
 * local player is created with the default mascot. The matching-password check in Register repeats
 * the rule VerifyInputs uses to enable the submit button.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System.Text;
using System;

public class Registration : MonoBehaviour
{

    public TMP_InputField username, password, verifyPassword;
    public Image chosenColor;
    public ColorPicker colorPicker;
    public Button submitButton;

    void Start()
    {
        // The chosen colour shows, and registers, the colour the palette holds.
        chosenColor.color = colorPicker.currentColor;
        colorPicker.onColorChanged += color => chosenColor.color = color;
    }

    public void CallRegister()
    {
       
        StartCoroutine(Register());
    }

    IEnumerator Register()
    {
        PlayerData playerdata = new PlayerData();
            playerdata.name = username.text;
            playerdata.color = chosenColor.color;
            playerdata.date = DateTime.Now;
            Debug.Log("Begin Register");
            // The shop and deck documents are built from the new PlayerData, then their OuterXml
            // is turned into UTF-8 bytes by ConvertXML for upload.
            byte[] storeDoc = ConvertXML(XML.CreateXMLFileForDatabase(playerdata, "shop").OuterXml);
            byte[] deckDoc = ConvertXML(XML.CreateXMLFileForDatabase(playerdata, "deck").OuterXml);

            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormDataSection("username", username.text));
            formData.Add(new MultipartFormDataSection("password", password.text));
            // The colour goes as Color.ToString text, the form Login.ColorRebuild parses back at
            // sign-in.
            formData.Add(new MultipartFormDataSection("color", playerdata.color.ToString()));
            // The date is sent as DateTime.ToString text, which Login later reads with
            // DateTime.Parse.
            formData.Add(new MultipartFormDataSection("lasttimeupdated", playerdata.date.ToString()));
            formData.Add(new MultipartFormDataSection("playerstore", storeDoc));
            formData.Add(new MultipartFormDataSection("playerdecks", deckDoc));

        // A password mismatch ends the coroutine silently, with no request sent and nothing
        // logged.
        if (password.text != verifyPassword.text)
        {
                yield break;
           
        }


            // Post the URL to the site and create a download object to get the result.
            using var www = UnityWebRequest.Post("http://localhost/sqlconnect/register.php", formData);


            yield return www.SendWebRequest();
            Debug.Log(www.downloadHandler.text);
            // Only the exact reply "0" counts as success; any other text is logged as the error
            // code, and the fields stay filled.
            if (www.downloadHandler.text == "0")
            {

                Debug.Log("User created successfully.");
                username.text = "";
                password.text = "";
                verifyPassword.text = "";
               
                              
                ProfileManager.instance.createProfileWindow.SetActive(false);
                XML.CreateLocalPlayer(playerdata.name, playerdata.color, 0, false, "Mascot2.0"); //default 2.0 mascot
            }
            else
            {
                Debug.Log("user creation failed. Error #" + www.downloadHandler.text);
            }

        
    }

    public byte[] ConvertXML(string XMLdocument)
    {
        return System.Text.Encoding.UTF8.GetBytes(XMLdocument);
    }

 
    public void VerifyInputs()
    {
        // Same length rules as Login, plus the two password fields must match.
        submitButton.interactable = ((username.text.Length >= 5 && password.text.Length >= 6) && password.text == verifyPassword.text);
    }
    
}
