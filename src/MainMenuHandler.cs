/*
 * Splash sequence: each logo except the last fades in and then out in turn, and the last only
 * fades in before the start button and particles appear. The fades are queued as coroutines and
 * run one at a time by RunCoroutines. It waits on the shared isLocked flag, which every fade
 * clears when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour
{
    public List<Image> logos;

    [UnityEngine.Range(0.1f, 5)]
    private float timeDelay = 2;

    private Queue<IEnumerator> splash = new();
    private Color whiteNoAlpha = new(1, 1, 1, 0);

    private bool isLocked = false;

    public ParticleSystem ps;
    public Button startGame;

    public VideoAdManager videoAdManager;
    private void Start()
    {
        foreach(Image image in logos)
        {
            image.color = new Color( image.color.r, image.color.g, image.color.b, 0 );
        }
        // With three logos the queue is FadeIn(0), FadeOut(0), FadeIn(1), FadeOut(1),
        // StartGame(2). A single logo queues only StartGame, and an empty list queues nothing.
        for ( int i = 0; i < logos.Count; i++ )
        {
            if(i < logos.Count - 1)
            {
                Image image = logos[i];
                splash.Enqueue( FadeIn( image ) );
                splash.Enqueue( FadeOut( image ) );
            }
            else
            {
                splash.Enqueue( StartGame( logos[i] ) );
            }
        }

        startGame.onClick.AddListener( () =>
        {
            SceneManager.LoadScene( EnumHelper.GetSceneNameFromEnum( SceneType.MainMenu ) );
        } );

        StartCoroutine( RunCoroutines() );
    }

    private void SetCoroutineLock( bool isLocked )
    {
        this.isLocked = isLocked;
    }

    private IEnumerator RunCoroutines()
    {
        while( splash.Count > 0 )
        {
            // The lock is set before each step starts, so the wait below cannot pass until that
            // step clears it.
            isLocked = true;
            IEnumerator coroutine = splash.Dequeue();
            StartCoroutine( coroutine );
            yield return new WaitUntil( () => !isLocked );
        }

        yield return null;
    }

    private IEnumerator FadeIn(Image image)
    {
        float t = 0;
        // Color.Lerp clamps t to the 0–1 range, so alpha reaches exactly 1 and the loop ends; with
        // timeDelay at 2, the fade takes about two seconds.
        while(image.color.a != 1)
        {
            image.color = Color.Lerp( whiteNoAlpha, Color.white, t );
            t += Time.deltaTime / timeDelay;
            yield return null;
        }

        isLocked = false;
        yield return null;
    }
    private IEnumerator FadeOut( Image image )
    {
        float t = 0;
        while ( image.color.a != 0 )
        {
            image.color = Color.Lerp( Color.white, whiteNoAlpha, t );
            t += Time.deltaTime / timeDelay;
            yield return null;
        }

        isLocked = false;
        yield return null;
    }

    private IEnumerator StartGame(Image image)
    {
        // The nested FadeIn clears the same lock that RunCoroutines set, releasing this wait and
        // the queue together.
        StartCoroutine( FadeIn(image) );

        yield return new WaitUntil( () => !isLocked );
        startGame.gameObject.SetActive( true );
        ps.Play();
    }
}
