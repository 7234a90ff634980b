/*
 * Two-state light that tints a UI image and, when one is assigned, switches a scene Light on or
 * off with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorLight : MonoBehaviour
{
    public Image lightSprite;

    public Color disabledColor;
    public Color enabledColor;

    public Light lightObj;
    bool isEnabled = false;

    /// <summary>
    /// The overloads chain downward and store any colors they are given before SetLightState runs,
    /// so the new colors apply to the first state shown.
    /// </summary>
    public void Initialize( bool isEnabled, Color enabledColor, Color disabledColor )
    {
        this.disabledColor = disabledColor;
        Initialize( isEnabled, enabledColor );
    }
    public void Initialize( bool isEnabled, Color enabledColor )
    {
        this.enabledColor = enabledColor;
        Initialize( isEnabled );
    }
    public void Initialize( bool isEnabled )
    {
        SetLightState( isEnabled );
    }

    public void SetLightState( bool isEnabled )
    {
        this.isEnabled = isEnabled;
        if ( this.isEnabled )
        {
            lightSprite.color = enabledColor;
            
        }
        else
        {
            lightSprite.color = disabledColor;
        }

        // lightObj is optional; when assigned, it is on exactly when isEnabled is true.
        if(lightObj != null)
        {
            lightObj.enabled = this.isEnabled;
        }
    }
}
