/*
 * Makes the attached Button open one of two survey pages in the browser when clicked, choosing
 * which page once at Start from surveyNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurveyButton : MonoBehaviour {
    public int surveyNum;

    private string URL = "https://www.surveymonkey.com/r/EXAMPLE1";
    private string URL2 = "https://www.surveymonkey.com/r/EXAMPLE2";
    void Start() {
        // Only values 0 and 1 add a listener; any other surveyNum leaves the button doing nothing.
        if (surveyNum == 0) {
            transform.GetComponent<Button>().onClick.AddListener(() => {
                Application.OpenURL(URL);
            });
        } else if (surveyNum == 1) {
            transform.GetComponent<Button>().onClick.AddListener(() => {
                Application.OpenURL(URL2);
            });
        }
    }
}
