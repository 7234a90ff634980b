using UnityEngine;

/// <summary>
/// Sign-in window for the profiles saved on this machine.
/// </summary>
public class ProfileOfflineLoginView : MonoBehaviour
{
    /// <summary>
    /// Raised when the window closes.
    /// </summary>
    public static System.Action onWindowClosed;
}
