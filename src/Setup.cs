/*
 * Runs the pre-game screen: it reads every AI profile into a name list and a lookup table, and the
 * arrow buttons step through them with wrap-around. Each step publishes the shown profile through
 * the static AICharacterManager.currentPlayerData and picks a behaviour type from the profile
 * name. It also builds one button per deck in the current player's XML and highlights the chosen
 * one by swapping ColorBlocks. Start and Simulate both seed Random, set the game speed, set up
 * both players and start the game, then hide this screen.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/**
 * This class handles the pre-game setup screen
 * It lets the player choose an AI opponent and a deck, then starts or simulates a game
 * */
public class Setup : MonoBehaviour
{
    public GameControl control;
    public GameObject deckButtonContainer;
    public List<GameObject> AITypes;

    //Currently selected deck
    private string activeDeckName;
    private GameObject activeObject;
    private ColorBlock normalColor;

    public GameObject deckButtonPrefab;
    public Button prevTypeButton;
    public Button nextTypeButton;
    public Button startButton;
    public Button backButton;
    public Button simulateButton;

    //AI selection
    private int indexOfAIType;
    private AIType typeOfAI;
    public Image imageOfAIType;
    public TextMeshProUGUI textForAIType;

    private List<string> AI_Names;
    private Dictionary<string, PlayerData> AI_Data;

    private string AvatarSpriteResourceDirectory = "Images/Avatars/";

    private void NextAIType()
    {
        SetAIType(indexOfAIType + 1);
    }

    private void PrevAIType()
    {
        SetAIType(indexOfAIType - 1);
    }

    //Wraps the index around the available AI profiles
    private void SetAIType(int index)
    {
        // With three profiles, index 3 becomes 0 and -1 becomes 2; at least one profile must
        // exist, because UpdateAITypeDisplay indexes AI_Names straight after.
        if (index >= AI_Names.Count)
        {
            indexOfAIType = 0;
        }
        else if (index < 0)
        {
            indexOfAIType = AI_Names.Count - 1;
        }
        else
        {
            indexOfAIType = index;
        }

        UpdateAITypeDisplay();
    }

    private void UpdateAITypeDisplay()
    {
        // This static value is read later by InitializePlayers to set up the enemy, so the last
        // profile shown is the one played against.
        AICharacterManager.currentPlayerData = AI_Data[AI_Names[indexOfAIType]];
        textForAIType.text = AICharacterManager.currentPlayerData.name;
        imageOfAIType.sprite = LoadSprite(AICharacterManager.currentPlayerData.avatarFilename);
        imageOfAIType.color = AICharacterManager.currentPlayerData.color;

        //Pick the behavior based on the profile name
        switch (AICharacterManager.currentPlayerData.name)
        {
            // Names other than these three fall back to the Random behaviour.
            case "AttackerBot": typeOfAI = AIType.Attacker; break;
            case "DefenderBot": typeOfAI = AIType.Defender; break;
            case "BuilderBot": typeOfAI = AIType.AssetBuilder; break;
            default: typeOfAI = AIType.Random; break;
        }
    }

    private Sprite LoadSprite(string spriteName)
    {
        Sprite sprite = Resources.Load<Sprite>(AvatarSpriteResourceDirectory + spriteName);
        // A missing sprite only logs a warning, and the null result is still assigned to the
        // avatar image.
        if (sprite == null)
        {
            Debug.LogWarning("No avatar sprite filename found for: " + spriteName);
        }
        return sprite;
    }

    //Create a button for every deck of the current player
    private void LoadDecks()
    {
        Debug.Log("current player " + ProfileManager.instance.GetCurrentPlayer().name);
        XML.LoadPlayerXML(ProfileManager.instance.GetCurrentPlayer().name);
        Debug.Log("xml loaded: " + ProfileManager.instance.GetCurrentPlayer().xml.OuterXml);

        foreach (string deckName in XML.GetDeckNames(ProfileManager.instance.GetCurrentPlayer().xml))
        {
            GameObject newButton = Instantiate(deckButtonPrefab);
            // The chained assignment gives the GameObject and its label the same deck name.
            newButton.name = newButton.GetComponentInChildren<TextMeshProUGUI>().text = deckName;
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the container.
            newButton.transform.SetParent(deckButtonContainer.transform, false);
            newButton.GetComponentInChildren<TextMeshProUGUI>().alignment = TextAlignmentOptions.Center;
            // The lambda captures this iteration's button and deck name, so each button selects
            // its own deck.
            newButton.GetComponent<Button>().onClick.AddListener(() => SetSelectedDeck(newButton, deckName));

            //Select the first deck by default
            if (activeDeckName == null)
            {
                SetSelectedDeck(newButton, deckName);
            }
        }
    }

