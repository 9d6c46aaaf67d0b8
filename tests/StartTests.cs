using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartGoesIntoStageOneAndASecondStartGetsTheLobby()
    {
        string file = Path.GetTempFileName();
        File.Delete(file);
        Play.Start(prefsFile: file);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.Equal(ArenaType.StageMode, Play.Arena.CurrentArenaType);
        Assert.Equal(5, Play.Arena.surviveBuildingDic.Count);
        Assert.True(Play.Shown("BattleUI/Main/Guidance"));
        Engine.Quit();

        Play.Start(prefsFile: file);
        Assert.Equal(GameState.InHall, Play.Game.CurrentGameState);
        Assert.True(Play.Shown("HallUI/StageBtn"));
        Assert.False(OS_User.Mange.isFirstLogin);
        File.Delete(file);
    }
}
