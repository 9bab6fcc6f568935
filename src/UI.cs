using UnityEngine;

/// <summary>
/// The screens: the main menu, the challenge list and the two pop-ups.
/// </summary>
public class UI : BaseSceneManager<UI>
{
    public AudioSource click;
    public popUp popUp;
    public popUp popUpChallenges;
    public GameObject mainMenu;

    public void Play()
    {
        mainMenu.SetActive(false);
    }

    public void CloseChallenges()
    {
        BaseSceneManager<ChallengeUI>.Instance.gameObject.SetActive(false);
    }
}
