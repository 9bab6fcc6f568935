using UnityEngine;

/// <summary>
/// The game's controller: its mode, the player's money and the physics of a challenge.
/// </summary>
public class mc : BaseSceneManager<mc>
{
    public GameType gameId;
    public int currency;
    public bool isChallenge;

    private Vector3 normalGravity;

    private void Awake()
    {
        currency = PlayerPrefs.GetInt("currency");
        normalGravity = Physics.gravity;
    }

    public void AddMoney(int amount)
    {
        currency += amount;
        PlayerPrefs.SetInt("currency", currency);
    }

    /// <summary>
    /// Gravity challenges double or halve the normal gravity; anything else keeps it.
    /// </summary>
    public void UpdateParameters()
    {
        TaskManager.TASK_TYPE taskType = isChallenge ? BaseGameManager<TaskManager>.GetInstance().taskType : TaskManager.TASK_TYPE.TASK_NONE;
        if (taskType == TaskManager.TASK_TYPE.TASK_GRAVITY_HIGH)
        {
            Physics.gravity = normalGravity * 2f;
        }
        else if (taskType == TaskManager.TASK_TYPE.TASK_GRAVITY_LOW)
        {
            Physics.gravity = normalGravity * .5f;
        }
        else
        {
            Physics.gravity = normalGravity;
        }
    }
}
