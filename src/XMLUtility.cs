using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Where profile files live and how they are written.
/// </summary>
public static class XMLUtility
{
    /// <summary>
    /// The full path of the named profile's file, in the persistent data folder.
    /// </summary>
    public static string GetPathForXMLFile(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".xml");
    }

    /// <summary>
    /// Writes the document to the path; without overwrite an existing file is kept.
    /// </summary>
    public static void Save(XmlDocument document, string path, bool overwrite)
    {
        if (overwrite || !File.Exists(path))
        {
            document.Save(path);
        }
    }
}
