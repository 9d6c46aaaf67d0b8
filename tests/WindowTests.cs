/*
 * UI tests that drive whole rounds through the Play helper, advancing frames with Engine.Step and
 * checking both the shown text and the saved OS_User values. They cover giving up at the revive
 * prompt, the result screen's home and replay buttons, the prize wheel with and without an ad,
 * promotion with a dropped skin, and the animated gem counter.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WindowTests
{
    [Fact]
    public void GivingUpSettlesTheRound()
    {
        // Three passes and a hit on building 1 before dying give a round that settles at a score
        // of 6, which is also the first stage record.
        Play.Start();
        Play.Pass();
        Play.Pass();
        Play.Pass();
        Play.Hit(1);
        Play.Die();
        Play.Click("OS_RiseAgainUI/GiveUpBtn");
        Assert.Equal(GameState.GameOver, Play.Game.CurrentGameState);
        // The result screen's gem text reads +1, and the saved gem total rises by the same amount.
        Assert.Equal("6", Play.Text("OS_ClearingUI/Score"));
        Assert.Equal("+1", Play.Text("OS_ClearingUI/Gem"));
        Assert.True(Play.Shown("OS_ClearingUI/Record"));
        Assert.Equal(6, OS_User.Mange.StageMaxScore);
        Assert.Equal(1, OS_User.Mange._gem);
        Assert.Equal(1, OS_User.Mange.Task_GameNum);
        Assert.Contains("[Ad] Game_Death_Revive_Refused", Play.Log.ToString());
        Assert.Contains("[GA] PlayerCount / Level mode / 1", Play.Log.ToString());
        // Settling clears the running score after it has been saved as the stage maximum.
        Assert.Equal(0, Play.Game.PlayScore);
    }

    [Fact]
    public void TheResultScreenGoesHomeOrReplays()
    {
        Play.Start();
        Play.Die();
        Play.Click("OS_RiseAgainUI/GiveUpBtn");
        // A round that dies without scoring shows no record.
        Assert.False(Play.Shown("OS_ClearingUI/Record"));
        Play.Click("OS_ClearingUI/HomeBtn");
        Assert.Equal(GameState.InHall, Play.Game.CurrentGameState);
        Assert.True(Play.Shown("HallUI/StageBtn"));
        // Going home clears the arena's buildings.
        Assert.Empty(Play.Arena.surviveBuildingDic);

        Play.Start();
        Play.Die();
        Play.Click("OS_RiseAgainUI/GiveUpBtn");
        Play.Click("OS_ClearingUI/ReplayBtn");
        Engine.Step(60);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        // After replaying and 60 frames, a fresh arena holds buildings keyed 1 to 5.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Play.Arena.surviveBuildingDic.Keys.OrderBy(k => k));
        Assert.False(Play.Shown("OS_ClearingUI"));
    }

    /// <summary>Dies on endless level 1 on the day's first death and lets the prize wheel stop.</summary>
    static int SpinTheWheel()
    {
        // The fragment seeds the saved user with 100 gems, so each call starts from the same
        // total.
        Play.StartInLobby(",\"_gem\":100");
        Play.Click("HallUI/EndlessBtn");
        Engine.Step(60);
        Play.Die();
        Play.Click("OS_RiseAgainUI/GiveUpBtn");
        Assert.False(Play.Shown("OS_Turntable/Btns"));
        // The buttons stay hidden while the wheel turns and appear once 600 frames have let it
        // stop.
        Engine.Step(600);
        var content = GameObject.Find("OS_Turntable/Centre/Content").transform;
        // Exactly one of the eight slots must be highlighted.
        int chosen = Enumerable.Range(0, 8).Single(i => content.GetChild(i).Find("PitchOn").gameObject.activeSelf);
        // Each slot is 45 degrees apart, so slot 0 rests at 0 degrees and slot 3 at 225, checked
        // to one decimal place.
        Assert.Equal((360 - 45 * chosen) % 360, content.localEulerAngles.z, 1);
        Assert.True(Play.Shown("OS_Turntable/Btns"));
        Assert.False(Play.Shown("OS_ClearingUI"));
        return int.Parse(content.GetChild(chosen).Find("Text").GetComponent<Text>().text);
    }

    [Fact]
    public void NextGivesTheWheelsGemsThenTheResult()
    {
        int prize = SpinTheWheel();
        Play.Click("OS_Turntable/Btns/NextBtn");
        // The gems are saved at once, but the counter shows the new total only after 200 frames of
        // animation.
        Assert.Equal(100 + prize, OS_User.Mange._gem);
        Engine.Step(200);
        Assert.Equal((100 + prize).ToString(), Play.Text("OS_GemManage(Clone)/Gem/Text"));
        Assert.False(Play.Shown("OS_Turntable"));
        Assert.True(Play.Shown("OS_ClearingUI"));
        // Taking the wheel uses up the day's first-death flag.
        Assert.False(OS_User.Mange.firstDieForEveryDay);
        Assert.DoesNotContain("null AudioClip", Play.Log.ToString());
    }

    [Fact]
    public void AWatchedAdTriplesTheWheelsGemsAndNoAdGivesThemPlain()
    {
        int prize = SpinTheWheel();
        Play.Click("OS_Turntable/Btns/RewardBtn");
        // A watched ad pays three times the slot's value after 300 frames.
        Engine.Step(300);
        Assert.Equal(100 + 3 * prize, OS_User.Mange._gem);
        Assert.True(Play.Shown("OS_ClearingUI"));

        // Spinning again resets the total to 100, so the no-ad case pays the plain prize.
        prize = SpinTheWheel();
        MiliSdkUtil.NoAd = true;
        Play.Click("OS_Turntable/Btns/RewardBtn");
        Assert.Equal(100 + prize, OS_User.Mange._gem);
        Assert.Contains("[Toast] 暂时无广告", Play.Log.ToString());
    }

    [Fact]
    public void TheEndLevelPromotesAndTheDroppedSkinIsUsed()
    {
        Play.Start();
        // Five passes and a hit on building 0 clear level 1 and stop the game.
        for (int i = 0; i < 5; i++) Play.Pass();
        Play.Hit(0);
        Assert.Equal(GameState.Stop, Play.Game.CurrentGameState);
        Assert.Equal("1", Play.Text("OS_PromotedUI/Level"));
        Assert.Equal(2, OS_User.Mange._arenaLevel);
        Play.Click("OS_PromotedUI/NextBtn");
        Assert.Equal("Golden Ball", Play.Text("OS_SkinUnlockUI/Name"));
        Assert.Contains(3002, OS_User.Mange._skinList);
        Play.Click("OS_SkinUnlockUI/UseBtn");
        Assert.Equal(3002, OS_User.Mange._useSkin);
        // Using skin 3002 swaps the ball object: the new skin's clone is shown and the old one is
        // hidden.
        Assert.True(Play.Shown("Ball/balls/OS_Ball_3002(Clone)"));
        Assert.False(Play.Shown("Ball/balls/OS_Ball_3001(Clone)"));
        Engine.Step(60);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.Equal(7, Play.Arena.ToPoint);
        Assert.Equal("2", Play.Text("BattleUI/Main/Content/Level/Text"));
        // The next level uses a smashed-terrace colour of 255, 193, 7 in 0–255 terms.
        Assert.Equal(new Color(1, 193 / 255f, 7 / 255f), OS_TerraceMaterialManage.Manage.getMaterial(TerraceMaterialType.Smashed).color);
        Assert.DoesNotContain("null AudioClip", Play.Log.ToString());
    }

    [Fact]
    public void AStageClearWithoutADropOffersTheWheel()
    {
        Play.StartInLobby(",\"_arenaLevel\":2");
        Play.Click("HallUI/StageBtn");
        Engine.Step(60);
        // Level 2 needs six passes before the final hit.
        for (int i = 0; i < 6; i++) Play.Pass();
        Play.Hit(0);
        Play.Click("OS_PromotedUI/NextBtn");
        // With no skin dropped, the flow goes straight to the wheel.
        Assert.False(Play.Shown("OS_SkinUnlockUI"));
        Assert.True(Play.Shown("OS_Turntable"));
        Engine.Step(600);
        Play.Click("OS_Turntable/Btns/NextBtn");
        Engine.Step(200);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.False(Play.Shown("OS_Turntable"));
    }

    [Fact]
    public void AnAnimatedGemChangeEndsOnTheNewTotalAndCallsItsEndCallbacksOnce()
    {
        Play.StartInLobby(",\"_gem\":50");
        int ended = 0;
        // The callback is registered once, so it should run only after the first animation.
        OS_GemManage.Instance.addPlayEndEvent(() => ended++);
        OS_GemManage.Instance.onGemChange(-10, new Vector2(0, 0));
        // The saved total drops at once, while the counter counts down over the next frames.
        Assert.Equal(40, OS_User.Mange._gem);
        Engine.Step(10);
        Assert.InRange(int.Parse(Play.Text("OS_GemManage(Clone)/Gem/Text")), 41, 49);
        Engine.Step(60);
        Assert.Equal("40", Play.Text("OS_GemManage(Clone)/Gem/Text"));
        Assert.Equal(1, ended);
        OS_GemManage.Instance.onGemChange(-10, new Vector2(0, 0));
        Engine.Step(60);
        Assert.Equal("30", Play.Text("OS_GemManage(Clone)/Gem/Text"));
        Assert.Equal(1, ended);
        // A change with no animation, made during a count-up or while the gems fly, is what stays shown.
        OS_GemManage.Instance.onGemChange(-10, new Vector2(0, 0));
        Engine.Step(10);
        // The -10 animation lands the total on 20, and this plain +5 makes it 25, which must show
        // within one frame.
        OS_GemManage.Instance.onGemChange(5);
        Engine.Step(1);
        Assert.Equal("25", Play.Text("OS_GemManage(Clone)/Gem/Text"));
        OS_GemManage.Instance.onGemChange(10, new Vector2(0, 0));
        // An animated +10 followed by a plain +5 takes 25 to 40.
        OS_GemManage.Instance.onGemChange(5);
        Engine.Step(200);
        Assert.Equal("40", Play.Text("OS_GemManage(Clone)/Gem/Text"));
    }
}
