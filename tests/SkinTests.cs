/*
 * Checks the skin shop against a scene from MainScene.Build: shop buttons, the swiping carousel
 * panel, SkinManager's set and preview calls, and the tab switcher. Tests seed challenge progress
 * through ChallengeManager and drive components by direct calls, Input and Host.Frame. They then
 * read back which ball skin objects are active, material texture names and PlayerPrefs. The
 * restore test rebuilds after Host.Reset and expects only the set values to come back, not the
 * previewed ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainScene;

public class SkinTests : EngineTest
{
    static SkinManager Skins => BaseSceneManager<SkinManager>.Instance;

    static ChallengeManager Tasks => BaseGameManager<ChallengeManager>.GetInstance();

    /// <summary>
    /// Reads the name of the texture bound to _Texture, so asserts can compare names such as
    /// splash12.
    /// </summary>
    static string Tex(Material m) => m.GetTexture("_Texture").name;

    static string Splash => Tex(BaseSceneManager<colorSchemen>.Instance.splashMat);

    /// <summary>
    /// Active flag of each ball skin object in skins order; the single true entry marks the skin on
    /// show.
    /// </summary>
    static bool[] Balls => Skins.skins.Select(g => g.activeSelf).ToArray();

    // Lock, selection, progress, WOF price; click applies or explains.
    [Fact]
    public void ShopButtons()
    {
        MainScene.Build();
        // With challenges 0, 11 and 12 done, the overlay check expects the buttons for skins 0 and
        // 1 unlocked and skin 2 locked.
        foreach (int i in new[] { 0, 11, 12 })
        {
            Tasks.SetChallengeStatus(i, true);
        }
        // Progress 2 on counter 1 gives skin 2's bar a fill of 2 / 5 = 0.4 and the popup score
        // text 2/5.
        Tasks.challengeCounter[1] = 2;
        // Under the WOF game type a locked button shows a price badge as child 5, while the
        // unlocked b[1] does not.
        BaseSceneManager<mc>.Instance.gameId = GameType.GAME_WOF;
        ShopButton[] b = new ShopButton[5];
        GameObject bg = null;
        Host.Load(() =>
        {
            bg = Make("SelectBg", null, typeof(RectTransform));
            int[] ids = { 0, 1, 2, 12, 13 };
            for (int i = 0; i < 5; i++)
            {
                b[i] = MakeShopButton(ids[i], null, bg, 9 * i);
                b[i].transform.localPosition = new Vector3(9 * i, 0, 0);
            }
            // These two flags make buttons 3 and 4 act on the splash and column materials instead
            // of the ball.
            b[3].isPlatform = true;
            b[4].isColumn = true;
        });
        Host.Frame();
        Assert.Equal(new[] { false, false, true }, b.Take(3).Select(x => x.overlay.gameObject.activeSelf));
        Transform t = b[2].transform;
        Assert.True(t.GetChild(4).gameObject.activeSelf);
        Assert.Equal(.4f, t.GetChild(4).GetComponent<Image>().fillAmount, 3);
        Assert.True(t.GetChild(5).gameObject.activeSelf);
        Assert.Equal("18", t.GetChild(5).GetChild(0).GetComponent<Text>().text);
        Assert.False(b[1].transform.GetChild(5).gameObject.activeSelf);
        // With skin 0 current, the selection background sits on b[0]; applying skin 1 moves it to
        // b[1] after a frame.
        Assert.Equal(b[0].transform.position, bg.transform.position);

        b[1].Clicked();
        Host.Frame();
        Assert.Equal(new[] { false, true, false }, Balls);
        Assert.Equal(b[1].transform.position, bg.transform.position);
        b[3].Clicked();
        Assert.Equal("splash12", Splash);
        b[4].Clicked();
        Assert.Equal("column13", Tex(Skins.columnMat));

        // Clicking a locked button opens the popup with its condition and progress instead of
        // applying the skin.
        b[2].Clicked();
        popUp pop = BaseSceneManager<UI>.Instance.popUp;
        Assert.True(pop.gameObject.activeSelf);
        Assert.Equal("Reach level 5", pop.type.text);
        Assert.Equal("2/5", pop.score.text);
    }

    // Layout, swipe, snap, preview, locked item, apply, reset, refresh.
    [Fact]
    public void Carousel()
    {
        MainScene.Build();
        Tasks.SetChallengeStatus(0, true);
        Tasks.challengeCounter[1] = 2;
        SideScrollPanel p = null;
        Transform d = null;
        Host.Load(() =>
        {
            p = Make<SideScrollPanel>("Panel", null, typeof(RectTransform));
            p.nativeContainer = Make("Native", p.transform).transform;
            p.scrollableContainer = Make<RectTransform>("Row", p.transform);
            GameObject bg = Make("Bg", p.transform, typeof(RectTransform));
            p.applyButton = Make("Apply", p.transform);
            p.closeButton = Make("Close", p.transform);
            p.selectionTransform = Make<RectTransform>("Selection", p.transform);
            d = p.descriptionTransform = Make("Desc", p.transform).transform;
            // Each pass adds a D text under Desc and an S text under the first D, so the first D
            // ends with three S children, the third of which shows the progress.
            for (int i = 0; i < 3; i++)
            {
                MakeShopButton(i, p.nativeContainer, bg);
                Make<Text>("D", d);
                Make<Text>("S", d.GetChild(0));
            }
        });
        RectTransform row = p.scrollableContainer;
        // Before any frame the buttons are already laid out in the row, the third at x 500; the
        // snap to -250 below centres the second.
        Assert.Equal(500, row.GetChild(2).localPosition.x);
        Host.Frame();
        p.UpdatePanel();
        // A 100-pixel drag left while held moves the row and previews skin 1, the unlocked one
        // nearest the centre, so the description stays hidden.
        Input.mousePosition.x = 600;
        Input.SetMouseButton(true);
        Host.Frame();
        Input.mousePosition.x = 500;
        Host.Frame(50);
        Assert.Equal(-200, row.anchoredPosition.x, 1);
        Assert.Equal(new[] { false, true, false }, Balls);
        Assert.False(d.gameObject.activeSelf);
        // On release the row settles at -250, centring button 1.
        Input.SetMouseButton(false);
        Host.Frame(50);
        Assert.Equal(-250, row.anchoredPosition.x, 1);

        // ApplySkin makes the previewed skin current, saves it under SMenu_Skin and reparents the
        // selection marker to that button.
        p.ApplySkin();
        Assert.Equal(1, Skins.currentSkin);
        Assert.Equal(1, PlayerPrefs.GetInt("SMenu_Skin"));
        Assert.Same(row.GetChild(1), p.selectionTransform.parent);
        p.ResetSkin();
        Assert.Equal(0, Skins.currentSkin);

        // A second drag from x 500 to 400 previews the locked skin 2, whose requirement and
        // progress show, with only the close button offered.
        Input.SetMouseButton(true);
        Host.Frame();
        Input.mousePosition.x = 400;
        Host.Frame(50);
        Assert.True(Skins.skins[2].activeSelf);
        Assert.True(d.gameObject.activeSelf);
        Assert.Equal("Reach level 5", d.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("2 / 5", d.GetChild(0).GetChild(2).GetComponent<Text>().text);
        Assert.True(p.closeButton.activeSelf);
        Assert.False(p.applyButton.activeSelf);

        // UpdatePanel keeps the locked-item buttons and puts the selection marker back under
        // button 0, matching current skin 0.
        p.UpdatePanel();
        Assert.False(p.applyButton.activeSelf);
        Assert.True(p.closeButton.activeSelf);
        Assert.Same(row.GetChild(0), p.selectionTransform.parent);
        p.ResetSkin();
        Assert.Equal(1, Skins.currentSkin);
    }

    // Skins set and previewed; saved ones restored at the next start.
    [Fact]
    public void SkinsAndRestore()
    {
        MainScene.Build();
        Host.Frame();
        SkinManager s = Skins;
        s.SetSkin(2);
        // The preview changes the shown ball without replacing the saved skin 2, as the restore
        // below proves.
        s.PreviewSkin(1);
        Assert.Equal(new[] { false, true, false }, Balls);
        s.SetSkinPlatform(12);
        Assert.Equal("splash12", Splash);
        s.PreviewSplash(13);
        Assert.Equal("splash13", Splash);
        // A nonzero column skin switches the material to the CustomMaterialNormal shader with its
        // own texture, and skin 0 goes back to CustomMaterial.
        s.SetSkinColumn(13);
        Assert.Equal("CustomMaterialNormal", s.columnMat.shader.name);
        Assert.Equal("column13", Tex(s.columnMat));
        s.SetSkinColumn(0);
        Assert.Equal("CustomMaterial", s.columnMat.shader.name);
        s.SetSkinColumn(12);

        // After reset and rebuild only set values return: ball 2 rather than the previewed 1,
        // splash 12 rather than 13, and column 12.
        Host.Reset();
        MainScene.Build();
        Host.Frame();
        Assert.Equal(new[] { false, false, true }, Balls);
        Assert.Equal("splash12", Splash);
        Assert.Equal("column12", Tex(Skins.columnMat));
    }

    // A tab opens only its menu and takes the selector.
    [Fact]
    public void Tabs()
    {
        SkinChoose t = null;
        // Seven objects 100 units apart: 0 to 2 are the menus, 3 is the selector, and 4 to 6 are
        // the tab anchors at x 400, 500 and 600.
        GameObject[] g = new GameObject[7];
        Host.Load(() =>
        {
            t = Make<SkinChoose>("Tabs", null);
            for (int i = 0; i < 7; i++)
            {
                g[i] = Make("G", t.transform);
                g[i].transform.localPosition = new Vector3(100 * i, 0, 0);
            }
            t.menuBalls = g[0];
            t.menuPlatforms = g[1];
            t.menuBranches = g[2];
            t.selector = g[3].transform;
            t.ballsTransform = g[4].transform;
            t.platformsTransform = g[5].transform;
            t.branchesTransform = g[6].transform;
        });
        // The selector's x must match the opened tab's anchor, and only that tab's menu may be
        // active.
        void Check(float x, params bool[] open)
        {
            Assert.Equal(x, t.selector.position.x);
            Assert.Equal(open, g.Take(3).Select(m => m.activeSelf));
        }
        Host.Frame();
        // At start the selector sits on the balls tab anchor at 400.
        Assert.Equal(400, t.selector.position.x);
        t.OpenPlatforms();
        Check(500, false, true, false);
        t.OpenBranches();
        Check(600, false, false, true);
        t.OpenBalls();
        Check(400, true, false, false);
    }
}
