/*
 * Scrolls a holder vertically by pointer drag, with inertia. While the pointer is held, each
 * frame's vertical movement, divided by three, sets a speed, and any movement marks the pointer as
 * moved. The position adds that speed each frame and is clamped to minScroll..maxScroll, which
 * also stops the motion. Friction then slows the speed at 1000 units per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeUI : BaseSceneManager<ChallengeUI>
{
    [SerializeField]
    RectTransform skinHolder;

    
    [SerializeField]
    List<GameObject> skins;

    [SerializeField]
    float minScroll;

    [SerializeField]
    float maxScroll;


    private bool isPointerDown;
    public bool isPointerMoved;
    private Vector3 previousPointerPosition;
    private Vector3 previousFramePointerPosition;

    float currentSkinsSpeed;
    Vector2 currentSkinsPosition;

    private void OnEnable()
    {
        UpdateButtons();
        currentSkinsPosition = Vector2.zero;
    }

    void Update()
    {
        if (isPointerDown)
        {
            // Example: a 30 px move in a 0.02 s frame gives a delta of 10 and a speed of 500 units
            // per second.
            float delta = (Input.mousePosition.y - previousPointerPosition.y) / 3f;
            currentSkinsSpeed = delta / Time.deltaTime;
            if (Mathf.Abs(delta) > 0)
            {
                isPointerMoved = true;
            }
            previousPointerPosition = Input.mousePosition;
        }
        previousFramePointerPosition = Input.mousePosition;
        
        currentSkinsPosition.y += currentSkinsSpeed * Time.deltaTime;

        if (currentSkinsPosition.y > maxScroll)
        {
            currentSkinsPosition.y = maxScroll;
            currentSkinsSpeed = 0;
        }
        else if (currentSkinsPosition.y < minScroll)
        {
            currentSkinsPosition.y = minScroll;
            currentSkinsSpeed = 0;
        }

        // At 60 fps dec is about 16.7, so a speed of 500 fades out in half a second. A speed below
        // one step snaps to zero rather than flipping sign.
        float dec = Time.deltaTime * 1000;
        if (Mathf.Abs(currentSkinsSpeed) < dec)
        {
            currentSkinsSpeed = 0;
        }
        else
        {
            currentSkinsSpeed -= dec * Mathf.Sign(currentSkinsSpeed);
        }


        skinHolder.anchoredPosition = currentSkinsPosition;
    }

    public void UpdateButtons()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
        }
    }

    public void OnSkinClicked(int n)
    {
        if (!isPointerMoved)
        {
        }
    }

    public void OnPointerDown()
    {
        isPointerDown = true;
        isPointerMoved = false;
        previousPointerPosition = Input.mousePosition;
    }

    public void OnPointerUp()
    {
        isPointerMoved = false;

        isPointerDown = false;
    }

    public void CloseSkins()
    {
    }
}
