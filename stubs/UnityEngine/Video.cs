// Stand-in for the engine, written for this project: not the real engine. A video player that
// shows nothing; it only reports playing for the clip's length of unscaled game time.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        internal VideoClip() { }
        public double length => 3.0;
    }

    public sealed class VideoPlayer : Behaviour
    {
        [SerializeField] private VideoClip m_Clip;
        [SerializeField] private string m_Url = "";
        private AudioSource audioTarget;
        private bool playing;
        private double startedAt;

        public VideoClip clip { get => m_Clip; set => m_Clip = value; }
        public string url { get => m_Url; set => m_Url = value ?? ""; }

        public void Play() { playing = true; startedAt = Engine.unscaledTime; }

        /// <summary>True after Play for the clip's length, or 3 s when only a url is set.</summary>
        public bool isPlaying
        {
            get
            {
                double length = m_Clip != null ? m_Clip.length : string.IsNullOrEmpty(m_Url) ? 0.0 : 3.0;
                return playing && Engine.unscaledTime - startedAt < length - 1e-6;
            }
        }

        /// <summary>An AudioSource kept by the player, added to its GameObject on first use.</summary>
        public AudioSource GetTargetAudioSource(ushort trackIndex)
        {
            if (audioTarget == null) audioTarget = gameObject.AddComponent<AudioSource>();
            return audioTarget;
        }
    }
}
