using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The ad catalogue, a data file shipped with the game as StreamingAssets/Ads.xml:
/// an &lt;Ads&gt; root holding one &lt;Ad&gt; per advertisement, whose child elements are named
/// after the AdData fields (type, imageType, videoType, filename, weight, startDate, endDate,
/// numTimesDisplayed, URL). Enums are stored by member name, numbers in the invariant culture and
/// dates in the round-trip form ("o"), so the file reads the same in every culture.
/// </summary>
public static class XMLAdvertising
{
    private const string FileName = "Ads.xml";
    private const string RootElement = "Ads";
    private const string AdElement = "Ad";

    private static string FilePath
    {
        get { return Path.Combine(Application.streamingAssetsPath, FileName); }
    }

    /// <summary>
    /// Writes a new, empty catalogue over any existing one.
    /// </summary>
    public static void CreateAdXML()
    {
        SaveDocument(NewDocument());
    }

    /// <summary>
    /// Appends one entry to the catalogue, starting a new catalogue if there is none.
    /// </summary>
    public static void CreateAdEntry(AdData data)
    {
        XmlDocument document = File.Exists(FilePath) ? LoadDocument() : NewDocument();

        XmlElement ad = document.CreateElement(AdElement);
        AddField(ad, "type", data.type.ToString());
        AddField(ad, "imageType", data.imageType.ToString());
        AddField(ad, "videoType", data.videoType.ToString());
        AddField(ad, "filename", data.filename);
        AddField(ad, "weight", data.weight.ToString(CultureInfo.InvariantCulture));
        AddField(ad, "startDate", data.startDate.ToString("o", CultureInfo.InvariantCulture));
        AddField(ad, "endDate", data.endDate.ToString("o", CultureInfo.InvariantCulture));
        AddField(ad, "numTimesDisplayed", data.numTimesDisplayed.ToString(CultureInfo.InvariantCulture));
        AddField(ad, "URL", data.URL);
        document.DocumentElement.AppendChild(ad);

        SaveDocument(document);
    }

    /// <summary>
    /// Reads every entry of the catalogue; an empty list when there is no catalogue.
    /// </summary>
    public static List<AdData> GetAdEntries()
    {
        List<AdData> entries = new List<AdData>();
        if (!File.Exists(FilePath))
        {
            Debug.LogWarning("No ad catalogue at: " + FilePath);
            return entries;
        }

        foreach (XmlNode node in LoadDocument().DocumentElement.SelectNodes(AdElement))
        {
            AdType type = (AdType)Enum.Parse(typeof(AdType), GetField(node, "type"));
            string filename = GetField(node, "filename");
            int weight = int.Parse(GetField(node, "weight"), CultureInfo.InvariantCulture);
            DateTime startDate = ParseDate(GetField(node, "startDate"));
            DateTime endDate = ParseDate(GetField(node, "endDate"));
            int numTimesDisplayed = int.Parse(GetField(node, "numTimesDisplayed"), CultureInfo.InvariantCulture);

            if (type == AdType.Image)
            {
                AdImageType imageType = (AdImageType)Enum.Parse(typeof(AdImageType), GetField(node, "imageType"));
                entries.Add(new AdData(imageType, filename, weight, startDate, endDate, numTimesDisplayed, GetField(node, "URL")));
            }
            else
            {
                AdVideoType videoType = (AdVideoType)Enum.Parse(typeof(AdVideoType), GetField(node, "videoType"));
                entries.Add(new AdData(videoType, filename, weight, startDate, endDate, numTimesDisplayed));
            }
        }
        return entries;
    }

    private static XmlDocument NewDocument()
    {
        XmlDocument document = new XmlDocument();
        document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
        document.AppendChild(document.CreateElement(RootElement));
        return document;
    }

    private static XmlDocument LoadDocument()
    {
        XmlDocument document = new XmlDocument();
        document.Load(FilePath);
        return document;
    }

    private static void SaveDocument(XmlDocument document)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        document.Save(FilePath);
    }

    private static void AddField(XmlElement ad, string field, string value)
    {
        XmlElement element = ad.OwnerDocument.CreateElement(field);
        // An empty value stays an empty element, written as <URL />.
        if (!string.IsNullOrEmpty(value))
        {
            element.InnerText = value;
        }
        ad.AppendChild(element);
    }

    private static string GetField(XmlNode ad, string field)
    {
        XmlNode element = ad.SelectSingleNode(field);
        return element == null ? "" : element.InnerText;
    }

    private static DateTime ParseDate(string text)
    {
        return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }
}
