/*
 * Lazily finds the scene's T component by searching loaded objects, then caches it.
 */
using UnityEngine;

public class BaseSceneManager<T> : MonoBehaviour where T : BaseSceneManager<T>
{
    static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = GameObject.FindObjectOfType<T>();
            }
            return s_instance;
        }
    }

}
