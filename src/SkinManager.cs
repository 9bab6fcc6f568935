/*
 * Holds the chosen ball, platform and column skin indices, restoring them from PlayerPrefs in
 * Start and writing each back whenever a Set method runs. A ball skin is shown by activating one
 * object from the skins list. A column skin is shown by swapping the column material's shader and
 * texture. A platform skin is shown by updating the index and asking colorSchemen to switch. The
 * Preview methods change what is shown without saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinManager : BaseSceneManager<SkinManager>
{

    public List<GameObject> skins;
    public Material platformMat;
    public Material columnMat;

    public List<Texture> textures;

    public int currentSkin;
    public int currentSkinPlatform;
    public int currentSkinColumn;

    private void Start()
    {
        if (PlayerPrefs.HasKey("currentSkin"))
        {
            currentSkin = PlayerPrefs.GetInt("currentSkin");
            SetSkin(currentSkin);
        }
        else
        {
            SetSkin(0);
        }

        if (PlayerPrefs.HasKey("currentSkinPlatform"))
        {
            currentSkinPlatform = PlayerPrefs.GetInt("currentSkinPlatform");
            SetSkinPlatform(currentSkinPlatform);
        }
        else
        {
            SetSkinPlatform(0);
        }

        if (PlayerPrefs.HasKey("currentSkinColumn"))
        {
            currentSkinColumn = PlayerPrefs.GetInt("currentSkinColumn");
            SetSkinColumn(currentSkinColumn);
        }
        else
        {
            SetSkinColumn(0);
        }
    }

    public GameObject ActiveSkin()
    {
        return skins[currentSkin];
    }

    public void SetSkin(int skinId)
    {
        currentSkin = skinId;
        for (int i = 0; i < skins.Count; i++)
        {
            // Every other skin object is deactivated, so an id outside the list leaves none
            // visible.
            skins[i].gameObject.SetActive(i == skinId);
        }
        PlayerPrefs.SetInt("currentSkin", currentSkin);
    }

    public void PreviewSkin(int id)
    {
        for (int i = 0; i < skins.Count; i++)
        {
            skins[i].gameObject.SetActive(i == id);
        }
    }

    public void PreviewSplash(int id)
    {
        // Unlike PreviewSkin, this overwrites currentSkinPlatform, though it does not write it to
        // PlayerPrefs.
        currentSkinPlatform = id;
        BaseSceneManager<colorSchemen>.Instance.SwitchSpot();
    }

    public void SetSkinColumn(int skinId)
    {
        currentSkinColumn = skinId;
        if (skinId == 0)
        {
            columnMat.shader = Shader.Find("CustomMaterial");
        }
        else
        {
            columnMat.shader = Shader.Find("CustomMaterialNormal");
            // Column textures are indexed from skin id 12, so id 12 uses textures[0] and id 13
            // uses textures[1].
            columnMat.SetTexture("_Texture", textures[skinId - 12]);
        }

        PlayerPrefs.SetInt("currentSkinColumn", currentSkinColumn);
    }

    public void SetSkinPlatform(int skinId)
    {
        currentSkinPlatform = skinId;
        BaseSceneManager<colorSchemen>.Instance.SwitchSpot();
        PlayerPrefs.SetInt("currentSkinPlatform", currentSkinPlatform);
    }
}
