/*
 * A persistent singleton that reports ad views and clicks to the ad statistics scripts. Each
 * report is a coroutine that posts the ad's filename as the adname field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WWWQuery : MonoBehaviour
{
    public static WWWQuery instance;

    void Awake()
    {
        // The first instance is kept across scene loads; any later copy, for example from
        // reloading the scene that holds it, destroys its whole GameObject.
        if(instance == null || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(this);
        } else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Started by ClickableAd through StartCoroutine. The final bool is only yielded as a value,
    /// which the caller does not read, and a failure is just logged.
    /// </summary>
    public IEnumerator UpdateAdViewData(AdData data)
    {
        string URL = "http://game-server.example/updateAdViews.php";
        Dictionary<PostParam, string> formParameters = new Dictionary<PostParam, string> { { PostParam.adName, data.filename } };

        using WWW www = WWWUtility.GetWWW(formParameters, URL);

        yield return www;

        if(!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error updating ad data in database.");
            yield return false;
            yield break;
        }

        yield return true;
    }

    /// <summary>
    /// Same flow as UpdateAdViewData, posted to the click-count script instead.
    /// </summary>
    public IEnumerator UpdateAdClickData(AdData data)
    {
        string URL = "http://game-server.example/updateAdClicks.php";
        Dictionary<PostParam, string> formParameters = new Dictionary<PostParam, string> { { PostParam.adName, data.filename } };

        using WWW www = WWWUtility.GetWWW(formParameters, URL);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error updating ad data in database.");
            yield return false;
            yield break;
        }

        yield return true;
    }
}
