/*
 * Exercises the challenge list and pop-up, the challenge manager's counters, cross-promo events,
 * haptics and manager singletons through the stub engine. Two tests call Host.Reset part-way and
 * check what a freshly fetched manager still reports, which is how saving is tested.
 */
using System;
using Dalmevan.Sauce.Internal.CrossPromo;
using Dalmevan.Sauce.Internal.CrossPromo.Models;
using TapticPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using CT = ChallengeManager.ChallengeType;

public class ChallengeTests : EngineTest
{
    [Fact]
    public void ChallengeListTintsScrollsAndOpensOnTap()
    {
        MainScene.Build();
        Host.Frame(2);
        UI ui = BaseSceneManager<UI>.Instance;
        ChallengeButton[] buttons = ChallengeUI.Instance.GetComponentsInChildren<ChallengeButton>();
        RectTransform list = GameObject.Find("Content").GetComponent<RectTransform>();
        // Labels count from one: index 10 shows 11.
        Assert.Equal("11", buttons[10].transform.GetChild(1).GetComponent<Text>().text);
        // Challenge 0 starts done, so it takes doneColor; the second button stays white.
        Assert.Equal(buttons[0].doneColor, buttons[0].transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(buttons[0].doneColor, buttons[0].GetComponent<Image>().color);
        Assert.Equal(Color.white, buttons[1].GetComponent<Image>().color);

        // Presses at the first y, runs a frame per y, and releases after the last, so a single y
        // is a tap in place.
        void Drag(ChallengeButton b, params float[] ys)
        {
            for (int i = 0; i < ys.Length; i++)
            {
                Input.mousePosition = new Vector3(0, ys[i], 0);
                if (i == 0)
                {
                    b.OnPointerDown(null);
                }
                Host.Frame();
            }
            b.OnPointerUp(null);
        }
        // From y 0 to 60 over three frames the list reaches 20, then keeps moving after release to
        // 140; a drag is not a tap, so no click and no pop-up.
        Drag(buttons[2], 0, 30, 60);
        Assert.Equal(20f, list.anchoredPosition.y, 3);
        Host.Frame(50);
        Assert.Equal(140f, list.anchoredPosition.y, 3);
        Assert.False(ui.click.isPlaying);
        Assert.False(ui.popUpChallenges.gameObject.activeSelf);

        // Overlong drags settle at the limits 900 and 0.
        Drag(buttons[4], 0, 3000);
        Host.Frame(5);
        Assert.Equal(900f, list.anchoredPosition.y);
        Drag(buttons[4], 0, -3000);
        Host.Frame(5);
        Assert.Equal(0f, list.anchoredPosition.y);

        Drag(buttons[3], 10);
        Assert.True(ui.click.isPlaying);
        Assert.True(ui.popUpChallenges.gameObject.activeSelf);
        Assert.Equal("Make 5 perfect jumps in a row", ui.popUpChallenges.type.text);
    }

    [Fact]
    public void SkinChallengesCountFinishAndAreKept()
    {
        ChallengeManager cm = ChallengeManager.GetInstance();
        // Game-start points feed slots 0 and 4: 2 then 1 finishes challenge 0 but not challenge 4.
        cm.ChallengePointsEarned(CT.CT_Game_Start, 2);
        cm.ChallengePointsEarned(CT.CT_Game_Start, 1);
        Assert.True(cm.challengeFinished && cm.isChallengeDone(0) && !cm.isChallengeDone(4));
        cm.ResetChallengeFinished();
        // One more point finishes nothing new; slot 0 stays at 3 while slot 4 reaches 2+1+1 = 4.
        cm.ChallengePointsEarned(CT.CT_Game_Start, 1);
        Assert.False(cm.challengeFinished);
        Assert.Equal(new[] { 3, 4 }, new[] { cm.challengeCounter[0], cm.challengeCounter[4] });
        // With the third argument true, counts are not summed: 7 then 4 leaves slot 1 at 7 and
        // slot 5 at 4.
        cm.ChallengePointsEarned(CT.CT_Level, 7, true);
        cm.ChallengePointsEarned(CT.CT_Level, 4, true);
        Assert.Equal(new[] { 7, 4 }, new[] { cm.challengeCounter[1], cm.challengeCounter[5] });
        cm.ChallengePointsEarned(CT.CT_Score, 90);
        Assert.Equal(.9f, cm.GetMaxSkinProgress(), 4);
        Assert.Equal(5.18f / 19, cm.GetTotalProgression(), 4);
        cm.ClaimReward(2);
        cm.SetChallengeStatus(3, true);

        // Over the same save, a fresh manager must still report the claimed reward, the hand-set
        // status, slot 4's count and three unlocked challenges.
        Host.Reset();
        cm = ChallengeManager.GetInstance();
        Assert.True(cm.challengeRewarded[2] && !cm.challengeRewarded[3] && cm.isChallengeDone(3));
        Assert.Equal(4, cm.challengeCounter[4]);
        Assert.Equal(3, cm.challengeUnlocked);
    }

    [Fact]
    public void PointsReachEveryConfiguredTask()
    {
        ChallengeManager prefab = ((GameObject)Resources.Load("ChallengeManager")).GetComponent<ChallengeManager>();
        prefab.tasks.RemoveAt(0);
        // The prefab's task list is shortened before Instantiate, so the copy starts from it; five
        // level points still finish challenge 0.
        ChallengeManager cm = UnityEngine.Object.Instantiate(prefab);
        cm.ChallengePointsEarned(CT.CT_Level, 5);
        Assert.True(cm.isChallengeDone(0));
    }

    /// <summary>
    /// Restarts the engine, then sets the named flag on the loaded prefab so the copy already has
    /// it when it wakes.
    /// </summary>
    static ChallengeManager Flagged(string flag)
    {
        Host.Reset();
        ChallengeManager prefab = ((GameObject)Resources.Load("ChallengeManager")).GetComponent<ChallengeManager>();
        Host.Set(prefab, flag, true);
        return UnityEngine.Object.Instantiate(prefab);
    }

    [Fact]
    public void ClearDataAndUnlockSkinsFlagsApplyAtAwake()
    {
        ChallengeManager cm = ChallengeManager.GetInstance();
        cm.ChallengePointsEarned(CT.CT_Days, 2);
        cm.ClaimReward(3);
        cm = Flagged("clearData");
        // clearData zeroes the count and done state of challenge 3 but keeps its claimed reward.
        Assert.True(cm.challengeCounter[3] == 0 && !cm.isChallengeDone(3) && cm.challengeRewarded[3]);
        Assert.Equal(0, cm.challengeUnlocked);
        cm = Flagged("unlockSkins");
        Assert.True(cm.challengeDone.TrueForAll(d => d));
        Assert.Equal(19, cm.challengeUnlocked);
    }

    [Fact]
    public void CrossPromoEventsReachSubscribers()
    {
        EventManager events = new EventManager();
        // Raising events before anyone subscribes must not throw.
        events.InitComplete("none");
        events.ClickEvent(null);
        events.ShownEvent(null);
        events.ErrorEvent(null);
        string heard = "";
        AssetModel asset = new AssetModel();
        events.initComplete += f => heard += f;
        events.initComplete += f => heard += f;
        events.click += a => heard += a == asset ? "c" : "?";
        events.shown += a => heard += a == asset ? "s" : "?";
        events.error += e => heard += e.Message;
        // initComplete has two handlers, so i is heard twice: iicse.
        events.InitComplete("i");
        events.ClickEvent(asset);
        events.ShownEvent(asset);
        events.ErrorEvent(new Exception("e"));
        Assert.Equal("iicse", heard);
    }

    [Fact]
    public void HapticsAreUnsupportedAndDoNothing()
    {
        TapticManager.Notification(NotificationFeedback.Error);
        TapticManager.Impact(ImpactFeedback.Heavy);
        TapticManager.Selection();
        Assert.False(TapticManager.IsSupport());
    }

    [Fact]
    public void ManagersAreSingletonsAcrossSceneLoads()
    {
        MainScene.Build();
        TaskManager tasks = TaskManager.GetInstance();
        LocalizationManager texts = LocalizationManager.GetInstance();
        Assert.Same(GameObject.Find("UI").GetComponent<UI>(), BaseSceneManager<UI>.Instance);

        SceneManager.LoadScene(0);
        MainScene.Build();
        Assert.Same(tasks, TaskManager.GetInstance());
        Assert.Same(texts, LocalizationManager.GetInstance());
        // Rebuilding after a load must not duplicate the managers: GameManagers holds two
        // children, and UI's instance follows the new scene.
        Assert.Equal(2, GameObject.Find("GameManagers").transform.childCount);
        Assert.Same(GameObject.Find("UI").GetComponent<UI>(), BaseSceneManager<UI>.Instance);
    }

    [Fact]
    public void LastAbTestContentAwakeIsTheInstance()
    {
        // Of two ABTestContent objects, the later one to wake is the instance.
        new GameObject("A", typeof(ABTestContent));
        GameObject b = new GameObject("B", typeof(ABTestContent));
        Assert.Same(b.GetComponent<ABTestContent>(), ABTestContent.instance);
    }
}
