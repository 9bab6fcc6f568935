/*
 * Numbered challenge button that turns doneColor once its task is done, and opens that task's
 * popup when tapped without dragging. Pointer down and up are forwarded to ChallengeUI, which
 * tracks whether the pointer moved in between. OnPointerUp must read that flag before calling
 * ChallengeUI.OnPointerUp, which clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChallengeButton : EventTrigger
{
    private Vector3 startScale;
    bool pointerDown;
    [SerializeField]
    public int btnId;
    public ShopBtnState state;
    public Color doneColor;

    void Start()
    {
    }

    void Update()
    {
        // Reads taskList by btnId every frame, so btnId must be a valid index into that list.
        if (TaskManager.GetInstance().taskList[btnId].isDone)
        {
            transform.GetChild(0).GetComponent<Image>().color = doneColor;
            GetComponent<Image>().color = doneColor;
        }
        // The label is one-based, so btnId 0 shows "1".
        transform.GetChild(1).GetComponent<Text>().text = (btnId + 1).ToString();
    }


    public override void OnPointerDown(PointerEventData data)
    {
        pointerDown = true;
        ChallengeUI.Instance.OnPointerDown();
        ChallengeUI.Instance.UpdateButtons();
    }

    public override void OnPointerExit(PointerEventData data)
    {
        pointerDown = false;
    }

    public override void OnPointerUp(PointerEventData data)
    {
        if (!ChallengeUI.Instance.isPointerMoved)
        {
            UI.Instance.click.Play();
            TaskManager.GetInstance().ShowPopUp(btnId);
            ChallengeUI.Instance.UpdateButtons();
        }

        ChallengeUI.Instance.OnPointerUp();
        pointerDown = false;
    }
}
