/*
 * Wires the five tutorial menu buttons so each one loads the scene that EnumHelper maps to
 * SceneType.Tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TutorialMenuUI : MonoBehaviour
{

    public Button basics, gainingPoints, attacking, defending, events;

    // Start is called before the first frame update
    void Start() {
        // All five listeners are identical, so which button is pressed does not change the scene
        // that loads.
        basics.onClick.AddListener(() => { SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.Tutorial)); });
        gainingPoints.onClick.AddListener(() => { SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.Tutorial)); });
        attacking.onClick.AddListener(() => { SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.Tutorial)); });
        defending.onClick.AddListener(() => { SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.Tutorial)); });
        events.onClick.AddListener(() => { SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.Tutorial)); });
    }
}
