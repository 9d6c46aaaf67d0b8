using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
    static OS_Terrace[] Segments(OS_Building level) => Program.Segments(level).Select(t => t.GetComponent<OS_Terrace>()).ToArray();

    static Material MaterialOf(OS_Terrace segment) => segment.transform.Find("model").GetComponent<MeshRenderer>().sharedMaterial;
    static Material Shared(TerraceMaterialType type) => OS_TerraceMaterialManage.Manage.getMaterial(type);

    [Fact]
    public void TheLevelsAreBuiltAsTheTablesDescribe()
    {
        Play.Start();
        var levels = Play.Arena.surviveBuildingDic;
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, levels.Keys.OrderBy(k => k));
        // Stage 1: levels 1-2 from parameter row 1, 3-4 from row 2, 5-6 from row 3, turned 0, 30 and 60.
        var level3 = levels[3];
        Assert.Equal(Play.Game.ballFallingPosY - 2.8f, level3.transform.position.y, 3);
        Assert.Equal(30f, level3.transform.localEulerAngles.y, 2);
        var segments = Segments(level3);
        Assert.Equal(new[] { TerraceType.Security, TerraceType.Obstacle, TerraceType.Security, TerraceType.Security }, segments.Select(s => s.terraceType));
        Assert.Equal(new[] { 1, 0, 0, 1 }, segments.Select(s => s.tempId));
        Assert.Equal(90f, segments[1].transform.localEulerAngles.y, 2);
        Assert.Same(Shared(TerraceMaterialType.Obstacle), MaterialOf(segments[1]));
        Assert.Same(Shared(TerraceMaterialType.Security), MaterialOf(segments[0]));
        Assert.Equal(new Color(211 / 255f, 47 / 255f, 47 / 255f), Shared(TerraceMaterialType.Obstacle).color);
        Assert.Equal(new Color(63 / 255f, 81 / 255f, 181 / 255f), Shared(TerraceMaterialType.Security).color);
        Assert.Equal(Color.white, Shared(TerraceMaterialType.Smashed).color);

        Play.Pass();
        Assert.True(levels[6].EndLevel);
        Assert.All(Segments(levels[6]), s => Assert.Same(Shared(TerraceMaterialType.Bottom), MaterialOf(s)));
    }

    [Fact]
    public void TheSwingingObstacleSwingsWithinItsOffset()
    {
        Play.Start();
        var swing = Segments(Play.Arena.surviveBuildingDic[5])[1];
        float start = swing.transform.localEulerAngles.y;
        for (int i = 0; i < 10; i++)
        {
            Engine.Step(25);
            Assert.InRange(swing.transform.localEulerAngles.y, 89f, 151f);
        }
        Assert.NotEqual(start, swing.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void AStageBeyondTheTablesKeepsTheLastStageLayoutAndScoresByLevel()
    {
        Play.StartInLobby(",\"_arenaLevel\":5");
        Play.Click("HallUI/StageBtn");
        Engine.Step(60);
        Assert.Equal(45f, Play.Arena.surviveBuildingDic[1].transform.localEulerAngles.y, 2);
        Assert.Equal(7, Play.Arena.ToPoint);
        Play.Pass();
        Assert.Equal(5, Play.Game.PlayScore);
    }

    [Fact]
    public void TheCameraFollowsTheBallDownOnlyShakesOnRapidDropAndChangesBackground()
    {
        Play.Start();
        var camera = GameObject.Find("Main(Clone)/Camera").transform;
        var background = camera.Find("Bg").GetComponent<MeshRenderer>().material;
        Assert.Equal("OS_texture_1", background.GetTexture("_MainTex").name);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ChangeBackground, 2);
        Assert.Equal("OS_texture_2", background.GetTexture("_MainTex").name);

        Play.Ball.position = new Vector3(0, camera.position.y - 3, 0);
        Engine.Step(1);
        Assert.Equal(Play.Ball.position.y + 0.5f, camera.position.y, 3);
        float y = camera.position.y;
        Play.Ball.position = new Vector3(0, y + 2, 0);
        Engine.Step(1);
        Assert.Equal(y, camera.position.y);

        Play.Pass();
        Play.Pass();
        Play.Pass();
        Assert.True(Play.Shown("Camera/AccelerationParticle"));
        Assert.NotEqual(Vector3.zero, camera.localEulerAngles);
        Play.Hit(0);
        Engine.Step(10);
        Assert.False(Play.Shown("Camera/AccelerationParticle"));
        Assert.Equal(Vector3.zero, camera.localEulerAngles);
    }
}
