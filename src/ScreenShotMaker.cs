/*
 * Renders the scene camera into two render textures in turn when C is pressed and writes each as a
 * PNG to the persistent data path. A counter kept in PlayerPrefs under ScreenShotNumber numbers
 * each pair, so both files from one press share the same suffix. The coroutine waits for the end
 * of a frame after each target change before reading pixels.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class ScreenShotMaker : MonoBehaviour
{
    [SerializeField]
    private Camera camera;

    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private RenderTexture iPhonePlus;

    [SerializeField]
    private RenderTexture iPadPro;


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            StartCoroutine(MakeScreenShots());
        }
    }

    private IEnumerator MakeScreenShots()
    {
        int n = 0;

        if (PlayerPrefs.HasKey("ScreenShotNumber"))
        {
            n = PlayerPrefs.GetInt("ScreenShotNumber");
        }

        // The stored number is the last pair written, so a first run with no saved key produces
        // suffix 1.
        n++;

        camera.targetTexture = iPhonePlus;

        yield return new WaitForEndOfFrame();

        Texture2D Tex = new Texture2D(iPhonePlus.width, iPhonePlus.height, TextureFormat.RGB24, false);
        RenderTexture.active = iPhonePlus;

        camera.Render();
        Tex.ReadPixels(new Rect(0, 0, iPhonePlus.width, iPhonePlus.height), 0, 0);
        Tex.Apply();
        byte[] bytes = Tex.EncodeToPNG();

        Destroy(Tex);

        string screenShotPath = Application.persistentDataPath + "/iPhonePlus_" + n.ToString() + ".png";
        File.WriteAllBytes(screenShotPath, bytes);

        camera.targetTexture = null;


        yield return new WaitForEndOfFrame();

        camera.targetTexture = iPadPro;

        yield return new WaitForEndOfFrame();

        Tex = new Texture2D(iPadPro.width, iPadPro.height, TextureFormat.RGB24, false);
        RenderTexture.active = iPadPro;

        Tex.ReadPixels(new Rect(0, 0, iPadPro.width, iPadPro.height), 0, 0);
        Tex.Apply();
        bytes = Tex.EncodeToPNG();

        Destroy(Tex);

        screenShotPath = Application.persistentDataPath + "/iPadPro_" + n.ToString() + ".png";
        File.WriteAllBytes(screenShotPath, bytes);


        // The counter is saved only after both files are written, so an exception while writing
        // stops the coroutine first and the next press reuses the same number.
        PlayerPrefs.SetInt("ScreenShotNumber", n);
        camera.targetTexture = null;


        Debug.Log("Screenshots saved to: " + screenShotPath);
    }
}
