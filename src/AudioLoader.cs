using UnityEngine;

/// <summary>
/// Loads sound clips from the "Audio" folder of the game's resources.
/// </summary>
public static class AudioLoader
{
    private const string AudioResourceDirectory = "Audio/";

    /// <summary>
    /// Returns the clip with that file name, or null when there is none.
    /// </summary>
    public static AudioClip GetAudioFromName(string name)
    {
        return Resources.Load<AudioClip>(AudioResourceDirectory + name);
    }
}
