using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Picks a colour from the palette sprite's pixels while the pointer is held over it.
/// </summary>
public class ColorPicker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    #region Variables

    private Color[] imageColorData; // Store Pixels of Image on Awake 
    public Image colorPalette; // Our ColorPicker Image
    public Image paletteSelectionIndicator; // Our ColorPicker Marker representation
    private Color _currentColor;
    private bool pressed; // Are we holding down the Colorpicker or not

    public System.Action<Color> onColorChanged;
    private Vector3 initialIndicatorColorSelection;
    private Vector3 initialIndicatorPosition;

    #endregion Variables

    #region Caching properties

    /// <summary>
    /// Cache Our _CurrentColor & notifies <see cref="onColorChanged"/>
    /// </summary>
    public Color currentColor
    {
        get
        {
            return _currentColor;
        }
        set
        {
            SetColorValue(value);
        }
    }

    /// <summary>
    /// Returns the palette Width
    /// </summary>
    private int textureWidth
    {
        get
        {
            return colorPalette.sprite.texture.width;

        }
    }

    private int textureHeight
    {
        get
        {
            return colorPalette.sprite.texture.height;

        }
    }

    /// <summary>
    /// Returns the actual Image picker Width
    /// </summary>
    private float spriteWidth
    {
        get
        {
            return colorPalette.rectTransform.rect.width;
        }
    }

    private float spriteHeight
    {
        get
        {
            return colorPalette.rectTransform.rect.height;
        }
    }

    private float indicatorWidth
    {
        get
        {
            return paletteSelectionIndicator.rectTransform.rect.width;
        }
    }

    private float indicatorHeight
    {
        get
        {
            return paletteSelectionIndicator.rectTransform.rect.height;
        }
    }

    #endregion


    void Awake() {
        // The palette texture must be readable for GetPixels; the flat array is row-major from the
        // bottom row, matching the y * width + x index used later.
        imageColorData = colorPalette.sprite.texture.GetPixels(); // Get Pixel Data so we dont have to call GetPixel & CPU overhead
        initialIndicatorPosition = paletteSelectionIndicator.rectTransform.localPosition;
        Reset();
    }

    public void Reset() {
        paletteSelectionIndicator.rectTransform.localPosition = initialIndicatorPosition;
        // Reset restores the starting marker position and colour and notifies listeners of that
        // colour.
        SetColorValue(new Color32(241, 214, 214, 255));
    }

    void Update() {
        if (pressed)
        {
            UpdateColorPicker();
        }
    }

    /// <summary>
    /// Stores the value to <see cref="_currentColor"/> and notifies <see cref="onColorChanged"/>
    /// </summary>
    /// <param name="value">The color to be sored in <see cref="_currentColor"/></param>
    private void SetColorValue(Color value) {
        _currentColor = value;
        if(onColorChanged != null)
            onColorChanged(currentColor);
    }


    private void UpdateColorPicker() {
        // Get Cursor Position 
        Vector2 localCursor;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((colorPalette.transform as RectTransform), Input.mousePosition, colorPalette.canvas.worldCamera, out localCursor);

        //Pixels per unit  (local cursor applied position)
        Vector2 pixelPosition = localCursor + new Vector2(spriteWidth / 2, spriteHeight / 2);

        // Convert Hit coordinates to UV space
        float pixelU = (textureWidth / spriteWidth);
        float pixelV = (textureHeight / spriteHeight);

        // Set our center pixels
        int x = (int)(pixelPosition.x * pixelU);
        int y = (int)(pixelPosition.y * pixelV);

        #region Boundary  Cecks

        if (x < 0)
        {
            x = 0;
        }
        else if (x > textureWidth)
        {
            x = textureWidth;
        }

        if (y < 0)
        {
            y = 0;
        }
        else if (y > textureHeight)
        {
            y = textureHeight;
        }

        #endregion Boundary Checks

        // Clamped edge values fail this strict test, so the colour and marker are updated only for
        // cursors strictly inside the texture; x equal to the width would index past the row.
        if (x > 0 && x < textureWidth && y > 0 && y < textureHeight)
        {
            SetColorValue(imageColorData[(y * textureWidth) + x]);
            // The marker is offset by half its width left and half its height up from the cursor.
            paletteSelectionIndicator.transform.localPosition = localCursor + new Vector2(0 - (indicatorWidth / 2), (indicatorHeight / 2));
        }
    }

    #region UI Event Handlers
    public void OnPointerDown (PointerEventData eventData) {
        pressed = true;
    }
    
    public void OnPointerUp(PointerEventData eventData) {
        pressed = false;
    }

    #endregion UI Event Handlers
}
