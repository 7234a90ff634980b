/*
 * Two-way binding between the settings panel and CTD.Settings: slider moves are passed to
 * Settings, and Settings change events update the text readouts. Start and ShowSettingsWindow pull
 * the current values into the sliders.
 */
using CTD;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsView : MonoBehaviour
{
    public TextMeshProUGUI musicVolumeDisplay;
    public TextMeshProUGUI SFXVolumeDisplay;
    public TextMeshProUGUI AISpeedDisplay;

    public Slider sliderMusicVolume;
    public Slider sliderSFXVolume;
    public Slider sliderAISpeed;

    public GameObject settingsWindow;

    public void Initialize()
    {
        Settings.onMusicVolumeChanged += UpdateVolumeValueDisplay;
        Settings.onSFXVolumeChanged += UpdateSFXVolumeDisplay;
        Settings.onAISpeedChanged += UpdateAISpeedDisplay;

        // Each call adds another set of listeners to the three sliders.
        sliderMusicVolume.onValueChanged.AddListener( (float value) => {Settings.instance.UpdateMusicVolume(value); } );
        sliderSFXVolume.onValueChanged.AddListener( (float value) => {Settings.instance.UpdateSFXVolume(value); } );
        sliderAISpeed.onValueChanged.AddListener( ( float value ) => { Settings.instance.UpdateAISpeed( value ); } );
    }

    private void Start()
    {
        Initialize();
        RefreshDisplay();
    }

    private void OnDestroy()
    {
        // The Settings events are static, so the handlers are removed here to keep them from
        // reaching a destroyed view.
        Settings.onMusicVolumeChanged -= UpdateVolumeValueDisplay;
        Settings.onSFXVolumeChanged -= UpdateSFXVolumeDisplay;
        Settings.onAISpeedChanged -= UpdateAISpeedDisplay;
    }

    public void RefreshDisplay()
    {
        // Assigning a different value fires onValueChanged, which passes through Settings and back
        // to the readouts.
        sliderMusicVolume.value = Settings.instance.volumeBGM;
        sliderSFXVolume.value = Settings.instance.volumeSFX;
        sliderAISpeed.value = Settings.instance.speedValue;
    }

    public void UpdateVolumeValueDisplay( float value )
    {
        // P0 shows a fraction as a whole percentage, so 0.75 reads as 75 percent.
        musicVolumeDisplay.text = value.ToString( "P0" );
    }

    public void UpdateSFXVolumeDisplay( float value )
    {
        SFXVolumeDisplay.text = value.ToString( "P0" );
    }

    public void UpdateAISpeedDisplay( GameSpeed value )
    {
        AISpeedDisplay.text = value.ToString();
    }

    public void ShowSettingsWindow()
    {
        Debug.Log( settingsWindow );
        RefreshDisplay();
        settingsWindow.SetActive( true );
    }
}
