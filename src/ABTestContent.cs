/*
 * Exposes a background picture and alternate UI font and level text through a static instance
 * assigned in Awake.
 */
using UnityEngine;

public class ABTestContent : MonoBehaviour
{
	public static ABTestContent instance;

	[Header("BG Picture")]
	public GameObject bgPicture;

	[Header("New UI")]
	public Font newUiFont;
	public GameObject newUiLevelText;	

    void Awake()
	{
		instance = this;
	}
}
