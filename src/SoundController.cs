using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CTD;
using UnityEngine.SceneManagement;

/**
 * This class is responsible for managing all game audio
 * It uses a generic "speaker" clip to play all SFX in the game
 * A "musicSpeaker is tied to a source object to output ambient and BGM sound effects
 * */
public class SoundController : MonoBehaviour
{
    //Core AudioSource references
    private AudioSource videoSpeaker;
    private AudioSource musicSpeaker;

    //Available speakers and used speakers
    private Queue<AudioSource> availableSpeakers;
    private List<AudioSource> playingSpeakers;

    //Global reference for controller object
    public static SoundController instance;

    //Added value for main audio source
    private float musicSpeakerOutputModifier = 0.2f;

    //Volume step per frame while fading
    private const float FadeSpeed = 0.05f;

    //Flags
    private AudioType currentBGMType;
    private bool fading;

    //Setup initial values
    private void Start()
    {
        //Confirm Singleton
        if (instance == null || instance == this)
        {
            // The first instance to run Start keeps the role and survives scene loads, so music
            // carries across screens.
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            // A duplicate from a reloaded scene removes itself and returns before adding speakers
            // or subscribing to events.
            Destroy(gameObject);
            return;
        }

        //Initialize audio sources
        availableSpeakers = new Queue<AudioSource>();
        playingSpeakers = new List<AudioSource>();

        //Create music speakers
        videoSpeaker = gameObject.AddComponent<AudioSource>();
        videoSpeaker.loop = false;

        musicSpeaker = gameObject.AddComponent<AudioSource>();
        musicSpeaker.loop = true;

        // Create sfx speakers
        int AUDIOSPEAKERS = 1;
        // Only one SFX speaker exists, so a second PlaySFX while one is still playing is dropped
        // rather than queued.
        for (int i = 0; i < AUDIOSPEAKERS; i++)
            availableSpeakers.Enqueue(gameObject.AddComponent<AudioSource>());


        //Setup callbacks
        Settings.onMusicVolumeChanged += ModifyBGMSpeakerVolume;
        Settings.onSFXVolumeChanged += ModifySFXSpeakerVolumes;

        //Initial callbacks for sound manger start
        ModifyBGMSpeakerVolume(CTD.Settings.instance.volumeBGM);
        ModifySFXSpeakerVolumes(CTD.Settings.instance.volumeSFX);

        // Subscribed after the speakers exist, so a scene load never finds musicSpeaker or the
        // queue missing.
        SceneManager.sceneLoaded += LoadFromScene;
    }

    private void LoadFromScene(Scene scene, LoadSceneMode mode){
        // Scenes not listed keep IntroMusic.
        AudioType bgmType = AudioType.IntroMusic;
        switch (scene.name)
        {
            case "GameSplashOutro": bgmType = AudioType.IntroMusic; break;
            case "MainMenu": bgmType = AudioType.MenuMusic; break;
            case "Tutorial": bgmType = AudioType.GameMusic; break;
            case "DeckBuilder": bgmType = AudioType.BuildMusic; break;
            case "Gameplay": bgmType = AudioType.GameMusic; break;
        }

        StartCoroutine(PlayBGM(bgmType));
    }

    //Path to audio is based on enum parsed property
    private string ConvertAudioEnumToFileName(AudioType type)
    {
        switch (type)
        {
            case AudioType.CardDraw: return "draw";
            case AudioType.CardPlayed: return "draw4";
            case AudioType.CardDiscarded: return "discard";
            case AudioType.ButtonClick: return "boop";
            case AudioType.IntroMusic: return "Fly_High";
            case AudioType.GameMusic: return "Beat_your_Competition";
            case AudioType.BuildMusic: return "Fly_High";
            case AudioType.MenuMusic: return "Move_Ya";
            // Any type not listed, including unmapped SFX, falls back to the "success" clip.
            default: return "success";
        }
    }

