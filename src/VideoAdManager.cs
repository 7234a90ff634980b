using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Plays video advertisements, drawn by weight from the ad catalogue. The first one initialized is
/// kept over scene loads, together with its child adMenu, the main menu's bonus window.
/// </summary>
public class VideoAdManager : MonoBehaviour
{
    public static VideoAdManager instance;

    public VideoPlayer videoPlayer;
    /// <summary>
    /// The main menu's bonus window; a child of this object so it persists with it.
    /// </summary>
    public GameObject adMenu;

    private string AdVideoResourceDirectory = "AdVideos/";

    private List<AdData> videoAds;

    /// <summary>
    /// Becomes the single instance kept over scene loads, or destroys itself when one already
    /// exists, and loads the video entries of the ad catalogue.
    /// </summary>
    public void Initialize()
    {
        if (instance == null || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        videoAds = new List<AdData>();
        foreach (AdData ad in XMLAdvertising.GetAdEntries())
        {
            if (ad.type == AdType.Video)
            {
                videoAds.Add(ad);
            }
        }
    }

    /// <summary>
    /// Plays a video of that type and reports true through onLockChanged when it starts and false
    /// when it has stopped. With no video of that type it reports false at once, so a caller
    /// waiting for false never hangs.
    /// </summary>
    public IEnumerator PlayVideo(AdVideoType type, System.Action<bool> onLockChanged)
    {
        // A copy that destroyed itself in Initialize plays through the kept instance.
        VideoAdManager manager = instance != null ? instance : this;
        AdData ad = manager.GetAdVideoData(type);
        if (ad == null || manager.videoPlayer == null)
        {
            Debug.LogWarning("No video ad to play for: " + type.ToString());
            onLockChanged(false);
            yield break;
        }

        VideoPlayer player = manager.videoPlayer;
        player.clip = Resources.Load<VideoClip>(AdVideoResourceDirectory + ad.filename);
        AudioSource audioSource = player.GetTargetAudioSource(0);
        if (audioSource != null && CTD.Settings.instance != null)
        {
            audioSource.volume = CTD.Settings.instance.volumeBGM;
        }
        player.Play();
        onLockChanged(true);

        yield return null;
        yield return new WaitWhile(() => player.isPlaying);

        onLockChanged(false);
    }

    /// <summary>
    /// Draws an entry of that type; an entry of weight 5 is five times as likely as one of weight
    /// 1. Null when there is none.
    /// </summary>
    private AdData GetAdVideoData(AdVideoType type)
    {
        if (videoAds == null)
        {
            return null;
        }

        List<int> weightedChance = new List<int>();
        for (int i = 0; i < videoAds.Count; i++)
        {
            if (videoAds[i].videoType == type)
            {
                for (int j = 0; j < videoAds[i].weight; j++)
                {
                    weightedChance.Add(i);
                }
            }
        }

        if (weightedChance.Count == 0)
        {
            return null;
        }

        int index = Random.Range(0, weightedChance.Count);
        return videoAds[weightedChance[index]];
    }
}
