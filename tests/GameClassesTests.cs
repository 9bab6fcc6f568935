/*
 * Plays whole flows through the built main scene: starting a challenge level from its pop-up,
 * buying a skin in a GAME_WOF pop-up, the splash texture of a platform skin, localized text and
 * the no-ads purchase against the stub store. Each test reads component state, saved preferences
 * or Physics.gravity after a step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class GameClassesTests : EngineTest
{
    [Fact]
    public void OkOnAChallengePopUpStartsItsLevel()
    {
        MainScene.Build();
        Host.Frame(2);
        UI ui = BaseSceneManager<UI>.Instance;
        TaskManager.GetInstance().ShowPopUp(0);

        ui.popUpChallenges.OK();

        Transform level = BaseSceneManager<Base>.Instance.transform;
        float[] angles = Enumerable.Range(0, level.childCount).Select(i => level.GetChild(i).localEulerAngles.y).ToArray();
        // The challenge level has eight pieces, piece 2 at y -6, and runs with gravity doubled to
        // -9.81 × 2 = -19.62.
        Assert.Equal(8, angles.Length);
        Assert.Equal(-6f, level.GetChild(2).localPosition.y);
        Assert.True(BaseSceneManager<mc>.Instance.isChallenge);
        Assert.Equal(-9.81f * 2, Physics.gravity.y, 4);
        Assert.False(ui.mainMenu.activeSelf);
        Assert.False(BaseSceneManager<ChallengeUI>.Instance.gameObject.activeSelf);
        Assert.False(ui.popUpChallenges.gameObject.activeSelf);
        Assert.True(ui.click.isPlaying);

        // Task 3 restores normal gravity and turns the pieces differently; task 0 again gives
        // exactly the first angles.
        TaskManager.GetInstance().StartTask(3);
        Assert.Equal(-9.81f, Physics.gravity.y, 4);
        Assert.NotEqual(angles, Enumerable.Range(0, level.childCount).Select(i => level.GetChild(i).localEulerAngles.y));
        TaskManager.GetInstance().StartTask(0);
        Assert.Equal(angles, Enumerable.Range(0, level.childCount).Select(i => level.GetChild(i).localEulerAngles.y));
    }

    [Fact]
    public void WofPopUpSellsALockedSkin()
    {
        GameObject selectBg = null;
        ShopButton button = null;
        MainScene.Build();
        Host.Load(() =>
        {
            selectBg = MainScene.Make("SelectBg", null, typeof(RectTransform));
            button = MakeShopButton(2, null, selectBg, 100);
        });
        mc game = BaseSceneManager<mc>.Instance;
        game.gameId = GameType.GAME_WOF;
        // 60 coins against a price of 100.
        game.AddMoney(60);
        Host.Frame();
        TaskManager.GetInstance().ShowPopUp(0);
        Assert.False(BaseSceneManager<UI>.Instance.popUpChallenges.BuyButton.activeSelf);
        BaseSceneManager<UI>.Instance.popUpChallenges.BuySkin();
        popUp popUp = BaseSceneManager<UI>.Instance.popUp;
        Transform buy = popUp.BuyButton.transform;

        // Short of money: the price reads 100, child 3 of the buy button shows, and buying changes
        // nothing and leaves the pop-up open.
        button.Clicked();
        Assert.Equal("100", buy.GetChild(2).GetComponent<Text>().text);
        Assert.True(buy.GetChild(3).gameObject.activeSelf);
        popUp.BuySkin();
        Assert.Equal(60, game.currency);
        Assert.True(popUp.gameObject.activeSelf);

        // Now 110 coins: buying saves 110 - 100 = 10, finishes challenge 1, equips skin 2 and
        // closes the pop-up.
        game.AddMoney(50);
        button.Clicked();
        Assert.False(buy.GetChild(3).gameObject.activeSelf);
        popUp.BuySkin();
        Assert.Equal(10, PlayerPrefs.GetInt("currency"));
        Assert.True(ChallengeManager.GetInstance().isChallengeDone(1));
        Assert.Equal(2, BaseSceneManager<SkinManager>.Instance.currentSkin);
        Assert.True(BaseSceneManager<SkinManager>.Instance.skins[2].activeSelf);
        Assert.False(popUp.gameObject.activeSelf);
    }

    [Fact]
    public void PlatformSkinPutsItsSplashOnTheSplashMaterial()
    {
        MainScene.Build();
        Host.Frame();
        colorSchemen scheme = BaseSceneManager<colorSchemen>.Instance;
        Assert.Same(scheme.splashTextures[0], scheme.splashMat.GetTexture("_Texture"));

        // Platform skin 13 puts splash texture 2 on the material.
        BaseSceneManager<SkinManager>.Instance.SetSkinPlatform(13);

        Assert.Same(scheme.splashTextures[2], scheme.splashMat.GetTexture("_Texture"));
    }

    [Fact]
    public void LocalizedTextShowsItsTextWithTheValue()
    {
        LocalizedText text = null;
        // Fields are set inside Host.Load along with the object; capitalized gives REACH LEVEL 12
        // with 12 for XXX, and an all-red gradient makes any random colour red.
        Host.Load(() =>
        {
            text = MainScene.Make<LocalizedText>("Text", null);
            Host.Set(text, "textID", "skinLevel");
            Host.Set(text, "XXX", "12");
            Host.Set(text, "capitalized", true);
            Host.Set(text, "randomColor", true);
            Host.Set(text, "colorRange", new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.red, 1) } });
        });

        Assert.Equal("REACH LEVEL 12", text.GetComponent<Text>().text);
        Assert.Equal(Color.red, text.GetComponent<Text>().color);
    }

    [Fact]
    public void NoAdsIsSavedOnlyWhenTheStorePays()
    {
        MainScene.Build();
        popUp popUp = BaseSceneManager<UI>.Instance.popUp;

        // The stub store declines by default, so nothing is saved until storePays is true.
        popUp.Buy();
        Assert.False(PlayerPrefs.HasKey("noAds"));

        UnityPurchasing.storePays = true;
        popUp.Buy();
        Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
    }
}