    private void SetSelectedDeck(GameObject obj, string deckName)
    {
        // This name is what InitializePlayers later loads as the player's deck.
        activeDeckName = deckName;

        //Restore the colors of the previously selected button
        if (activeObject)
        {
            activeObject.GetComponent<Button>().colors = normalColor;
        }

        activeObject = obj;
        // ColorBlock is a struct, so this copy can be changed without altering the stored normal
        // colours.
        ColorBlock selectedColor = normalColor;
        // Using the pressed colour as the resting colour makes the chosen deck look held down.
        selectedColor.normalColor = selectedColor.pressedColor;
        obj.GetComponent<Button>().colors = selectedColor;
        // Clearing the EventSystem selection keeps Unity's selected tint from drawing over the
        // custom highlight.
        EventSystem.current.SetSelectedGameObject(null);
    }

    private void LoadAIProfiles()
    {
        AI_Names = CTD.ProfileReader.GetAIProfileNames();
        AI_Data = new Dictionary<string, PlayerData>();
        foreach (string profileName in AI_Names)
        {
            AI_Data.Add(profileName, CTD.ProfileReader.GetAIProfileData(profileName));
        }

        SetAIType(0);
    }

    private void Start()
    {
        // Profiles load first so the AI display and currentPlayerData are set before any button
        // can fire.
        LoadAIProfiles();
        prevTypeButton.onClick.AddListener(PrevAIType);
        nextTypeButton.onClick.AddListener(NextAIType);

        // This must be captured before LoadDecks, because selecting the first deck copies
        // normalColor.
        normalColor = deckButtonPrefab.GetComponent<Button>().colors;
        LoadDecks();

        startButton.onClick.AddListener(() => RunGame());
        backButton.onClick.AddListener(() => SceneManager.LoadScene("MainMenu"));
        simulateButton.onClick.AddListener(() => RunSimulation());
    }

    //Use the static seed if one is set, otherwise pick a new one
    public void SetRandomSeed()
    {
        // Zero means no fixed seed; in that branch GameData.currentSeed is left unchanged.
        if (GameData.randomSeed != 0)
        {
            Random.InitState(GameData.randomSeed);
            Debug.Log("Static Seed: " + GameData.randomSeed.ToString());
            return;
        }

        // int.MaxValue itself is never returned, because the upper bound of the int overload is
        // exclusive.
        GameData.currentSeed = Random.Range(int.MinValue, int.MaxValue);
        Random.InitState(GameData.currentSeed);
    }

    public void RunGame()
    {
        SetRandomSeed();
        // RunGame differs from RunSimulation only in its Normal speed and in leaving the human
        // player without a simulator.
        GameData.SetGameSpeed(GameSpeed.Normal);
        InitializePlayers();
        GameControl.Instance.InitializeGame();
        gameObject.SetActive(false);
    }

    public void RunSimulation()
    {
        SetRandomSeed();
        GameData.SetGameSpeed(GameSpeed.Instant);

        //The player is controlled by a simulator too
        if (GameControl.Instance.playerOwner.GetComponent<PlayerSimulator>() == null)
        {
            // The check keeps repeated simulations from stacking more than one PlayerSimulator on
            // the player.
            GameControl.Instance.playerOwner.gameObject.AddComponent<PlayerSimulator>();
        }

        InitializePlayers();
        GameControl.Instance.InitializeGame();
        gameObject.SetActive(false);
    }

    public void InitializePlayers()
    {
        // Owners are initialized with their profile data before their decks are loaded.
        GameControl.Instance.playerOwner.Initialize(ProfileManager.instance.GetCurrentPlayer());
        GameControl.Instance.enemyOwner.Initialize(AICharacterManager.currentPlayerData);

        InitializePlayer(GameControl.Instance.playerOwner, activeDeckName);
        // The enemy always uses "StarterDeck", whichever AI profile is chosen.
        InitializePlayer(GameControl.Instance.enemyOwner, "StarterDeck");

        // The enemy owner must already carry a PlayerSimulator, because this line sets its
        // behaviour without adding one.
        GameControl.Instance.enemyOwner.GetComponent<PlayerSimulator>().behaviorType = typeOfAI;
    }

    private void InitializePlayer(Player player, string deckFileName)
    {
        // The draw-failure handler is subscribed before the deck loads, so failures during play
        // reach GameControl.
        player.onPlayerCannotDraw += GameControl.Instance.HandlePlayerCannotDraw;
        GameControl.Instance.Load(deckFileName, player);
    }
}
