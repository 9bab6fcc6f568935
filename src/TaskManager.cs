/*
 * Keeps the list of challenges, each with a type, a target value, a localized description key and
 * a done flag. The done flags are persisted as taskDone0, taskDone1 and so on in PlayerPrefs.
 * StartTask switches the game into challenge mode and builds that challenge's level, and
 * ChallengeDone marks the current challenge once the score reaches its target. A challenge counts
 * as unlocked when its index is at most one past the highest completed index found by Load.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TaskDescr
{
    public TaskManager.TASK_TYPE taskType;
    public int value;
    public string description;
    public bool isDone;
}

public class TaskManager : BaseGameManager<TaskManager>
{
    public enum TASK_TYPE
    {
        TASK_NONE, // 0
        TASK_GRAVITY_HIGH, // 1
        TASK_GRAVITY_LOW, // 2
        TASK_LAVA, // 3
        TASK_PERFECTS, // 4
        TASK_PLATFORMS, // 5
        TASK_REVERSE_CONTROLS,
        TASK_REVERSE_CAMERA,
        TASK_LONG_LEVEL,
        TASK_HARD_LEVELS,
        TASK_HIGH_SCORE,
        TASK_TINY_HOLES,
    }

    public List<TaskDescr> taskList;

    public int currentId = -1;
    public TASK_TYPE taskType;
    public int taskScore;

    private int lastPassedChallengeIndex;

    /// <summary>
    /// A first start, with nothing saved, begins with only challenge 0 done; later starts load the
    /// saved progress.
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("taskDone0"))
        {
            ResetSaves();
        }
        taskType = TASK_TYPE.TASK_NONE;
        Load();
    }

    public void StartTask(int id)
    {
        currentId = id;
        taskType = taskList[id].taskType;
        BaseSceneManager<mc>.Instance.isChallenge = true;
        BaseSceneManager<Base>.Instance.CreateLevel(id);
        BaseSceneManager<mc>.Instance.UpdateParameters();
        BaseSceneManager<UI>.Instance.Play();
        BaseSceneManager<UI>.Instance.CloseChallenges();
    }

    public void ChallengeDone(int score = 0)
    {
        // A score equal to the target counts. The default score of 0 completes only a challenge
        // whose value is 0 or less.
        if (taskList[currentId].value <= score)
        {
            taskList[currentId].isDone = true;
            Save();
        }
    }

    public void ShowPopUp(int id)
    {
        string desc = BaseGameManager<LocalizationManager>.GetInstance().GetString(BaseGameManager<TaskManager>.GetInstance().taskList[id].description);
        desc = desc.Replace("XXX", BaseGameManager<TaskManager>.GetInstance().taskList[id].value.ToString());
        // The challenge id goes in the id argument so popUp.OK can start it. No shop button is
        // passed, so no buy controls appear.
        BaseSceneManager<UI>.Instance.popUpChallenges.ShowPopUp(null, desc, string.Empty, 0, id);
    }

    public void Save()
    {
        for (int i = 0; i < taskList.Count; i++)
        {
            PlayerPrefs.SetInt("taskDone" + i, taskList[i].isDone ? 1 : 0);
        }
    }

    public void Load()
    {
        for (int i = 0; i < taskList.Count; i++)
        {
            taskList[i].isDone = PlayerPrefs.GetInt("taskDone" + i) == 1;
            if (taskList[i].isDone)
            {
                // Because the loop runs in ascending order, the highest done index is left here
                // even if earlier ones are not done.
                lastPassedChallengeIndex = i;
            }
        }
    }

    private void ResetSaves()
    {
        for (int i = 0; i < taskList.Count; i++)
        {
            PlayerPrefs.SetInt("taskDone" + i, i == 0 ? 1 : 0);
        }
    }

    public bool IsChallengePassed(int challengeIndex) => taskList[challengeIndex].isDone;

    /// <summary>
    /// With challenges 0 to 3 done, lastPassedChallengeIndex is 3 and indices 0 to 4 are unlocked.
    /// </summary>
    public bool IsChallengeUnlocked(int challengeIndex) => (challengeIndex <= lastPassedChallengeIndex + 1 || challengeIndex == 0);
}
