/*
 * Fills the scene's ad slots with weighted-random image ads read from the XML ad list at Start.
 * RotateAds walks the four slot lists. For each slot, DisplayAds draws an entry of the matching
 * image type through GetAdImageData, loads its sprite from Resources under AdImages/ and hands
 * both to ClickableAd.InitializeAd. Later calls to RotateAds redraw each slot that has a matching
 * ad from the same list. Start also sets the static instance so other code can reach the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    public List<ClickableAd> largeImageObjects;
    public List<ClickableAd> mediumImageObjects;
    public List<ClickableAd> gameplayLogoImageObjects;
    public List<ClickableAd> setupLogoImageObjects;

    string AdImageResourceDirectory = "AdImages/";
    string AdVideoResourceDirectory = "AdVideos/";

    List<AdData> ads;

    public static AdManager instance;


    void Start()
    {
        instance = this;
        ads = XMLAdvertising.GetAdEntries();

        RotateAds();
    }

    public void RotateAds()
    {
        DisplayAds(largeImageObjects, AdImageType.GameBoardLarge);
        DisplayAds(mediumImageObjects, AdImageType.GameBoardMedium);
        DisplayAds(setupLogoImageObjects, AdImageType.SetupLogo);
        DisplayAds(gameplayLogoImageObjects, AdImageType.GameBoardLogo);

    }

    void DisplayAds(List<ClickableAd> adObjectList, AdImageType imageType)
    {
        foreach (ClickableAd ad in adObjectList)
        {
            AdData data = GetAdImageData(imageType);
            // When no ad of this type exists, the slot is skipped and keeps its current sprite and
            // click handler.
            if (data == null)
            {
                continue;
            }

            ad.InitializeAd(data, GetAdImage(data.filename));
        }
    }

    /// <summary>
    /// Weighted draw: each matching ad's index is added once per unit of weight. For example,
    /// matches at index 0 with weight 2 and index 3 with weight 1 give [0,0,3], so index 0 wins two
    /// times in three. A weight of zero or below adds nothing, so such an ad is never drawn.
    /// Returns null when the list is empty or nothing matches.
    /// </summary>
    private AdData GetAdImageData(AdImageType imageType)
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

            if (data.type == AdType.Image && data.imageType == imageType)
            {
                for (int j = 0; j < data.weight; j++)
                {
                    weightedChance.Add(i);
                }
            }
        }

        if (weightedChance.Count == 0)
        {
            return null;
        }

        // The integer Random.Range excludes its upper bound, so index always falls inside
        // weightedChance.
        int index = UnityEngine.Random.Range(0, weightedChance.Count);
        int weightedChanceIndex = weightedChance[index];

        return ads[weightedChanceIndex];
    }


    private Sprite GetAdImage(string filename)
    {
        return Resources.Load<Sprite>(AdImageResourceDirectory + filename);
    }

}
