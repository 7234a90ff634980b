using TMPro;
using UnityEngine;

public class CheaterUI : MonoBehaviour
{
    public GameObject cheatInputObject;
    public TMP_InputField cheatInputField;

    private bool isActive;

    // Update is called once per frame
    void Update()
    {
        //Check if "~" was pressed
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            ToggleCheatInputUI();
        }

        //Input field is active and enter pressed
        if (Input.GetKeyDown(KeyCode.Return) && cheatInputObject.activeSelf)
        {
            EvaluateCheatCode();
        }
    }

    private void ToggleCheatInputUI()
    {
        // The backquote key toggles the field, so a second press hides it again.
        cheatInputObject.SetActive(!cheatInputObject.activeSelf);
    }

    private void HideCheatInputUI()
    {
        cheatInputObject.SetActive(false);
    }

    //Keep the switch statement here so we can one - allocate resources to the cheats properly
    //Two - create our own input controller, because unity only allows for one input controller active at a time
    private void EvaluateCheatCode()
    {
        // Lower-cased, so the code matches regardless of case; surrounding spaces still prevent a
        // match.
        string cheatCode = cheatInputField.text.ToLower();
        switch (cheatCode)
        {
            case "packet protector":
                // Each Return with the matching text grants the amount again.
                ProfileManager.instance.GetCurrentPlayer().UpdateCurrency(10000);
                break;
        }
    }
}
