using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level: copies of the platform prefab one below the other round the column.
/// </summary>
public class Base : BaseSceneManager<Base>
{
    public GameObject platformPrefab;
    public int platformsCount = 10;
    public float platformSpacing = 3f;

    private List<GameObject> platforms = new List<GameObject>();

    /// <summary>
    /// The player's level, as the level map saves it.
    /// </summary>
    public static int currentLevel => PlayerPrefs.GetInt("currentLevel");

    /// <summary>
    /// Random is seeded with the id, so an id always gives the same level.
    /// </summary>
    public void CreateLevel(int id)
    {
        foreach (GameObject platform in platforms)
        {
            Destroy(platform);
        }
        platforms.Clear();

        Random.InitState(id);
        for (int i = 0; i < platformsCount; i++)
        {
            GameObject platform = Instantiate(platformPrefab, transform);
            platform.transform.localPosition = new Vector3(0, -i * platformSpacing, 0);
            platform.transform.localEulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
            platforms.Add(platform);
        }
    }
}
