/*
 * Top-level statements that drive the built scene step by step and print three snapshots through
 * the local function Show. Each action is followed by Host.Frame so that Update and the coroutines
 * can react before the screen is read.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part: builds the main scene, runs the player loop and hands on two touches, a tap on
// challenge 2's button and OK on the pop-up that opens, printing what the screen shows around each.
MainScene.Build();
// Two frames let Start and a first round of Update and coroutines run before the first printout.
Host.Frame(2);
Show("The challenge list");

// Index 1 is the second active ChallengeButton in hierarchy order, the one named Challenge1.
ChallengeButton button = BaseSceneManager<ChallengeUI>.Instance.GetComponentsInChildren<ChallengeButton>()[1];
Input.mousePosition = new Vector3(540, 1200, 0);
button.OnPointerDown(new PointerEventData());
Host.Frame();
button.OnPointerUp(new PointerEventData());
Host.Frame();
Show("After a tap on challenge 2");

BaseSceneManager<UI>.Instance.popUpChallenges.OK();
Host.Frame();
Show("After OK on the pop-up");

static void Show(string title)
{
    UI ui = BaseSceneManager<UI>.Instance;
    GameObject list = BaseSceneManager<ChallengeUI>.Instance.gameObject;
    Console.WriteLine("== " + title);
    Console.WriteLine("Menu: " + (ui.mainMenu.activeSelf ? "shown, \"" + ui.mainMenu.transform.GetComponentsInChildren<Text>()[0].text + "\"" : "hidden"));
    Console.WriteLine("Challenge list: " + (list.activeSelf ? "shown" : "hidden"));
    if (list.activeSelf)
    {
        // A button counts as done when its Image colour equals doneColor; the text comes from
        // child 1, the Label that MainScene adds after Icon.
        Console.WriteLine("  " + string.Join("  ", list.transform.GetComponentsInChildren<ChallengeButton>().Select(b =>
            b.transform.GetChild(1).GetComponent<Text>().text + (b.GetComponent<Image>().color.Equals(b.doneColor) ? " (done)" : ""))));
    }
    if (ui.popUpChallenges.gameObject.activeSelf)
    {
        Console.WriteLine("Pop-up: " + ui.popUpChallenges.type.text);
    }
    Transform level = BaseSceneManager<Base>.Instance.transform;
    if (level.childCount > 0)
    {
        Console.WriteLine("Level: " + level.childCount + " platforms, gravity " + Physics.gravity);
        for (int i = 0; i < level.childCount; i++)
        {
            Transform platform = level.GetChild(i);
            Console.WriteLine($"  y {platform.localPosition.y,6:F1}  turned {platform.localEulerAngles.y,5:F1}°");
        }
    }
}
