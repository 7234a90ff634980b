/*
 * Test harness for the weighted ad draw. On Start it calls XMLAdvertising.CreateAdXML, adds six
 * fixed entries and reads them back. Every 0.2 seconds it then draws one large and one medium
 * image ad. Each draw is logged with how often that ad has been picked compared with the number of
 * refreshes so far.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdTester : MonoBehaviour
{

    string AdImageResourceDirectory = "AdImages/";
    string AdVideoResourceDirectory = "AdVideos/";

    public Image largeImage;
    public Image mediumImage;

    List<AdData> ads;

    int refreshCounter;

    /// <summary>
    /// Per-ad pick counts, keyed by the AdData object itself; AdData has no equality override, so
    /// two entries with the same filename count separately.
    /// </summary>
    Dictionary<AdData, int> adCounter;

    // Use this for initialization
    void Start()
    {
        System.DateTime date = System.DateTime.Now;

        XMLAdvertising.CreateAdXML();
        // Every entry starts now, ends 100 years later, has weight 1 and zero displays, so each
        // image type has exactly one candidate.
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardLarge, "RENDANOR_Ad-Promo", 1, date, date.AddYears(100), 0, "http://sponsor.example"));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardMedium, "RENDANOR_Ad-Promo2", 1, date, date.AddYears(100), 0, "http://sponsor.example"));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.SetupLogo, "RENDANOR_XLarge_Logo", 1, date, date.AddYears(100), 0, "http://sponsor.example"));
        XMLAdvertising.CreateAdEntry(new AdData(AdImageType.GameBoardLogo, "RENDANOR_Medium_Logo", 1, date, date.AddYears(100), 0, "http://sponsor.example"));
        // The two video entries are stored, but GetImageAdvertisement only counts image ads, so
        // they are never drawn here.
        XMLAdvertising.CreateAdEntry(new AdData(AdVideoType.CommercialMedium, "SYVETO_15sec", 1, date, date.AddYears(100), 0));
        XMLAdvertising.CreateAdEntry(new AdData(AdVideoType.IncentiveLong, "SYVETO_15sec", 1, date, date.AddYears(100), 0));

        ads = XMLAdvertising.GetAdEntries();
        adCounter = new Dictionary<AdData, int>();
        // InvokeRepeating finds SetAds by its name string, so renaming the method stops the
        // refresh without a compile error.
        InvokeRepeating("SetAds", 0f, .2f);
    }

    void SetAds()
    {
        // The counter goes up once per tick while two ads are drawn per tick. With one ad per
        // type, each ad's ratio stays 1, e.g. 10 / 10 after ten ticks.
        refreshCounter++;

        Debug.Log("Setting on refresh #: " + refreshCounter.ToString());
        largeImage.sprite = GetImageAdvertisement(AdImageType.GameBoardLarge);
        mediumImage.sprite = GetImageAdvertisement(AdImageType.GameBoardMedium);
    }


    /// <summary>
    /// Uses the same weight expansion as AdManager.GetAdImageData, then records the pick in
    /// adCounter before loading its sprite.
    /// </summary>
    public Sprite GetImageAdvertisement(AdImageType adType)
    {
        List<int> weightedChance = new List<int>();

        if (ads == null || ads.Count == 0)
        {
            Debug.LogError("No ads to parse. Returning.");
            return null;
        }

        //Add the index of each ad to the list of entries depending on their weight.
        //ex: The index i matching an ad with a weight of 5 would be added 5 times to the list.
        for (int i = 0; i < ads.Count; i++)
        {
            AdData data = ads[i];

            if (data.type == AdType.Image && data.imageType == adType)
            {
                for (int j = 0; j < data.weight; j++)
                {
                    weightedChance.Add(i);
                }
            }
        }




        int index = UnityEngine.Random.Range(0, weightedChance.Count);
        int weightedChanceIndex = weightedChance[index];
        AdData ad = ads[weightedChanceIndex];

        // The first pick of an ad adds it at zero so the increment below always finds a key.
        if (!adCounter.ContainsKey(ad))
        {
            adCounter.Add(ad, 0);
        }

        adCounter[ad] += 1;

        Debug.Log("Selected ad: " + ad.filename + " || Displayed: " + adCounter[ad].ToString() + " / " + refreshCounter.ToString() + " ( " + ((float)adCounter[ad] / (float)refreshCounter).ToString() + ")");

        return GetAdImage(ad.filename);
    }

    private Sprite GetAdImage(string filename)
    {
        return Resources.Load<Sprite>(AdImageResourceDirectory + filename);
    }


}
