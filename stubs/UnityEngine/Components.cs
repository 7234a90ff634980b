// Stand-in for the engine, written for this project: not the real engine. Plain-data engine
// components (canvas, camera, animator, light, particles, audio) and asset placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_WorldCamera;
        public Camera worldCamera { get => m_WorldCamera; set => m_WorldCamera = value; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private bool m_BlocksRaycasts = true;
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public sealed class Camera : Behaviour { }

    public sealed class Light : Behaviour { }

    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Play starts the particle system emitting.
        /// </summary>
        public void Play() { }
    }

    /// <summary>Plays nothing; isPlaying lasts the clip's length of unscaled game time unless looping.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private AudioClip m_Clip;
        private bool playing;
        private double startedAt;

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        public void Play() { playing = true; startedAt = Engine.unscaledTime; }
        public void Pause() => playing = false;

        public bool isPlaying =>
            playing && m_Clip != null && (m_Loop || Engine.unscaledTime - startedAt < m_Clip.length - 1e-6);
    }

    public sealed class Sprite : Object
    {
        internal Texture2D m_Texture;
        internal Sprite() { }
        public Texture2D texture => m_Texture;
    }

    public sealed class Texture2D : Object
    {
        private readonly int m_Width, m_Height;
        internal Texture2D() : this(64, 64) { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public int width => m_Width;
        public int height => m_Height;

        /// <summary>
        /// Always gives width times height pure white pixels, 4096 for the default 64 by 64, unlike
        /// Unity, which gives the texture's stored colours.
        /// </summary>
        public Color[] GetPixels()
        {
            var pixels = new Color[m_Width * m_Height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            return pixels;
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>
        /// Every clip lasts one second in this stub, unlike Unity, where length is the clip's real
        /// duration.
        /// </summary>
        public float length => 1f;
    }
}
