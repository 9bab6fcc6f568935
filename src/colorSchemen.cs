using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the chosen platform skin's splash texture on the shared splash material.
/// </summary>
public class colorSchemen : BaseSceneManager<colorSchemen>
{
    public Material splashMat;
    public List<Texture> splashTextures;

    /// <summary>
    /// Platform 0 uses the first texture and platform n the texture n - 11, as the carousel maps
    /// its buttons.
    /// </summary>
    public void SwitchSpot()
    {
        int id = BaseSceneManager<SkinManager>.Instance.currentSkinPlatform;
        splashMat.SetTexture("_Texture", splashTextures[id == 0 ? 0 : id - 11]);
    }
}
