using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The AI opponents' profiles, shipped with the game as StreamingAssets/~NAME.xml in the format of
/// the players' profile files. The file holds the bare name; the "~" marks the file as a simulated
/// player's, the name GameControl loads its deck by.
/// </summary>
public static class XMLAI
{
    /// <summary>
    /// The AI profile names, as XML.GetPlayerData and XML.LoadPlayerXML find them ("~AttackerBot").
    /// </summary>
    public static List<string> GetAINames()
    {
        List<string> names = new List<string>();
        foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "~*.xml"))
        {
            names.Add(Path.GetFileNameWithoutExtension(file));
        }
        names.Sort(System.StringComparer.Ordinal);
        return names;
    }
}
