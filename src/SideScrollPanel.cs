using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swipe carousel of ShopButtons; each item occupies a 250-unit slot and the container offset
/// selects the item.
/// </summary>
public class SideScrollPanel : MonoBehaviour
{
    public enum SkinType
    {
        Skin = 0,
        Splash = 1
    }

    // Public variables
    public SkinType skinType;
    public Transform nativeContainer;                       // Start container with buttons
    public RectTransform scrollableContainer;               // Dynamic container for Scroll function 
    public GameObject applyButton;                          // Show button Apply in Panel
    public GameObject closeButton;                          // HIde button Close

    [Space]
    public RectTransform selectionTransform;                // Pointer for chosen skin
    public Transform descriptionTransform;                  // Block for description

    // Private variables
    private System.Collections.Generic.List<ShopButton> buttons;

    private float touchPivotCoordX;                          // Coords of touch-point at start of move
    private float baseCoordX;                                // Coord of container  at start of move
    private float targetCoordX;                              // X- Coord of container,  at end of each frame

    private float menuWidth;                                 // Length of grid-containers 
    private int baseItemIndex;                               // Index of Skin before changes in Skin Menu
    private int actualItemIndex;                             // Actual index of chosen item from Grid
    private int appliedItemIndex;                            // Index of Skin that was applied in Skin Menu

    private bool isBaseCoordDefined;


    ////////////////////////////////////////////////////////////

    void Awake()
    {
        // Buttons are moved from nativeContainer into scrollableContainer and laid out 250 units
        // apart, item i at x = 250 * i.
        RectTransform skinTransform = null;
        var localButtons = nativeContainer.GetComponentsInChildren<ShopButton>();
        buttons = new System.Collections.Generic.List<ShopButton>();

        for (int i = 0; i < localButtons.Length; i++)
        {
            buttons.Add(localButtons[i]);
        }

        // Transform items from local menu container to dynamic container
        for (int i = 0; i < buttons.Count; i++)
        {
            // Direct clicks are disabled; selection happens by scrolling and the Apply button.
            buttons[i].interactable = false;
            skinTransform = buttons[i].GetComponent<RectTransform>();
            skinTransform.SetParent(scrollableContainer);
            skinTransform.anchoredPosition = new Vector2(250 * i, 0);
        }

        // Example: 5 buttons give menuWidth 1250, so scrolling is clamped to x in [-1000, 0].
        menuWidth = buttons.Count * 250; // 250 - frame of Grid
    }


    void Update()
    {
        // Updating container position - touch moving
        if (Input.GetMouseButton(0))
        {
            // Touch start records the finger and container positions; movement is doubled relative
            // to finger travel.
            if (!isBaseCoordDefined)
            {
                isBaseCoordDefined = true;
                touchPivotCoordX = Input.mousePosition.x;
                baseCoordX = scrollableContainer.anchoredPosition.x;
            }

            targetCoordX = baseCoordX + (Input.mousePosition.x - touchPivotCoordX) * 2f;
        }
        else if (isBaseCoordDefined)
        {
            // On release the container snaps to the nearest item slot.
            isBaseCoordDefined = false;
            targetCoordX = actualItemIndex * -250f; // 250 - frame of Grid
        }

        // Restriction on targeted position
        targetCoordX = Mathf.Clamp(targetCoordX, -menuWidth + 250, 0);

        // Index from offset: x = -620 rounds -2.48 to -2, giving item 2. The clamp keeps this
        // within 0..Count-1.
        actualItemIndex = -Mathf.RoundToInt(targetCoordX / 250); // 250 - frame of Grid

        // Moving container to targeted position
        scrollableContainer.anchoredPosition =
            Vector2.Lerp(scrollableContainer.anchoredPosition,
            new Vector2(targetCoordX, 0),
            0.2f);


        // Check changing targeted item
        if (actualItemIndex != appliedItemIndex)
        {
            // Preview, description and buttons are refreshed only when the centred item changes,
            // not every frame.
            appliedItemIndex = actualItemIndex;

            // Check if item is unblocked
            if (buttons[appliedItemIndex].IsUnblocked())
            {
                // Hide description of challenge
                HideDescription();
            }
            else
            {
                // Show description of challenge
                ShowDescription(buttons[appliedItemIndex].GetDescription(), buttons[appliedItemIndex].GetStats());
            }

            // Preview selected skin
            buttons[appliedItemIndex].PreviewSkin();

            // Activation necessary buttons
            applyButton.SetActive(buttons[appliedItemIndex].IsUnblocked());
            // Close is shown exactly when Apply is hidden, i.e. for locked items.
            closeButton.SetActive(!applyButton.activeInHierarchy);
        }
    }


    /// <summary>
    /// Shows Apply or Close for the centred item and loads the saved carousel index for this skin
    /// type, then marks the currently applied skin.
    /// </summary>
    public void UpdatePanel()
    {
        applyButton.SetActive(buttons[appliedItemIndex].IsUnblocked());
        closeButton.SetActive(!applyButton.activeSelf);

        // Get index of skin from memory
        baseItemIndex = PlayerPrefs.GetInt("SMenu_" + skinType, 0);
        actualItemIndex = baseItemIndex;

        // Select actual skin-category
        for (int i = 0; i < buttons.Count; i++)
        {
            if (skinType == SkinType.Skin)
            {
                if (BaseSceneManager<SkinManager>.Instance.currentSkin == i)
                {
                    SetSelection(i);
                    break;
                }
            }
            else
            {
                int currentPlatform = BaseSceneManager<SkinManager>.Instance.currentSkinPlatform;
                // Splash platform ids are offset by 11 from the button index; platform 0
                // selects the first button.
                if (currentPlatform == 0 || currentPlatform == i + 11)
                {
                    SetSelection(i);
                    break;
                }
            }
        }
    }


    public void ApplySkin()
    {
        // Set skin in Shop tree
        buttons[appliedItemIndex].ApplySkin();
        // Set pointer skin container
        SetSelection(appliedItemIndex);
        // Save skin index in memory
        PlayerPrefs.SetInt("SMenu_" + skinType, appliedItemIndex);
    }


    /// <summary>
    /// Reactivates the panel and reapplies the skin that was current when UpdatePanel ran, undoing
    /// previews.
    /// </summary>
    public void ResetSkin()
    {
        gameObject.SetActive(true);
        // Return the previous skin
        buttons[baseItemIndex].ApplySkin();
    }


    /// <summary>
    /// Reparents the pointer so it scrolls with the chosen button.
    /// </summary>
    private void SetSelection(int itemId)
    {
        // Set pointer on selected item
        selectionTransform.SetParent(buttons[itemId].transform);
        selectionTransform.anchoredPosition = Vector2.zero;
    }


    private void ShowDescription(string descriptionText, string statsText)
    {
        // Show text
        descriptionTransform.GetChild(2).GetComponent<Text>().text = descriptionText;
        // Show stats
        descriptionTransform.GetChild(0).GetChild(2).GetComponent<Text>().text = statsText;

        descriptionTransform.gameObject.SetActive(true);
    }


    private void HideDescription()
    {
        descriptionTransform.gameObject.SetActive(false);
    }    
}
