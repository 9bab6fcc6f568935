/*
 * Sets the top and bottom insets of the UI margin rectangle from the screen aspect ratio, in Awake
 * or whenever it is called.
 */
using UnityEngine;

public class UIScaler : BaseSceneManager<UIScaler>
{
    [SerializeField]
    private RectTransform uiMargins;

    private void Awake()
    {
        UpdateMargins();
    }

    public void UpdateMargins()
    {
        float notchOffset = 0;
        float lowerMargin = 170;

        // A 2436 by 1125 screen (about 2.17) gets a 100-unit top inset and a 250-unit bottom
        // margin, while 1920 by 1080 keeps 0 and 170.
        if ((float)Screen.height / Screen.width > 2f)
        {
            notchOffset = -100;
            lowerMargin = 250;
        }

        // Device notch occupiying
        uiMargins.offsetMax = new Vector2(0, notchOffset);
        // Device stripe occupiying
        uiMargins.offsetMin = new Vector2(0, lowerMargin);
    }
}
