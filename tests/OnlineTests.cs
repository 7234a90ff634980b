/*
 * Drives account registration and sign-in through the main menu's windows against a GameServer
 * running in the same process. The test then checks both what the server stored and what the
 * client loaded back. Since xUnit builds a new instance for each test, the constructor empties the
 * shared server's account table and returns to the main menu, so each test starts with no
 * accounts. The helpers type into windows by control label through Host.Do. SignIn listens to
 * ProfileReader's static login events, so it knows the server has answered before it reads the
 * sign-in view's error text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Online accounts and the ad reports, against the server stand-in that these tests start on
/// this machine's port 80.
/// </summary>
public class OnlineTests
{
    /// <summary>The one stand-in of this test run, also for the ad tests.</summary>
    internal static readonly GameServer server = StartServer();

    /// <summary>Starts the stand-in, waiting while another test run on this machine holds port 80.</summary>
    static GameServer StartServer()
    {
        // The loop has no exit condition of its own; it returns on the first successful start. The
        // exception filter stops catching once attempt reaches 120, so attempts 0 to 119 each
        // sleep and retry, and a failure on attempt 120 escapes from the static initializer.
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                return GameServer.Start();
            }
            catch (System.AggregateException) when (attempt < 120)
            {
                System.Threading.Thread.Sleep(1000);
            }
        }
    }

    public OnlineTests()
    {
        // The server is static and lives across tests, so without this a second test creating
        // "alice1" would take the taken-name path.
        server.Accounts.Clear();
        Game.ToMainMenu();
    }

    /// <summary>
    /// Fills the create-profile form without submitting it, so a caller can inspect the Register
    /// button first or submit different values.
    /// </summary>
    static void Register(string name, string password, string verify)
    {
        Host.Do("click Create Profile");
        Host.Do("type Username " + name);
        Host.Do("type Password " + password);
        Host.Do("type Verify Password " + verify);
    }

    /// <summary>Registers the account and waits for the window to close.</summary>
    static void CreateAccount(string name, string password)
    {
        Register(name, password, password);
        Host.Do("click Register");
        // RunUntil returns whether the condition held within its limit of 3, and a window that
        // stays open fails the test here.
        Assert.True(Engine.RunUntil(() => !GameTests.Shown("Create Profile Window"), 3));
    }

    /// <summary>Signs in through the sign-in window and waits for the answer.</summary>
    static string SignIn(string name, string password)
    {
        Host.Do("click Sign In");
        Host.Do("type Username " + name);
        Host.Do("type Password " + password);
        // Either login event sets the flag, so a refusal and a success both count as an answer.
        bool answered = false;
        System.Action<string> failed = username => answered = true;
        System.Action<PlayerData> succeeded = data => answered = true;
        // The handlers are attached before the click so that an answer arriving during the click
        // is not missed.
        CTD.ProfileReader.onAccountLoginFailed += failed;
        CTD.ProfileReader.onAccountLoginSucceeded += succeeded;
        Host.Click("Log In");
        Assert.True(Engine.RunUntil(() => answered, 3));
        // The events are static, so the handlers are removed again to keep them from firing in
        // later calls and tests.
        CTD.ProfileReader.onAccountLoginFailed -= failed;
        CTD.ProfileReader.onAccountLoginSucceeded -= succeeded;
        // An empty error text means the sign-in succeeded, which is what the tests compare
        // against.
        return Object.FindObjectOfType<ProfileOnlineLoginView>().errorText.text;
    }

    [Fact]
    public void RegisteringCreatesTheAccountAndSigningInLoadsItFromTheServer()
    {
        // With the name "al1" the Register button stays disabled even though both passwords match.
        // It stays disabled again for "alice1" while the verify field differs, and only matching
        // passwords with the longer name let the click below go through.
        Register("al1", "secret1", "secret1");
        Button submit = Host.Find<Button>("Register");
        Assert.False(submit.interactable);
        Host.Do("type Username alice1");
        Host.Do("type Verify Password secret2");
        Assert.False(submit.interactable);
        Host.Do("type Verify Password secret1");
        // The color is read before registering because the window that holds the picker closes on
        // success.
        Color picked = Host.Find<ColorPicker>("Color Palette").currentColor;
        Host.Do("click Register");
        Assert.True(Engine.RunUntil(() => !GameTests.Shown("Create Profile Window"), 3));
        // Without a non-white pick, a color left at its default would also satisfy the equality
        // checks on the server field and the label.
        Assert.NotEqual(Color.white, picked);
        Assert.Equal(picked.ToString(), server.Accounts["alice1"]["color"]);
        // A successful registration also leaves a local profile, since its name is listed from the
        // local XML files.
        Assert.Contains("alice1", XML.GetPlayerNames());

        Assert.Equal("", SignIn("alice1", "secret1"));
        Assert.Null(GameObject.Find("Sign In Window"));
        string screen = Host.Show();
        Assert.Contains("Profile Name: alice1", screen);
        Assert.Contains("[button] Start Game", screen);
        // Colors are compared as strings, which is the same form the server's "color" field holds.
        Assert.Equal(picked.ToString(), Host.Find<TextMeshProUGUI>("Profile Name").color.ToString());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WrongCredentialsAreRefusedAndFromTheThirdFailureLockTheSignInButtonLonger()
    {
        CreateAccount("alice1", "secret1");

        // The first three failures, including one for an unknown name, only answer "Invalid
        // credentials.".
        Assert.Equal("Invalid credentials.", SignIn("nobody1", "secret1"));
        Assert.Equal("Invalid credentials.", SignIn("alice1", "wrong12"));
        Assert.Equal("Invalid credentials.", SignIn("alice1", "wrong12"));
        // The fourth failure reports a 1-second delay and removes the Log In button. The next
        // failure reports 2 seconds, so the delay grows with each refusal.
        Assert.EndsWith("delayed for 1 seconds. Please try again.", SignIn("alice1", "wrong12"));
        Assert.Null(GameObject.Find("Log In"));
        // A limit of 1.1 gives the 1-second delay just enough time to bring the button back.
        Assert.True(Engine.RunUntil(() => GameTests.Shown("Log In"), 1.1f));
        Assert.EndsWith("delayed for 2 seconds. Please try again.", SignIn("alice1", "wrong12"));
        // After 1.5 seconds of a 2-second delay, the button must still be absent.
        Engine.RunSeconds(1.5f);
        Assert.Null(GameObject.Find("Log In"));
        Assert.False(ProfileManager.instance.IsPlayerSignedIn());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATakenNameIsRefusedAndKeepsTheFirstAccount()
    {
        CreateAccount("alice1", "secret1");
        Register("alice1", "other12", "other12");
        Host.Do("click Register");
        // The refusal leaves the window open; one second gives the server time to answer before
        // the check.
        Engine.RunSeconds(1);
        Assert.NotNull(GameObject.Find("Create Profile Window"));
        Host.Do("click Close");
        // Signing in with the first password still works, which shows the second registration did
        // not replace the account.
        Assert.Equal("", SignIn("alice1", "secret1"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryCounterSavedOnlineComesBackAtTheNextSignIn()
    {
        CreateAccount("alice1", "secret1");
        SignIn("alice1", "secret1");
        PlayerData player = ProfileManager.instance.GetCurrentPlayer();
        player.UpdateGamesWon(1);
        player.UpdateGamesLost(2);
        player.UpdateGamesTied(3);
        player.UpdateGamesForfeit(4);
        player.UpdateCurrency(250);
        player.UpdateGamesPlayed(10);
        player.UpdateRoundsPlayed(20);
        player.UpdateAccumulatedScore(90);
        player.UpdateCardsPurchased(5);
        ProfileWriter.UpdatePlayerDeck(new Dictionary<CardName, int>(), "Second");
        // The deck upload reaches the server asynchronously, so the test waits for "Second" to
        // appear there before signing out.
        Assert.True(Engine.RunUntil(() => server.Accounts["alice1"]["playerdecks"].Contains("Second"), 3));

        Host.Do("click Sign Out");
        Assert.Equal("", SignIn("alice1", "secret1"));
        PlayerData back = ProfileManager.instance.GetCurrentPlayer();
        // A different object shows the profile was rebuilt from the sign-in data rather than kept
        // in memory.
        Assert.NotSame(player, back);
        // Balance and total earnings both come back as 250, so the single UpdateCurrency call on
        // the new account raised both.
        Assert.Equal(new[] { 1, 2, 3, 4, 250, 250, 10, 20, 90, 5 }, new[] { back.gamesWon, back.gamesLost, back.gamesTied,
            back.gamesForfeit, back.currentBalance, back.totalEarnings, back.gamesPlayed, back.accumulatedRoundsPlayed,
            back.accumulatedTotalScore, back.cardsPurchased });
        Assert.Contains("Second", XML.GetDeckNames(back.xml));
        // The signed-in online profile's counters are also written to the local XML file.
        Assert.Equal(250, XML.GetPlayerData("alice1").currentBalance);
        Assert.Empty(Engine.Errors);
    }
}
