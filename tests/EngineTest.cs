using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh over an empty persistentDataPath of its own.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString());
        Host.Reset();
    }

    /// <summary>
    /// A shop item as the skin menu holds it: the overlay at child 0, the progress bar at child 4,
    /// the price block at child 5.
    /// </summary>
    protected static ShopButton MakeShopButton(int iD, Transform parent, GameObject selectBg, int price = 0)
    {
        ShopButton button = MainScene.Make<ShopButton>("Shop" + iD, parent, typeof(RectTransform));
        button.iD = iD;
        button.price = price;
        button.selectBg = selectBg;
        button.overlay = MainScene.Make<Image>("Overlay", button.transform);
        for (int i = 1; i < 4; i++)
        {
            MainScene.Make("Art" + i, button.transform);
        }
        MainScene.Make<Image>("Progress", button.transform).gameObject.SetActive(false);
        GameObject priceBlock = MainScene.Make("PriceBlock", button.transform);
        MainScene.Make<Text>("Price", priceBlock.transform);
        priceBlock.SetActive(false);
        return button;
    }
}
