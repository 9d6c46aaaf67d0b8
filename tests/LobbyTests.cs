using Xunit;

public class LobbyTests
{
    [Fact]
    public void TheStageAndEndlessButtonsEnterTheArenaOfTheirType()
    {
        Play.StartInLobby();
        Play.Click("HallUI/EndlessBtn");
        UnityEngine.Engine.Step(60);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.Equal(ArenaType.EndlessMode, Play.Arena.CurrentArenaType);
        Assert.False(Play.Shown("HallUI"));
        Assert.True(Play.Shown("BattleUI/Main/Content/Energy"));

        Play.StartInLobby();
        Play.Click("HallUI/StageBtn");
        UnityEngine.Engine.Step(60);
        Assert.Equal(ArenaType.StageMode, Play.Arena.CurrentArenaType);
        Assert.Equal("1", Play.Text("BattleUI/Main/Content/Level/Text"));
        Assert.False(Play.Shown("BattleUI/Main/Guidance"));
    }

    [Fact]
    public void TheTaskAwardOpensOnlyWhenDueAndIsCountedOff()
    {
        Play.StartInLobby(",\"Task_GameNum\":2");
        Assert.False(Play.Shown("OS_TaskAwardUI"));

        Play.StartInLobby(",\"Task_GameNum\":4");
        Assert.Equal("3/3", Play.Text("OS_TaskAwardUI/Task/Image/Text"));
        Assert.Equal("30", Play.Text("OS_TaskAwardUI/Award/Text"));
        Assert.Equal("Play 3 rounds", Play.Text("OS_TaskAwardUI/Task/describe"));
        Assert.Equal(1, OS_User.Mange.Task_GameNum);
    }

    [Fact]
    public void BackGivesTheTaskAward()
    {
        Play.StartInLobby(",\"Task_GameNum\":3,\"_gem\":5");
        Play.Click("OS_TaskAwardUI/BackBtn");
        Assert.Equal(35, OS_User.Mange._gem);
        Assert.False(Play.Shown("OS_TaskAwardUI"));
        UnityEngine.Engine.Step(150);
        Assert.Equal("35", Play.Text("OS_GemManage(Clone)/Gem/Text"));
    }

    [Fact]
    public void AWatchedAdDoublesTheTaskAwardAndNoAdGivesItPlain()
    {
        Play.StartInLobby(",\"Task_GameNum\":3");
        Play.Click("OS_TaskAwardUI/DoubleBtn/DoubleObj");
        Assert.Equal("60", Play.Text("OS_TaskAwardUI/Award/Text"));
        UnityEngine.Engine.Step(60);
        Assert.Equal(60, OS_User.Mange._gem);
        Assert.False(Play.Shown("OS_TaskAwardUI"));

        Play.StartInLobby(",\"Task_GameNum\":3");
        MiliSdkUtil.NoAd = true;
        Play.Click("OS_TaskAwardUI/DoubleBtn/DoubleObj");
        Assert.Equal(30, OS_User.Mange._gem);
        Assert.Contains("[Toast] 暂时无广告", Play.Log.ToString());
    }
}
