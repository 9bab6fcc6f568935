/*
 * Switches between three skin tabs (balls, platforms and branches), leaving exactly one menu
 * active after each Open call and moving a selector marker onto the chosen tab. A static instance
 * is set in Awake so other objects can reach it.
 */
using UnityEngine;

public class SkinChoose : MonoBehaviour
{
    public static SkinChoose instance;

    public GameObject menuBalls;
    public GameObject menuPlatforms;
    public GameObject menuBranches;

    public Transform selector;
    public Transform branchesTransform;
    public Transform platformsTransform;
    public Transform ballsTransform;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Start places the marker on the balls tab without changing which menu is active.
        selector.position = ballsTransform.position;
    }

    public void OpenBranches()
    {
        menuBalls.SetActive(false);
        menuPlatforms.SetActive(false);
        menuBranches.SetActive(true);
        selector.position = branchesTransform.position;
    }

    public void OpenPlatforms()
    {
        menuBalls.SetActive(false);
        menuPlatforms.SetActive(true);
        menuBranches.SetActive(false);
        selector.position = platformsTransform.position;
    }

    public void OpenBalls()
    {
        menuBalls.SetActive(true);
        menuPlatforms.SetActive(false);
        menuBranches.SetActive(false);
        selector.position = ballsTransform.position;

    }

}
