using UnityEngine;

/// <summary>
/// Keeps the signed-in player. The first ProfileManager persists over scene loads as the single
/// instance, so the game scene can read the player and the main menu still shows them signed in on
/// return. A main menu loaded later brings its own ProfileManager: that one hands its scene's
/// profile view and create-profile window to the persisting instance and destroys itself. The Save
/// component that online saves use sits on the same object as the persisting instance.
/// </summary>
public class ProfileManager : MonoBehaviour
{
    public static ProfileManager instance;

    /// <summary>
    /// Raised with the username when a player signs in. A plain field, so sign-in code outside
    /// this class can raise it.
    /// </summary>
    public static System.Action<string> onProfileSignedIn;
    /// <summary>
    /// Raised when the signed-in player signs out.
    /// </summary>
    public static System.Action onProfileSignedOut;

    /// <summary>
    /// The registration window of the current main menu.
    /// </summary>
    public GameObject createProfileWindow;
    /// <summary>
    /// The profile header of the current main menu.
    /// </summary>
    public ProfileView profileView;

    private PlayerData currentPlayer;

    void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return;
        }

        // A later scene's copy: its windows belong to the scene now showing, so the persisting
        // instance takes them over.
        instance.profileView = profileView;
        instance.createProfileWindow = createProfileWindow;
        if (instance.GetComponent<Save>() == null && GetComponent<Save>() != null)
        {
            instance.gameObject.AddComponent<Save>();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The instance that holds the state. A scene's copy may still be found before it is gone, so
    /// its calls go to the persisting instance.
    /// </summary>
    private ProfileManager Active
    {
        get { return instance != null ? instance : this; }
    }

    public bool IsPlayerSignedIn()
    {
        return Active.currentPlayer != null;
    }

    /// <summary>
    /// The signed-in player; null when nobody is signed in.
    /// </summary>
    public PlayerData GetCurrentPlayer()
    {
        return Active.currentPlayer;
    }

    /// <summary>
    /// Makes the data the signed-in player.
    /// </summary>
    public void OnProfileSignIn(PlayerData data)
    {
        Active.currentPlayer = data;
    }

    /// <summary>
    /// Signs in the profile saved on this machine.
    /// </summary>
    public void OnOfflineProfileSignIn()
    {
    }

    /// <summary>
    /// Registers a player under that name.
    /// </summary>
    public void AddPlayer(string name, PlayerData data)
    {
    }
}
