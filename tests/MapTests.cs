/*
 * Drives map, screen-layout, screenshot and texture components through the test host. Each test
 * builds its objects inside Host.Load, steps frames with Host.Frame while setting Input, then
 * reads back transforms, renderers, PlayerPrefs or written files. The map test builds two stage
 * loops by hand and wires them into ChallengeMapManager and its camera. It then checks the state
 * after the ball's fall to the saved level and again after a tap. The other tests set one
 * component's fields, run frames or reload, and compare against fixed expected values.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : EngineTest
{
    /// <summary>
    /// Creates the named object under parent and deactivates it, so the code under test is what has
    /// to switch it on; the splash, tap bar and confetti all start this way.
    /// </summary>
    static GameObject Off(string name, Transform parent)
    {
        GameObject go = MainScene.Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds one loop of seven groups, where group 4 stays empty and each other group gets a Cloud
    /// animator and five stages, giving 30 stages per loop. Each stage holds a disabled Flag
    /// animator as child 0 and an inactive Confetti as child 1.
    /// </summary>
    static GameObject Loop(Transform parent)
    {
        GameObject loop = MainScene.Make("Loop", parent);
        for (int j = 0; j < 7; j++)
        {
            Transform group = MainScene.Make("Group", loop.transform).transform;
            if (j != 4)
            {
                MainScene.Make<Animator>("Cloud", group);
                for (int k = 1; k < 6; k++)
                {
                    Transform stage = MainScene.Make<SpriteRenderer>("Stage", group).transform;
                    // The j - j / 5 term closes the gap left by the empty group, so stage slots
                    // stay contiguous and 3.5 units apart: j = 3, k = 5 gives slot 19 at y -66.5,
                    // and j = 5, k = 1 gives slot 20 at y -70 rather than slot 25.
                    stage.localPosition = new Vector3(0, -3.5f * (5 * (j - j / 5) + k - 1), 0);
                    MainScene.Make<Animator>("Flag", stage).enabled = false;
                    Off("Confetti", stage);
                }
            }
        }
        return loop;
    }

    // Stages, numbers, sprites and locks from the saved level, the fall and landing, camera borders, a tap starting the level.
    [Fact]
    public void BallFallsToCurrentStageAndTapStartsIt()
    {
        // Level 35 makes stage index 35 the current one; with 30 stages per loop that lies in the
        // second loop, and the asserts expect both loops, 60 stages, to be numbered.
        PlayerPrefs.SetInt("currentLevel", 35);
        ChallengeMapManager map = null;
        Transform camera = null;
        Sprite[] sprites = Enumerable.Range(0, 30).Select(i => new Sprite()).ToArray();
        Host.Load(() =>
        {
            map = MainScene.Make<ChallengeMapManager>("Map", null);
            Transform ball = MainScene.Make("Ball", map.transform, typeof(Animator)).transform;
            ball.localPosition = new Vector3(0, 10, 0);
            camera = MainScene.Make<CMapCameraController>("Camera", null, typeof(Camera)).transform;
            camera.GetComponent<CMapCameraController>().ballTransform = map.ballTransform = ball;
            camera.gameObject.tag = "MainCamera";
            map.firstLoopContainer = Loop(map.transform).transform;
            map.loopPrefab = Host.Prefab(Loop(null));
            GameObject number = MainScene.Make("Number", null, typeof(RectTransform));
            MainScene.Make<Text>("Text", number.transform, typeof(RectTransform));
            map.stageNumberPrefab = Host.Prefab(number);
            map.stageNumbersContainer = MainScene.Make<RectTransform>("Numbers", null);
            map.ballAnimator = ball.GetComponent<Animator>();
            map.ballAnimator.enabled = false;
            map.splash = Off("Splash", null);
            map.tapBar = Off("TapBar", null);
            map.passedStageSprites = sprites;
        });
        // A press during the first frame, while the ball is still falling, must not show the
        // splash; by then the camera has only reached y 0.2.
        Input.SetMouseButton(true);
        Host.Frame();
        Input.SetMouseButton(false);
        Assert.Equal(.2f, camera.position.y, 3);
        Assert.False(map.splash.activeSelf);

        // After 250 frames the ball has landed at -3.5 * 35 = -122.5, and the camera sits one unit
        // above it at -121.5.
        Host.Frame(250);
        Transform numbers = map.stageNumbersContainer;
        Assert.Equal(60, numbers.childCount);
        Assert.Equal("1", numbers.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("60", numbers.GetChild(59).GetChild(0).GetComponent<Text>().text);
        // Indices count stage renderers in hierarchy order over both loops. Stage 29 takes
        // sprites[29] and stage 34 takes sprites[4], its index less 30. Stage 35 is current, white
        // and without a sprite, while stage 36 is grey with sorting order -36.
        SpriteRenderer[] stages = map.GetComponentsInChildren<SpriteRenderer>();
        Assert.Same(sprites[29], stages[29].sprite);
        Assert.Same(sprites[4], stages[34].sprite);
        Assert.Null(stages[35].sprite);
        Assert.Equal(Color.white, stages[35].color);
        Assert.Equal(new Color(.5f, .5f, .5f), stages[36].color);
        Assert.Equal(-36, stages[36].sortingOrder);
        Assert.Equal(-122.5f, map.ballTransform.localPosition.y);
        Assert.True(map.splash.activeSelf && map.ballAnimator.enabled && map.tapBar.activeSelf);
        // Stage 30's group, the first of the second loop, has its Cloud switched off, while stage
        // 35's group has its Cloud flag CD set. Only stage 34, the last passed one, shows confetti
        // and a running flag.
        Assert.False(stages[30].transform.parent.GetChild(0).gameObject.activeSelf);
        Assert.True(stages[35].transform.parent.GetChild(0).GetComponent<Animator>().GetBool("CD"));
        Assert.True(stages[34].transform.GetChild(1).gameObject.activeSelf);
        Assert.True(stages[34].transform.GetChild(0).GetComponent<Animator>().enabled);
        Assert.False(stages[35].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(stages[35].transform.GetChild(0).GetComponent<Animator>().enabled);
        Assert.Equal(-121.5f, camera.position.y, 3);
        Assert.Equal(768f, numbers.GetChild(35).position.y, 1);

        // Zeroing the saved level before the tap shows that the tap writes the map's level, 35,
        // back to PlayerPrefs.
        PlayerPrefs.SetInt("currentLevel", 0);
        Input.SetMouseButton(true);
        Host.Frame();
        Assert.Equal(35, PlayerPrefs.GetInt("currentLevel"));
        // The tap also clears the map-showing flag and loads build index 0, which destroys the map
        // and camera, so Unity's overloaded == reports both as null.
        Assert.False(ChallengeMapManager.IsMapShowingAvailable());
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(map == null && camera == null);
    }

    // A screen taller than 2:1 gets the notch and bottom-bar margins, 2:1 or less the plain ones.
    [Fact]
    public void MarginsFollowAspect()
    {
        // Sets the screen size before loading, so the scaler sees it when it starts, and returns
        // the margins object handed to it.
        RectTransform Margins(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
            RectTransform margins = null;
            Host.Load(() => Host.Set(MainScene.Make<UIScaler>("Scaler", null), "uiMargins", margins = MainScene.Make<RectTransform>("Margins", null)));
            return margins;
        }
        // A 2436 / 1125 screen is about 2.17, above 2:1, while 2160 / 1080 is exactly 2 and so
        // takes the plain margins.
        RectTransform tall = Margins(1125, 2436), plain = Margins(1080, 2160);
        // The height changes only after both loads and no frame runs, so the asserts read what
        // each scaler set at load.
        Screen.height = 1920;
        Assert.Equal(new Vector2(0, -100), tall.offsetMax);
        Assert.Equal(new Vector2(0, 250), tall.offsetMin);
        Assert.Equal(new Vector2(0, 0), plain.offsetMax);
        Assert.Equal(new Vector2(0, 170), plain.offsetMin);
    }

    // Key C writes both PNGs at the render textures' sizes, numbered on from the last run.
    [Fact]
    public void KeyCWritesNumberedScreenshots()
    {
        // Two runs with a host reset between them, so the file suffix must follow the run count,
        // _1 and then _2.
        for (int n = 1; n < 3; n++)
        {
            Host.Reset();
            Host.Load(() =>
            {
                ScreenShotMaker maker = MainScene.Make<ScreenShotMaker>("Maker", null);
                Host.Set(maker, "camera", MainScene.Make<Camera>("Camera", null));
                Host.Set(maker, "iPhonePlus", new RenderTexture(62, 110, 24));
                Host.Set(maker, "iPadPro", new RenderTexture(96, 128, 24));
            });
            Input.PressKey(KeyCode.C);
            Host.Frame(3);
            foreach ((string name, int w, int h) in new[] { ("iPhonePlus", 62, 110), ("iPadPro", 96, 128) })
            {
                byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, name + "_" + n + ".png"));
                // A PNG opens with an 8-byte signature, then the IHDR chunk's 4-byte length and
                // 4-byte type, so width and height are big-endian 32-bit values at offsets 16 and
                // 20.
                Assert.Equal(w, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
                Assert.Equal(h, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
            }
        }
    }

    // The texture goes onto the shared material at start.
    [Fact]
    public void TextureChangerSetsMaterialTexture()
    {
        TextureChanger changer = null;
        Host.Load(() =>
        {
            changer = MainScene.Make<TextureChanger>("Changer", null);
            changer.texturte = new Texture();
            changer.mat = new Material(Shader.Find("Column"));
        });
        Host.Frame();
        // The very same texture object, not a copy, is expected under _Texture after one frame.
        Assert.Same(changer.texturte, changer.mat.GetTexture("_Texture"));
    }
}
