using TMPro;
using UnityEngine;

/// <summary>
/// An input field of a sign-in form.
/// </summary>
public class ValidatedInputField : MonoBehaviour
{
    public TMP_InputField inputField;
}
