using UnityEngine;

/// <summary>
/// Sits on the "TutorialObject" and names the lesson the tutorial scene sets up.
/// </summary>
public class BeginTutorial : MonoBehaviour
{
    /// <summary>
    /// One of "basic", "gain", "defend", "attack" or "event".
    /// </summary>
    public string stringType;
}
