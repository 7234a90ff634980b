using UnityEngine;
using UnityEngine.SceneManagement;

public class TempSplashVideoHandler : MonoBehaviour
{
    public VideoAdManager videoAdManager;
    /// <summary>
    /// Starts true so the wait in PlayIntroVideo holds until the video callback passes false.
    /// </summary>
    private bool isLocked = true;
    private void Start()
    {
        // Runs before the intro coroutine starts, which needs the manager initialized first.
        videoAdManager.Initialize();
        StartCoroutine(PlayIntroVideo());
    }

    private System.Collections.IEnumerator PlayIntroVideo()
    {
        StartCoroutine(videoAdManager.PlayVideo(AdVideoType.Intro, SetCoroutineLock));
        // Resumes only after SetCoroutineLock receives false; if it never does, the outro never
        // loads.
        yield return new WaitUntil(() => isLocked == false);
        PlaySplashOutro();
    }

    private void SetCoroutineLock(bool isLocked)
    {
        this.isLocked = isLocked;
    }

    private void PlaySplashOutro()
    {
        // Loads in the default single mode, replacing the current scene.
        SceneManager.LoadSceneAsync(EnumHelper.GetSceneNameFromEnum(SceneType.SplashOutro));
    }
}
