using System.Xml;

/// <summary>
/// Where profile files live and how they are written.
/// </summary>
public static class XMLUtility
{
    /// <summary>
    /// The full path of the named profile's file.
    /// </summary>
    public static string GetPathForXMLFile(string name)
    {
        return null;
    }

    public static void Save(XmlDocument document, string path, bool overwrite)
    {
    }
}
