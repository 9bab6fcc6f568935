/*
 * Provides a lazily created singleton for manager type T that survives scene loads. The first
 * GetInstance call loads a Resources prefab named after T, instantiates it under a shared
 * GameManagers object, and caches its T component for later calls.
 */
using UnityEngine;

/// <summary>
/// a singleton that can work from a prefab, stays around forever
/// </summary>
public class BaseGameManager<T> : MonoBehaviour where T : BaseGameManager<T> 
{
    static T s_instance;

    public static T GetInstance()
    {
        if (s_instance == null)
        {

            var prefab = Resources.Load(typeof(T).Name) as GameObject;
            if (prefab == null || prefab.GetComponent<T>() == null)
            {
                Debug.LogError("Prefab for game manager " + typeof(T).Name + " is not found");
                // Callers get null when the prefab or its T component is missing.
                return null;
            }

            var containerGO = GameObject.Find("GameManagers");
            if (containerGO == null )
            {
                containerGO = new GameObject("GameManagers");
                DontDestroyOnLoad(containerGO);
            }

            var instanceGo = Instantiate(prefab);
            instanceGo.transform.parent = containerGO.transform;
            s_instance = instanceGo.GetComponent<T>();
        }
           
        return s_instance;
    }
}
