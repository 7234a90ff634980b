using UnityEngine;
using UnityEngine.UI;
using System;

namespace CTD
{
    public class Settings : MonoBehaviour
    {
        [Range(0, 1)]
        readonly float defaultBGMVolume = 0.3F;
        [Range(0, 1)]
        readonly float defaultSFXVolume = 0.7F;

        [Range(0, 1)]
        private float _volumeBGM;
        [Range(0, 1)]
        private float _volumeSFX;
        private bool _isPlayingOnline;
        private GameSpeed _AISpeed;

        /// <summary>
        /// Invoked when the music volume is changed. Must have a float parameter representing the new music volume.
        /// </summary>
        public static Action<float> onMusicVolumeChanged;
        /// <summary>
        /// Invoked when the SFX volume is changed. Must have a float parameter representing the new SFX volume.
        /// </summary>
        public static Action<float> onSFXVolumeChanged;
        /// <summary>
        /// Invoked when the game is set to be online or offline.
        /// </summary>
        public static Action<bool> onOnlineStatusChanged;
        /// <summary>
        /// Invoked when the game speed for AI is changed.
        /// </summary>
        public static Action<GameSpeed> onAISpeedChanged;

        public static Settings instance;
        public static SettingsView viewInstance;

        public float volumeBGM
        {
            get { return _volumeBGM; }
            set { UpdateMusicVolume(value); }
        }

        public float volumeSFX
        {
            get { return _volumeSFX; }
            set { UpdateSFXVolume(value); }
        }

        public bool isPlayingOnline
        {
            get { return _isPlayingOnline; }
            set { UpdateOnlineStatus(value); }
        }

        public GameSpeed AISpeed
        {
            get { return _AISpeed; }
            set { UpdateAISpeed((int)value); }
        }

        void Awake()
        {
            // Every scene carries a Settings object, so the view is always the current scene's.
            viewInstance = FindObjectOfType<SettingsView>();

            // The first Settings is kept over scene loads so the online flag and volumes carry
            // over; a later scene's copy removes itself, and only the first applies the defaults.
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

            // Goes through the setter, so onOnlineStatusChanged fires at startup.
            isPlayingOnline = true;

            // Defaults go through the update methods so listeners already attached get the
            // starting volumes.
            UpdateMusicVolume(defaultBGMVolume);
            UpdateSFXVolume(defaultSFXVolume);
        }

        public void UpdateMusicVolume(float newValue)
        {
            // Clamped to 0..1: 1.4 becomes 1 and -0.2 becomes 0.
            _volumeBGM = Mathf.Min(Mathf.Max(0, newValue), 1);

            if (onMusicVolumeChanged != null)
            {
                onMusicVolumeChanged(_volumeBGM);
            }
        }

        public void UpdateSFXVolume(float newValue)
        {
            _volumeSFX = Mathf.Min(Mathf.Max(0, newValue), 1);

            if (onSFXVolumeChanged != null)
            {
                onSFXVolumeChanged(_volumeSFX);
            }
        }

        public void UpdateOnlineStatus(bool isOnline)
        {
            _isPlayingOnline = isOnline;

            if (onOnlineStatusChanged != null)
            {
                onOnlineStatusChanged(_isPlayingOnline);
            }

        }

        public void UpdateAISpeed(float speed)
        {
            Debug.Log("speed is "+speed.ToString());
            // The cast truncates toward zero: 1.9 gives Normal and -0.5 gives Slow. Values outside
            // 0..2 leave the previous speed in place, but the raw value is still stored, pushed to
            // GameData and announced.
            switch ((int)speed)
            {
                case 0:
                    _AISpeed = GameSpeed.Slow;
                    break;
                case 1:
                    _AISpeed = GameSpeed.Normal;
                    break;
                case 2:
                    _AISpeed = GameSpeed.Fast;
                    break;
            }

            speedValue = speed;
            Debug.Log("Inside update ai speed the value is "+ speedValue.ToString());
            GameData.SetGameSpeed(_AISpeed);
            

            if (onAISpeedChanged != null)
            {
                onAISpeedChanged(_AISpeed);
            }
        }

        /// <summary>
        /// Holds the raw float last passed to UpdateAISpeed, not the GameSpeed it mapped to.
        /// </summary>
        public float speedValue;
    }
}
