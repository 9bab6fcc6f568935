/*
 * Builds the game's scene in one pass: a camera, the mc controller, the level with a platform
 * prefab, the skin and splash managers, and the UI with its menu title, two hidden pop-ups and a
 * challenge list. Every object goes through Make or Make<T>, which name, parent and equip a
 * GameObject. The challenge list gets one button per task in TaskManager's list, each with an Icon
 * and a Label child, and Program reads those children back by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's main scene as Unity holds it, with blank placeholders for its art.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        // Building inside Load holds back Awake and OnEnable until the lambda returns, so fields
        // such as platformPrefab and skinHolder are already set when the scripts first run.
        Host.Load(() =>
        {
            Make<Camera>("Main Camera", null).gameObject.tag = "MainCamera";
            Make<mc>("mc", null);

            Base level = Make<Base>("Base", null);
            // Prefab takes the platform and its children out of the scene's object list, so it
            // stays out of the frame loop and Base.CreateLevel copies it with Instantiate.
            level.platformPrefab = Host.Prefab(new GameObject("Platform"));
            // Eight platforms replace Base's default of ten.
            level.platformsCount = 8;

            SkinManager skinManager = Make<SkinManager>("SkinManager", null);
            skinManager.skins = new List<GameObject> { Make("Ball", null), Make("BallStriped", null), Make("BallDotted", null) };
            skinManager.platformMat = new Material(Shader.Find("CustomMaterial"));
            skinManager.columnMat = new Material(Shader.Find("CustomMaterial"));
            skinManager.textures = new List<Texture> { new Texture { name = "column12" }, new Texture { name = "column13" } };

            colorSchemen scheme = Make<colorSchemen>("colorSchemen", null);
            scheme.splashMat = new Material(Shader.Find("Splash"));
            // SwitchSpot picks index 0 for platform skin 0 and id - 11 otherwise, so the order
            // here matters: skin 12 gets index 1, splash12, and skin 13 gets index 2, splash13.
            scheme.splashTextures = new List<Texture> { new Texture { name = "splash0" }, new Texture { name = "splash12" }, new Texture { name = "splash13" } };

            UI ui = Make<UI>("UI", null, typeof(RectTransform));
            ui.click = Make<AudioSource>("Click", ui.transform);
            ui.mainMenu = Make("MainMenu", ui.transform, typeof(RectTransform));
            LocalizedText title = Make<LocalizedText>("Title", ui.mainMenu.transform, typeof(RectTransform));
            Host.Set(title, "textID", "tapToPlay");
            Host.Set(title, "XXX", string.Empty);
            ui.popUp = MakePopUp("PopUp", ui.transform);
            ui.popUpChallenges = MakePopUp("PopUpChallenges", ui.transform);

            ChallengeUI challenges = Make<ChallengeUI>("Challenges", ui.transform, typeof(RectTransform));
            RectTransform content = Make<RectTransform>("Content", challenges.transform);
            int count = TaskManager.GetInstance().taskList.Count;
            Host.Set(challenges, "skinHolder", content);
            // The scroll limit is 150 per task beyond the fifth: with 8 tasks it is 150 × (8 − 5)
            // = 450, and with fewer than five tasks it comes out negative.
            Host.Set(challenges, "maxScroll", 150f * (count - 5));
            for (int i = 0; i < count; i++)
            {
                ChallengeButton button = Make<ChallengeButton>("Challenge" + i, content, typeof(RectTransform), typeof(Image));
                button.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -150 * i);
                button.btnId = i;
                button.doneColor = new Color(.3f, .8f, .3f);
                Make("Icon", button.transform, typeof(RectTransform), typeof(Image));
                // Icon is child 0 and Label is child 1; Program.Show reads the label text through
                // GetChild(1), so this order must stay.
                Make("Label", button.transform, typeof(RectTransform), typeof(Text));
            }
        });
    }

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// T is prepended to the component list so the object always has it, and GetComponent then
    /// returns the first T on the object.
    /// </summary>
    public static T Make<T>(string name, Transform parent, params Type[] components) where T : Component
    {
        return Make(name, parent, components.Prepend(typeof(T)).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// A hidden pop-up with the children that popUp reads; the buy button's child 2 is its price and
    /// child 3 its lock.
    /// </summary>
    static popUp MakePopUp(string name, Transform parent)
    {
        popUp popUp = Make<popUp>(name, parent, typeof(RectTransform));
        popUp.type = Make<Text>("Type", popUp.transform);
        popUp.score = Make<Text>("Score", popUp.transform);
        popUp.sprite = Make<Image>("Sprite", popUp.transform);
        popUp.Ok = Make("Ok", popUp.transform);
        popUp.Back = Make("Back", popUp.transform);
        popUp.BuyButton = Make("BuyButton", popUp.transform);
        // These four children are made in this order because popUp finds them by index under
        // BuyButton; adding one before Price or Lock would shift them.
        Make("Background", popUp.BuyButton.transform);
        Make("Label", popUp.BuyButton.transform);
        Make<Text>("Price", popUp.BuyButton.transform);
        Make("Lock", popUp.BuyButton.transform);
        popUp.BuyButton.SetActive(false);
        popUp.gameObject.SetActive(false);
        return popUp;
    }
}
