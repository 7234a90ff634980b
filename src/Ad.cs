/*
 * Describes one advertisement as AdData, either an image or a video, with its file, weight, run
 * dates, display count and link; Ad is an Image-bearing component that holds one such record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Ad : MonoBehaviour
{
    AdData data;
}

public class AdData
{
    public AdType type;
    public AdImageType imageType;
    public AdVideoType videoType;
    public string filename;
    public int weight;
    public DateTime startDate, endDate;
    public int numTimesDisplayed;
    public string URL;

    /// <summary>
    /// Image ads set videoType to NULL so that code filtering on type and imageType never confuses
    /// them with videos; URL is the link that ClickableAd opens on click.
    /// </summary>
    public AdData(AdImageType subType, string filename, int weight, DateTime startDate, DateTime endDate, int numTimesDisplayed, string URL)
    {
        this.type = AdType.Image;
        this.imageType = subType;
        this.videoType = AdVideoType.NULL;

        this.filename = filename;
        this.weight = weight;
        this.startDate = startDate;
        this.endDate = endDate;
        this.numTimesDisplayed = numTimesDisplayed;
        this.URL = URL;
    }

    /// <summary>
    /// Video ads take no link: URL is set to an empty string, so ClickableAd adds no click handler
    /// for them.
    /// </summary>
    public AdData(AdVideoType subType, string filename, int weight, DateTime startDate, DateTime endDate, int numTimesDisplayed)
    {
        this.type = AdType.Video;
        this.imageType = AdImageType.NULL;
        this.videoType = subType;

        this.filename = filename;
        this.weight = weight;
        this.startDate = startDate;
        this.endDate = endDate;
        this.numTimesDisplayed = numTimesDisplayed;
        this.URL = "";
    }
}
