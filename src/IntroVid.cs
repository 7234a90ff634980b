using UnityEngine;
using System.Collections;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using System.IO;

public class IntroVid : MonoBehaviour
{

    
   /// <summary>
   /// With the defaults the sequence lasts about 0.3 + 8 + 15 = 23.3 seconds before the next scene
   /// loads.
   /// </summary>
   public float startTime = .3f;
   public float endTime = 8f;
   public GameObject introVid;
   public GameObject AdVid;
   public string  sceneToLoad = "GameSplashOutro";
    // Use this for initialization
    void Start()
    {

        StartCoroutine(StartIntroEnum());
    

    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene(sceneToLoad);
    }

    IEnumerator StartIntroEnum()
    {
        

        // On WebGL both players switch from clips to StreamingAssets files and take the background
        // music volume.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            //if in webGL, load the video from external storage and set its source
            introVid.GetComponent<VideoPlayer>().clip = null;
            introVid.GetComponent<VideoPlayer>().url = Path.Combine(Application.streamingAssetsPath, "RENDANORIntroFinalHD.mp4");
            introVid.GetComponent<VideoPlayer>().GetTargetAudioSource(0).volume = CTD.Settings.instance.volumeBGM;
            AdVid.GetComponent<VideoPlayer>().clip = null;
            AdVid.GetComponent<VideoPlayer>().url = Path.Combine(Application.streamingAssetsPath, "LANVEVEX 15secs.mp4");
            AdVid.GetComponent<VideoPlayer>().GetTargetAudioSource(0).volume = CTD.Settings.instance.volumeBGM;
        }

        yield return new WaitForSeconds(startTime);
        //give a delay before playing the video and then turning it off after playing it a sec
        introVid.GetComponent<VideoPlayer>().Play();
        yield return new WaitForSeconds(endTime);
        introVid.GetComponent<VideoPlayer>().enabled = false;
        AdVid.GetComponent<VideoPlayer>().Play();
        // The wait is a fixed 15 seconds and is not read from the clip's length.
        yield return new WaitForSeconds(15);
        AdVid.SetActive(false);
        LoadMainMenu();

    }
}
