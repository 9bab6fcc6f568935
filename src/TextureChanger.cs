/*
 * Assigns the chosen texture to the material's _Texture property once at start.
 */
using UnityEngine;

public class TextureChanger : MonoBehaviour
{
    public Texture texturte;
    public Material mat;

    void Start()
    {
        mat.SetTexture("_Texture", texturte);
    }
}
