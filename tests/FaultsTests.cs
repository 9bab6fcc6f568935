/*
 * Checks that task progress reached in one run is read back after an engine restart, and that a
 * banner's callbacks reach its own handlers and the static showing and hiding events in order.
 */
using System;
using Dalmevan.Sauce.Internal.Ads;
using UnityEngine;
using Xunit;

public class FaultsTests : EngineTest
{
    [Fact]
    public void ChallengeProgressSurvivesARestart()
    {
        MainScene.Build();
        Host.Frame(2);
        TaskManager tasks = TaskManager.GetInstance();
        Assert.True(tasks.IsChallengePassed(0));
        Assert.False(tasks.IsChallengeUnlocked(2));
        tasks.StartTask(1);
        // A score of 19 does not pass task 1; 20 does.
        tasks.ChallengeDone(19);
        Assert.False(tasks.IsChallengePassed(1));
        tasks.ChallengeDone(20);
        Assert.True(tasks.IsChallengePassed(1));

        Host.Reset();
        MainScene.Build();
        Host.Frame(2);

        tasks = TaskManager.GetInstance();
        // After the restart task 1 is still passed, and task 2 is now unlocked while task 3 is
        // not.
        Assert.True(tasks.IsChallengePassed(1));
        Assert.True(tasks.IsChallengeUnlocked(2));
        Assert.False(tasks.IsChallengeUnlocked(3));
    }

    /// <summary>
    /// Subclassed only to reach the protected callbacks.
    /// </summary>
    class NetworkBanner : BannerAd
    {
        public NetworkBanner() : base("network", "unit")
        {
        }

        public void Report(float height)
        {
            OnAdLoadedCallback(height);
            OnAdClickedCallback();
            OnAdFailedCallback("no fill");
            Destroy();
        }
    }

    [Fact]
    public void BannerCallbacksReachTheOwnerAndTheStaticEvents()
    {
        string heard = "";
        NetworkBanner banner = new NetworkBanner();
        banner.OnAdShown = height => heard += "shown " + height + ",";
        banner.OnAdClicked = () => heard += "clicked,";
        banner.OnAdFailed = () => heard += "failed,";
        Action showing = () => heard += "showing,";
        Action hiding = () => heard += "hiding,";
        BannerAd.OnBannerShowing += showing;
        BannerAd.OnBannerHiding += hiding;

        banner.Report(50);
        BannerAd.OnBannerShowing -= showing;
        BannerAd.OnBannerHiding -= hiding;

        // Loading gives shown then showing; the failure and Destroy each give hiding; Destroy also
        // clears the owner's click handler.
        Assert.Equal("shown 50,showing,clicked,failed,hiding,hiding,", heard);
        Assert.Null(banner.OnAdClicked);
    }
}
