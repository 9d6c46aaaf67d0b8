using System.Collections;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void AdMgrReachesTheAdSdkUnderEachName()
    {
        Play.StartInLobby();
        bool closed = false, watched = false;
        Assert.True(AdMgr.Instance.isEnabledAd(AD_TYPE.Reward_Task));
        AdMgr.Instance.ShowRewardVideoAd(AD_TYPE.Reward_Shop, result => watched = result);
        AdMgr.Instance.ShowBannerAd();
        AdMgr.Instance.HideBannerAd();
        // Set only after the banner calls, so just the interstitial meets the no-ad path, and its
        // close callback must still run.
        MiliSdkUtil.NoAd = true;
        AdMgr.Instance.ShowInterAd(AD_TYPE.Game_Pause, () => closed = true);
        Assert.True(watched);
        Assert.True(closed);
        // Stripping carriage returns keeps this ordered, newline-joined match valid whatever line
        // ending the log writes.
        Assert.Contains("[Ad] Reward_Shop\n[Ad] ad_banner\n[Ad] ad_c_banner\n[Ad] Game_Pause (no ad)", Play.Log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void RatingAndNoAdsAreKeptByTheirKeysAlone()
    {
        Play.StartInLobby();
        Assert.False(AdMgr.Instance.isYes);
        AdMgr.Instance.btnYes();
        Assert.True(AdMgr.Instance.isYes);
        Assert.Contains("Application.OpenURL ", Play.Log.ToString());

        Assert.False(Play.Game.isNoAds);
        Play.Game.isNoAds = false;
        Assert.True(Play.Game.isNoAds);
    }

    [Fact]
    public void GaCtrlPostsCategoryActionAndLabel()
    {
        Play.StartInLobby();
        GA_Ctrl.click_SkinBuyWatchAd("3002", true);
        GA_Ctrl.EndlessLevelPlayTimeORHitScore(42, 7);
        Assert.Contains("[GA] SkinBuy / 3002 / DemovideowatchTrue", Play.Log.ToString());
        Assert.Contains("[GA] EndlessLevelTime / 42 / 7", Play.Log.ToString());
    }

    /// <summary>
    /// One increment before the first yield and one after: Start runs each coroutine up to its
    /// yield at once (2), and a single step finishes both (4).
    /// </summary>
    static IEnumerator Count(int[] counter)
    {
        counter[0]++;
        yield return null;
        counter[0]++;
    }

    [Fact]
    public void I2HelpersRunCoroutinesOnOneHiddenObjectAndReachTheCallbackTarget()
    {
        Play.StartInLobby();
        var counter = new int[1];
        I2.CoroutineManager.Start(Count(counter));
        I2.CoroutineManager.Start(Count(counter));
        Assert.Equal(2, counter[0]);
        Engine.Step(1);
        Assert.Equal(4, counter[0]);
        // Two starts must share one hidden host object.
        var host = Assert.Single(Engine.All<I2.CoroutineManager>());
        Assert.Equal(HideFlags.HideAndDontSave, host.gameObject.hideFlags);

        var instance = I2.Loc.CoroutineManager.pInstance;
        Assert.Same(instance, I2.Loc.CoroutineManager.pInstance);
        Assert.Equal(HideFlags.HideAndDontSave, instance.gameObject.hideFlags);

        var callback = new I2.Loc.EventCallback { Target = Play.Game, MethodName = "setLanguage" };
        callback.Execute();
        Assert.Null(OS_User.Mange.UserLanguage);
        // Once the target is destroyed, executing the callback must leave the language as set.
        Object.Destroy(Play.Game.gameObject);
        OS_User.Mange.UserLanguage = "EN";
        callback.Execute();
        Assert.Equal("EN", OS_User.Mange.UserLanguage);
    }
}