    //BGM Play function
    //Processes the current audioclip with the provided enum type
    //Gets the data from AudioLoader and returns the appropriate clip
    //Type input comes from scene (game sound updater) or settings view
    public IEnumerator PlayBGM(AudioType type)
    {
        //Need to select different type of clips based on scene
        if (musicSpeaker == null) yield break;

        //If the musicSpeaker has a clip, wait for fade out and then swap the clip
        if (musicSpeaker.clip != null && musicSpeaker.volume != 0)
        {
            // Fades out the playing track and waits until it reaches zero before the clip is
            // swapped, so the change is not abrupt.
            StartCoroutine(FadeBGM());
            yield return new WaitUntil(() => musicSpeaker.volume <= 0);
            musicSpeaker.clip = null;
        }

        //Wait for fade to finish
        yield return new WaitWhile(() => fading);

        //Finish processing fade
        if (musicSpeaker.volume <= 0 && musicSpeaker.clip != null)
        {
            StartCoroutine(FadeBGM());
        }

        //Make Volume Setting Correct
        ModifyBGMSpeakerVolume(CTD.Settings.instance.volumeBGM);

        //Load the audio file
        musicSpeaker.clip = AudioLoader.GetAudioFromName(ConvertAudioEnumToFileName(type));

        //Play the loaded file
        musicSpeaker.Play();

        //Set the current clip type
        currentBGMType = type;
    }

    private IEnumerator FadeBGM()
    {
        fading = true;
        // Unsubscribed while fading so a settings change cannot overwrite the volume mid-fade;
        // resubscribed at the end.
        Settings.onMusicVolumeChanged -= ModifyBGMSpeakerVolume;

        if (musicSpeaker.volume > 0)
        {
            // MoveTowards steps by FadeSpeed each frame: from 0.5 it takes 10 frames to reach 0.
            while (musicSpeaker.volume > 0)
            {
                ModifyAudioBGMSpeakerVolume(Mathf.MoveTowards(musicSpeaker.volume, 0, FadeSpeed));
                yield return null;
            }
        }
        else
        {
            Debug.Log("volume up");
            // A zero setting skips the loop, leaving the volume at 0.
            while (musicSpeaker.volume < Settings.instance.volumeBGM)
            {
                ModifyAudioBGMSpeakerVolume(Mathf.MoveTowards(musicSpeaker.volume, Settings.instance.volumeBGM, FadeSpeed));
                yield return null;
            }
        }

        Settings.onMusicVolumeChanged += ModifyBGMSpeakerVolume;
        fading = false;
    }

    public void ModifyAudioBGMSpeakerVolume(float newValue)
    {
        musicSpeaker.volume = newValue;
    }

    //Main music speaker setter
    //Modifies both speakers using different factors
    public void ModifyBGMSpeakerVolume(float newValue)
    {
        ModifyAudioBGMSpeakerVolume(newValue);
        // The second speaker gets a fifth of the music volume: a setting of 0.5 gives 0.1.
        videoSpeaker.volume = newValue * musicSpeakerOutputModifier;
    }

    //Alter volumes of all speakers - both using and available
    public void ModifySFXSpeakerVolumes(float newValue)
    {
        // Both the playing and idle speakers are set, so a speaker coming back to the queue keeps
        // the current level.
        foreach (AudioSource source in playingSpeakers)
        {
            source.volume = newValue;
        }

        foreach (AudioSource source in availableSpeakers)
        {
            source.volume = newValue;
        }
    }

    //Resume audio playing
    public void ResumeBGM()
    {
        if (musicSpeaker == null) return;
        // With no clip, as after a fade-out, the last track type is reloaded instead of resuming
        // an empty source.
        if (musicSpeaker.clip == null){
            StartCoroutine(PlayBGM(currentBGMType));
            return;
        }
        //Confirm
        musicSpeaker.Play();
    }

    //Stop audio playing
    public void PauseBGM()
    {
        if (musicSpeaker == null) return;

        if (musicSpeaker.isPlaying){
            musicSpeaker.Pause();
        }
    }

    //SFX Play call
    public void PlaySFX(AudioType type)
    {
        if (availableSpeakers == null) return;
        // With no free speaker the effect is dropped.
        if (availableSpeakers.Count == 0) return;

        AudioSource speaker = availableSpeakers.Dequeue();
        playingSpeakers.Add(speaker);

        speaker.clip = AudioLoader.GetAudioFromName(ConvertAudioEnumToFileName(type));

        //Start a coroutine to play a clip and remove it when done
        StartCoroutine(Play(speaker)); 
    }

    //a coroutine used by SFX
    //Used by .5 seconds or until clip ends to swap audio source clip between out and in queues
    private IEnumerator Play(AudioSource speaker){
        //First play the clip
        speaker.Play();

        //Wait a bit
        yield return new WaitForSeconds(.5f);
        
        // Polled every half second, so a speaker can stay busy up to about 0.5 s after its clip
        // ends.
        while(speaker.isPlaying){
            yield return new WaitForSeconds(.5f);
        }

        //Move speaker appropriately
        playingSpeakers.Remove(speaker);
        // The speaker returns to the queue only after it stops, so clips never cut each other off.
        availableSpeakers.Enqueue(speaker);
        yield return null;
    }
}
