/*
 * An ad slot button. It shows an assigned image ad and reports a view to the server when it is
 * initialized, or re-enabled after it has ad data, while active. A click reports the click, opens
 * the ad's URL and locks the button for one second. While the pointer is over the slot, the cursor
 * becomes cursorTexture, and it is reset on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ClickableAd : Ad, IPointerEnterHandler, IPointerExitHandler {

    Image image;
    Button button;
    AdData data;
    public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Cursor.SetCursor(null, hotSpot, cursorMode);
    }


    /// <summary>
    /// Called by AdManager on each rotation; the Button and Image are fetched here because this may
    /// run before any other setup.
    /// </summary>
    public void InitializeAd(AdData data, Sprite sprite)
    {
        button = GetComponent<Button>();
        image = GetComponent<Image>();

        this.data = data;
        image.sprite = sprite;
        AdViewed(data);
        // Clearing listeners keeps handlers from earlier ads from stacking on rotation; ads with a
        // null or empty URL end with no handler, so clicks do nothing.
        button.onClick.RemoveAllListeners();

        if(data.URL == null || data.URL == "")
        {
         
            return;
        }

        button.onClick.AddListener(() => {

            StartCoroutine(AdClickCooldown(button));

            AdClicked(data);
            
        });
    }

    void OnEnable()
    {
        // Centers the cursor hotspot using integer division, so a 33×33 texture gives (16,16);
        // cursorTexture must be assigned before the object is enabled.
        hotSpot = new Vector2((float)(cursorTexture.width / 2), (float)(cursorTexture.height / 2));
        if (data != null)
        {
            AdViewed(data);
        }
    }

    void AdViewed(AdData data)
    {
        // Coroutines cannot start on an inactive object, so views of hidden slots are not
        // reported.
        if ((gameObject.activeInHierarchy)) {
            StartCoroutine(WWWQuery.instance.UpdateAdViewData(data));
        }
    }

    void AdClicked(AdData data)
    {
        StartCoroutine(WWWQuery.instance.UpdateAdClickData(data));
        OpenURL(data.URL);
    }

    IEnumerator AdClickCooldown(Button button)
    {
        button.interactable = false;
        yield return new WaitForSeconds(1f);
        button.interactable = true;
    }

    void OpenURL(string URL)
    {
       Application.OpenURL(URL);
    }


}
