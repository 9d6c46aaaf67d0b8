using UnityEngine;
using Xunit;

public class PlayTests
{
    static void StartEndless(string profileFields = "")
    {
        Play.StartInLobby(profileFields);
        Play.Click("HallUI/EndlessBtn");
        Engine.Step(60);
    }

    [Fact]
    public void APassScoresMultipleTimesFractionAndShowsThePopup()
    {
        StartEndless();
        Play.Pass();
        Assert.Equal("5", Play.Text("BattleUI/Main/Content/CurrentScore"));
        Assert.False(Play.Shown("Affie/OS_Affiche(Clone)/Combo"));
        Play.Pass();
        Assert.Equal(15, Play.Game.PlayScore);
        var popup = GameObject.Find("Affie").transform.GetChild(1);
        Assert.Equal("+10", popup.Find("Score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Great!", popup.Find("Combo").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Play.Arena.surviveBuildingDic[2].transform.Find("Collider").GetComponent<Collider>().enabled);
        Assert.Equal(7, Play.Arena.surviveBuildingDic.Count);
        Engine.Step(60);
        Assert.Equal(5, Play.Arena.surviveBuildingDic.Count);
        Assert.Equal(2, Play.Arena.CurrentTier);
        // A popup that arrives, then is seen there after a hitch past its timeout, is pooled once.
        Play.Pass();
        Engine.Step(22);
        Engine.Step(1, 0.1f);
        Engine.Step(1, 1f);
        Play.Pass();
        Play.Pass();
        Play.Pass();
        Assert.Equal(3, GameObject.Find("Affie").transform.childCount);
    }

    [Fact]
    public void ASafeSegmentBouncesAndEndsTheStreak()
    {
        Play.Start();
        Play.Pass();
        Play.Pass();
        Play.Hit(0);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.Equal(4.5f, Play.Ball.GetComponent<Rigidbody>().velocity.y);
        Assert.True(Play.Shown("OS_ImpactEffect_1(Clone)"));
        Assert.True(Play.Arena.surviveBuildingDic[3].transform.Find("Collider").GetComponent<Collider>().enabled);
        Play.Pass();
        Assert.Equal(1 + 2 + 1, Play.Game.PlayScore);
    }

    [Fact]
    public void AStreakOfThreeBreaksThroughAnObstacle()
    {
        Play.Start();
        Play.Pass();
        Play.Pass();
        Play.Pass();
        var level4 = Play.Arena.surviveBuildingDic[4];
        var obstacle = level4.transform.Find("Annulus").GetChild(1);
        Play.Hit(1);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.False(level4.transform.Find("Collider").GetComponent<Collider>().enabled);
        Assert.Same(OS_TerraceMaterialManage.Manage.getMaterial(TerraceMaterialType.Smashed), obstacle.Find("model").GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void AnObstacleKillsAndOffersARevive()
    {
        Play.Start();
        Play.Pass();
        Play.Pass();
        Play.Hit(1);
        Assert.Equal(GameState.Stop, Play.Game.CurrentGameState);
        Assert.True(Play.Shown("Ball/broken"));
        Engine.Step(60);
        Assert.False(Play.Shown("Ball/broken"));
        Assert.False(Play.Shown("BattleUI/Main"));
        Assert.Equal("50%", Play.Text("OS_RiseAgainUI/Progress"));
    }

    [Fact]
    public void TwentyPassesMakeTheBallInvincibleUntilTheEnergyDrains()
    {
        StartEndless();
        var bar = GameObject.Find("BattleUI/Main/Content/Progressbar/bar").GetComponent<UnityEngine.UI.Image>();
        for (int i = 0; i < 10; i++)
        {
            Play.Pass();
            Engine.Step(5);
        }
        Assert.Equal(0.5f, bar.fillAmount);
        for (int i = 0; i < 10; i++)
        {
            Play.Pass();
            Engine.Step(5);
        }
        Assert.Equal(0.01f, Time.timeScale);
        Play.HitObstacle();
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);

        Engine.Step(200);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, bar.fillAmount);
        Play.Hit(0);
        Play.HitObstacle();
        Assert.Equal(GameState.Stop, Play.Game.CurrentGameState);
    }

    [Fact]
    public void ADragTurnsTheTowerWhilePlayingOnly()
    {
        Play.Start();
        Program.Drag(100);
        Assert.Equal(310f, Play.Arena.AllBuilding.localEulerAngles.y, 2);
        Play.Die();
        Program.Drag(100);
        Assert.Equal(310f, Play.Arena.AllBuilding.localEulerAngles.y, 2);
    }

    [Fact]
    public void TheStopButtonPausesAndResumes()
    {
        Play.Start();
        Play.Click("StopBtn");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("继续", Play.Text("StopBtn/Text"));
        Assert.Contains("[Ad] Game_Pause", Play.Log.ToString());
        Play.Click("StopBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("暂停", Play.Text("StopBtn/Text"));

        Play.StartInLobby();
        Play.Game.onGameStop();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ContinuePutsTheBallBackTwiceAtMost()
    {
        Play.Start();
        float level1 = Play.Arena.surviveBuildingDic[1].transform.position.y;
        Play.Die();
        Play.Click("OS_RiseAgainUI/ContinueBtn");
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.Equal(new Vector3(0.6f, level1, 0), Play.Ball.position);

        Play.Die();
        Play.Click("OS_RiseAgainUI/ContinueBtn");
        Assert.Contains("[Ad] Game_Revive", Play.Log.ToString());
        Play.Die();
        Assert.False(Play.Shown("OS_RiseAgainUI"));
        Assert.True(Play.Shown("OS_ClearingUI"));
        Assert.Equal(2, OS_User.Mange.RiseAgainCount);
    }
}
