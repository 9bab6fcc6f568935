/*
 * Tracks progress on a configured list of challenge tasks and stores it in PlayerPrefs under
 * "challengeCounter", "challengeDone" and "challengeRewarded" keys suffixed with the task index.
 * Awake builds three lists parallel to tasks from those keys, so other methods index them by task
 * position and rely on Awake having run. ChallengePointsEarned advances counters for every task of
 * a type, marks tasks that reach their target and saves. ClaimReward records a claimed reward. Two
 * methods derive progress fractions from counter over target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;
using System.Xml.Serialization;
using Random = UnityEngine.Random;

/// <summary>
/// One configured challenge; value is the target its counter must reach.
/// </summary>
[Serializable]
public class ChallengeTask
{
    public ChallengeManager.ChallengeType challengeType;
    public ChallengeManager.ChallengeCategory challengeCategory;
    public int value;
    public int reward;
    public string description;

}

public class ChallengeManager : BaseGameManager<ChallengeManager>
{
    public enum ChallengeType
    {
        CT_Level,

        CT_Score,

        CT_Game_Start,

        CT_Days,

        CT_Skins
    }

    public enum ChallengeCategory
    {
        CG_Easy,
        CG_Medium,
        CG_Hard
    }

    [SerializeField]
    public List<ChallengeTask> tasks;

    /// <summary>
    /// Set in Awake to the number of tasks.
    /// </summary>
    public int challengeOverall = 0;

    /// <summary>
    /// Number of done tasks; recounted in Awake and Save, zeroed by ClearData.
    /// </summary>
    public int challengeUnlocked = 0;

    public List<int> challengeCounter;
    public List<int> price;

    public List<bool> challengeDone;

    public List<bool> challengeRewarded;

    /// <summary>
    /// Raised when any task reaches its target and kept until ResetChallengeFinished.
    /// </summary>
    public bool challengeFinished = false;

    /// <summary>
    /// When true, Awake marks every task done whatever is saved.
    /// </summary>
    public bool unlockSkins = false;

    [Space]
    public bool clearData = false;

    private void Awake()
    {
        if (clearData)
        {
            ClearData();
        }

        challengeCounter = new List<int>();
        challengeDone = new List<bool>();
        challengeRewarded = new List<bool>();
        challengeOverall = tasks.Count;
        for (int i = 0; i < tasks.Count; i++)
        {
            if (PlayerPrefs.HasKey("challengeCounter" + i))
            {
                challengeCounter.Add(PlayerPrefs.GetInt("challengeCounter" + i));
            }
            else
            {
                challengeCounter.Add(0);
            }
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            if (unlockSkins)
            {
                challengeDone.Add(true);
            }
            else
            {
                if (PlayerPrefs.HasKey("challengeDone" + i))
                {
                    challengeDone.Add(PlayerPrefs.GetInt("challengeDone" + i) > 0);
                }
                else
                {
                    challengeDone.Add(false);
                }
            }
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            if (PlayerPrefs.HasKey("challengeRewarded" + i))
            {
                challengeRewarded.Add(PlayerPrefs.GetInt("challengeRewarded" + i) > 0);
            }
            else
            {
                challengeRewarded.Add(false);
            }
        }

        // Counted after loading so it includes flags forced by unlockSkins.
        challengeUnlocked = 0;
        for (int i = 0; i < tasks.Count; i++)
        {
            if (challengeDone[i])
            {
                challengeUnlocked++;
            }
        }
    }

    /// <summary>
    /// Writes all three lists back under their index keys and recounts challengeUnlocked.
    /// </summary>
    public void Save()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            PlayerPrefs.SetInt("challengeCounter" + i, challengeCounter[i]);
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            PlayerPrefs.SetInt("challengeDone" + i, challengeDone[i] ? 1 : 0);
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            PlayerPrefs.SetInt("challengeRewarded" + i, challengeRewarded[i] ? 1 : 0);
        }

        challengeUnlocked = 0;
        for (int i = 0; i < tasks.Count; i++)
        {
            if (challengeDone[i])
            {
                challengeUnlocked++;
            }
        }
    }

    /// <summary>
    /// Zeroes stored counters and done flags only; the in-memory lists and stored reward flags stay
    /// as they are.
    /// </summary>
    public void ClearData()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            PlayerPrefs.SetInt("challengeCounter" + i, 0);
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            PlayerPrefs.SetInt("challengeDone" + i, 0);
        }

        challengeUnlocked = 0;
    }

    public void ResetChallengeFinished()
    {
        challengeFinished = false;
    }

    /// <summary>
    /// Counter 3 against value 3 makes the task unavailable.
    /// </summary>
    public bool ChallengeAvailable(int i)
    {
        if (challengeCounter[i] >= tasks[i].value)
            return false;
        else
            return true;
    }

    public void ClaimReward(int id)
    {
        challengeRewarded[id] = true;
        Save();
    }

    public string GetChallengeDescription(int id)
    {
        // For example, CT_Score with value 500 gives "CT_Score 500".
        return tasks[id].challengeType.ToString() + " " + tasks[id].value.ToString();
    }

    public bool isChallengeDone(int challengeId)
    {
        return challengeDone[challengeId];
    }

    /// <summary>
    /// In order to check challeneges that are one time type of thing just calls this method to get the right challenge (starting new game is example of such)
    /// </summary>
    public void ChallengePointsEarned(ChallengeType challengeType, int value, bool overwrite = false)
    {
        // Every task of the given type is updated, so one call can advance several; tasks already
        // at target keep their counter.
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].challengeType == challengeType)
            {
                if (ChallengeAvailable(i))
                {
                    if (overwrite)
                    {
                        // With counter 2 and value 5, overwrite gives 5 while adding gives 7.
                        challengeCounter[i] = value;
                    }
                    else
                    {
                        challengeCounter[i] += value;
                    }

                    // Done flags are only ever set here, never cleared.
                    if (challengeCounter[i] >= tasks[i].value)
                    {
                        challengeFinished = true;
                        challengeDone[i] = true;

                    }
                }
            }
        }

        Save();
    }

    public void SetChallengeStatus(int challengeId, bool isDone)
    {
        // Writes only this task's done flag and leaves challengeUnlocked unchanged.
        challengeDone[challengeId] = isDone;
        PlayerPrefs.SetInt("challengeDone" + challengeId, isDone ? 1 : 0);
    }

    public float GetMaxSkinProgress()
    {
        // Counters 2/4 and 3/10 give 0.5; tasks at 1 or more are skipped, and 0 comes back when
        // none has partial progress.
        float max = 0;
        for (int i = 0; i < challengeCounter.Count; i++)
        {
            float c = (float)challengeCounter[i] / tasks[i].value;
            if (c > max && c < 1)
                max = c;
        }
        return max;
    }

    public float GetTotalProgression()
    {
        float sum = 0;
        for (int i = 0; i < challengeCounter.Count; i++)
        {
            // Fractions are not capped, so a counter past its target raises the average; 2/4 and
            // 10/10 give 0.75.
            sum += ((float)challengeCounter[i] / tasks[i].value);

        }
        print("Sum: " + sum + " / Tasks count: " + tasks.Count);
        return sum/tasks.Count;
    }
}
