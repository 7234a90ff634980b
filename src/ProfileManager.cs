using System.Collections.Generic;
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

    private Dictionary<string, PlayerData> players = new Dictionary<string, PlayerData>();

    void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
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

        // The scene's header shows whoever is still signed in, and its sign-out button signs out.
        if (profileView != null)
        {
            profileView.signOutButton.onClick.AddListener(instance.SignOut);
            profileView.UpdateProfileDisplay(instance.currentPlayer);
        }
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
    /// Makes the data the signed-in player, shows it in the header and raises onProfileSignedIn.
    /// </summary>
    public void OnProfileSignIn(PlayerData data)
    {
        Active.currentPlayer = data;
        if (Active.profileView != null)
        {
            Active.profileView.UpdateProfileDisplay(data);
        }
        if (onProfileSignedIn != null)
        {
            onProfileSignedIn(data.name);
        }
    }

    /// <summary>
    /// Signs in the profile saved on this machine, creating it on first use. After rebuilding a
    /// damaged profile the reader gives null, having signed in the rebuilt one; that one is shown.
    /// </summary>
    public void OnOfflineProfileSignIn()
    {
        OnProfileSignIn(CTD.ProfileReader.LoadLocalProfile() ?? GetCurrentPlayer());
    }

    /// <summary>
    /// Registers a player under that name.
    /// </summary>
    public void AddPlayer(string name, PlayerData data)
    {
        Active.players[name] = data;
    }

    /// <summary>
    /// Signs the player out of the game and the online account, clears the header and raises
    /// onProfileSignedOut.
    /// </summary>
    private void SignOut()
    {
        currentPlayer = null;
        DBManager.LogOut();
        profileView.UpdateProfileDisplay(null);
        if (onProfileSignedOut != null)
        {
            onProfileSignedOut();
        }
    }
}
