/*
 * A boot scene script that waits 0.2 seconds after Start and then loads the scene that EnumHelper
 * maps to SceneType.SplashIntro.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameSplashBoot : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        
        StartCoroutine(Transition());
    }
    IEnumerator Transition(){

        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.SplashIntro));
    }

}
