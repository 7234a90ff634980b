/*
 * Hooks the Button on this object so that a click loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LaunchGame : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Launch);
    }
    private void Launch()
    {
        SceneManager.LoadScene(1);
    }
}
