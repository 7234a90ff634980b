using UnityEngine;

/// <summary>
/// Card highlights: a yellow glow on cards that can be played, darkening on those that cannot, and
/// the valid targets while a selection is made.
/// </summary>
public class GlowEffect : MonoBehaviour
{
    public static GlowEffect Instance;

    void Awake()
    {
        Instance = this;
    }

    public void UpdatePlayableCardHighlights(bool requiresChoice = false)
    {
    }

    public void UpdateCardEffectTargetHighlights(GameObject cardPlayed)
    {
    }
}
