using System;
using System.Xml;
using System.Collections.Generic;

namespace CTD
{
    public class ProfileReader
    {
        /// <summary>
        /// Raised only when a profile loads with the expected name; never raised when a corrupted
        /// save is rebuilt.
        /// </summary>
        public static Action<PlayerData> onAccountLoginSucceeded;
        public static Action<string> onAccountLoginFailed;
       
        public static List<string> GetAIProfileNames()
        {
            return XMLAI.GetAINames();
        }

        //Local

        /// <summary>
        /// Returns profile data for the local player. Returns null if the saved profile was corrupted and had to be replaced.
        /// </summary>
        public static PlayerData LoadLocalProfile()
        {
            PlayerData playerData = null;
            string username = "LocalPlayer";
            // LoadLocalXML runs the same name check and rebuilds once, so the check below only
            // fires if the name still differs after that rebuild.
            playerData = XML.GetPlayerData(LoadLocalXML(username));

            if(username != playerData.name) { //Use this to check if data is corrupted
                // The rebuilt profile is signed in inside ReplaceGlitchedPlayerData, but callers
                // still get null here.
                playerData = ReplaceGlitchedPlayerData(playerData);
                return null;
            }

            if(onAccountLoginSucceeded != null) {
                onAccountLoginSucceeded(playerData);
            }

            return playerData;
        }

        
        /// <summary>
        /// Takes backup data from a bad profile, creates a new profile, imports the backup data into the new profile, and returns the new profile.
        /// </summary>
        static PlayerData ReplaceGlitchedPlayerData(PlayerData glitchedPlayerData) {
            
            // LoadLocalXML calls back into this method when the names differ, so the new profile
            // must carry the name LocalPlayer or the two keep calling each other.
            ProfileWriter.CreateOfflineProfile(true);
            PlayerData newPlayerData = XML.GetPlayerData(LoadLocalXML("LocalPlayer"));
            // The new profile is read back from disk and signed in before the old counters are
            // copied onto it.
            ProfileManager.instance.OnProfileSignIn(newPlayerData);

            //restore data from glitched disk
            newPlayerData.UpdateCurrency(glitchedPlayerData.totalEarnings + 5000); //tack on an extra bonus to encourage this as a work around
            newPlayerData.UpdateAccumulatedScore(glitchedPlayerData.accumulatedTotalScore);
            newPlayerData.UpdateGamesPlayed(glitchedPlayerData.gamesPlayed);
            newPlayerData.UpdateGamesWon(glitchedPlayerData.gamesWon);
            newPlayerData.UpdateGamesTied(glitchedPlayerData.gamesTied);
            // Despite the variable name, this is the loss count: 10 played, 4 won, 1 tied gives 5
            // lost.
            int totalGamesWon = newPlayerData.gamesPlayed - (newPlayerData.gamesWon + newPlayerData.gamesTied);
            newPlayerData.UpdateGamesLost(totalGamesWon);
            newPlayerData.UpdateRoundsPlayed(glitchedPlayerData.accumulatedRoundsPlayed);

            return newPlayerData;
        }

        /// <summary>
        /// Returns profile data for the local player when offline, otherwise for the named player.
        /// </summary>
        public static PlayerData LoadProfile(string playerName, string encryptedPassword = null)
        {
            if (!Settings.instance.isPlayingOnline)
            {
                // Called for its side effect of creating or repairing the save file before it is
                // read by name below; offline always reads LocalPlayer, whatever playerName is.
                LoadLocalXML("LocalPlayer");
                return XML.GetPlayerData("LocalPlayer");
            }
            else
            {
                LoadLocalXML(playerName);
                return XML.GetPlayerData(playerName);
            }
        }

        public static PlayerData GetAIProfileData(string name)
        {
            return XML.GetPlayerData(name);
        }

        public static XmlDocument LoadXMLFromDatabase(PlayerData playerData)
        {
            

            return null;
        }

       

        /// <summary>
        /// Checks the local directory for a saved xml file. If no file is found, an offline account is created for that user.
        /// </summary>
        public static XmlDocument LoadLocalXML(string playerName)
        {
            XmlDocument xml = XML.LoadPlayerXML(playerName);

            if (xml == null)
            {
                // A missing file always produces an offline profile, whatever playerName is.
                ProfileWriter.CreateOfflineProfile(false);
                xml = XML.LoadPlayerXML(playerName);
            }
            else
            {
                PlayerData playerData = XML.GetPlayerData(xml);
                if(playerName != playerData.name) { //Use this to check if data is corrupted
                    playerData = ReplaceGlitchedPlayerData(playerData);
                    xml = XML.LoadPlayerXML(playerName);
                }

                

            }
            return xml;
        }
    }
}
