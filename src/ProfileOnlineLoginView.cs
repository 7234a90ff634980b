/*
 * Runs the online sign-in window: it listens for login success and failure events from
 * CTD.ProfileReader and counts failed attempts per username. From the third consecutive failure
 * for a name, it hides the sign-in button for a delay that doubles with each further failure. A
 * success clears that name's count, raises onProfileLoaded, clears the inputs and hides the
 * window. The events are subscribed in Start and removed in OnDestroy, and closing the window
 * clears the inputs and raises onWindowClosed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProfileOnlineLoginView : MonoBehaviour
{
    public GameObject viewObject;
    public TextMeshProUGUI errorText;
    public ValidatedInputField usernameInput;
    public ValidatedInputField passwordInput;
    public Button signIn;
    public Button closeWindow;

    /// <summary>
    /// Failure count per username, kept for the life of this component and reset only by a
    /// successful login under the same name.
    /// </summary>
    public Dictionary<string, int> loginAttempts;

    public static Action onWindowClosed;
    public static Action<PlayerData> onProfileLoaded;

	void Start() 
	{
		loginAttempts = new Dictionary<string, int>();
        
        closeWindow.onClick.AddListener(()=> { CloseWindow(); });
		
		// Unsubscribed in OnDestroy so the static events don't keep calling a destroyed view.
		CTD.ProfileReader.onAccountLoginSucceeded += OnSuccessfulLogin;
		CTD.ProfileReader.onAccountLoginFailed += OnFailedLogin;
	}

	void OnDestroy()
	{
		CTD.ProfileReader.onAccountLoginSucceeded -= OnSuccessfulLogin;
		CTD.ProfileReader.onAccountLoginFailed -= OnFailedLogin;
	}
	
    public void CloseWindow()
    {
        SetLoginWindowActive(false);
        ClearInputs();
        if (onWindowClosed != null) 
            onWindowClosed();
    }
	
	public void SetLoginWindowActive(bool isActive)
	{
		viewObject.SetActive(isActive);
	}
	
	public void OnFailedLogin(string username)
	{
		errorText.text = "Invalid credentials.";
		AddAttemptCounter(username);
		// Reads the count after it has been incremented, so the first failure passes 1.
		SetLoginDelayTimer(loginAttempts[username]);
	}
	
	public void OnSuccessfulLogin(PlayerData playerData)
	{
		// Resets the counter under the name carried in the returned player data, which must match
		// the key used on failure for the reset to take effect.
		ResetAttemptCounter(playerData.name);
		errorText.text = "Welcome " + playerData.name + "!";
		if (onProfileLoaded != null) 
			onProfileLoaded(playerData);
        
		ClearInputs();
		SetLoginWindowActive(false);
	}

	private void SetLoginDelayTimer(int attemptCount)
	{
		int delayTimeStart = 3;
		
		// Counts of 1 and 2 return here with only the error text shown.
		if (attemptCount < delayTimeStart) 
			return;
		
		ActivateSignInLock();
		// Delay is 2^(count − 3) seconds: the third failure gives 1 s, the fourth 2 s, the fifth 4
		// s.
		float time = Mathf.Pow(2, attemptCount - delayTimeStart);
		errorText.text += "\nFor security reasons, you have been delayed for " + time.ToString("F0") + " seconds. Please try again.";
		// Invoke calls the method by its name after the delay, so renaming DeactivateSignInLock
		// would silently stop the button from coming back.
		Invoke("DeactivateSignInLock", time);
	}
	
	private void AddAttemptCounter(string username)
	{
		if (!loginAttempts.ContainsKey(username)) 
			loginAttempts.Add(username, 0);
      
        loginAttempts[username]++;
	}
	
	private void ResetAttemptCounter(string username)
	{
		if (!loginAttempts.ContainsKey(username)) 
			loginAttempts.Add(username, 0);
	  
		loginAttempts[username] = 0;
	}

    private void ActivateSignInLock()
    {
        signIn.gameObject.SetActive(false);
    }
    
    private void DeactivateSignInLock()
    {
        signIn.gameObject.SetActive(true);
    }
    
    private void ClearInputs()
    {
        errorText.text = "";
        usernameInput.inputField.text = "";
        passwordInput.inputField.text = "";
    }
}
