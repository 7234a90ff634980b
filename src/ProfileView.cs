/*
 * Shows the signed-in player's name, colour, balance and avatar in a header. The stats button
 * fills and opens the stats panel from ProfileManager's current player.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProfileView : MonoBehaviour
{
    public GameObject currentProfileDisplay;
    public TextMeshProUGUI headerProfileName;
    public TextMeshProUGUI profileCurrency;
    public ProfileStatsUI profileStatsUI;
    public Button signOutButton;
    public Button viewStatsButton;
    public Image avatar;

    void Start()
    {
        viewStatsButton.onClick.AddListener(() => { DisplayPlayerStats(); });
    }

    public void DisplayPlayerStats()
    {
        profileStatsUI.UpdateStats(ProfileManager.instance.GetCurrentPlayer());
        profileStatsUI.gameObject.SetActive(true);
    }

    public void UpdateProfileDisplay(PlayerData data)
    {
        // Either a null profile or no signed-in player hides the profile display and shows a
        // placeholder name.
        if (data == null || !ProfileManager.instance.IsPlayerSignedIn()) 
        {
            currentProfileDisplay.SetActive(false);
            headerProfileName.text = "[No Player Profile Loaded]";
            return;
        }
        
        currentProfileDisplay.SetActive(true);
        headerProfileName.text = data.name;
        headerProfileName.color = data.color;
        profileCurrency.text = data.currentBalance.ToString();

        // A clear tint hides the Image when there is no sprite, and white shows the sprite in its
        // own colours.
        if (data.avatar == null) 
            avatar.color = Color.clear;
        else 
            avatar.color = Color.white;

        avatar.sprite = data.avatar;
    }
}
