using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    static string NewPrefsFile()
    {
        // GetTempFileName creates the file, so it is deleted to give a path with no prefs yet,
        // which is a true first start.
        string file = Path.GetTempFileName();
        File.Delete(file);
        return file;
    }

    [Fact]
    public void FirstStartGoesIntoStageOneAndASecondStartGetsTheLobby()
    {
        string file = NewPrefsFile();
        Play.Start(prefsFile: file);
        Assert.Equal(GameState.InGame, Play.Game.CurrentGameState);
        Assert.Equal(ArenaType.StageMode, Play.Arena.CurrentArenaType);
        Assert.Equal(5, Play.Arena.surviveBuildingDic.Count);
        Assert.True(Play.Shown("BattleUI/Main/Guidance"));
        Assert.Contains("[Role] " + NativeConnect.Connect.DeviceCode, Play.Log.ToString());
        // Quitting between starts makes the second start read what the first one saved.
        Engine.Quit();

        Play.Start(prefsFile: file);
        Assert.Equal(GameState.InHall, Play.Game.CurrentGameState);
        Assert.True(Play.Shown("HallUI/StageBtn"));
        Assert.False(Play.Shown("BattleUI"));
        File.Delete(file);
    }

    [Fact]
    public void ProfileIsSavedOnFocusLossAndOnQuitAndReadBack()
    {
        string file = NewPrefsFile();
        Play.Start(prefsFile: file);
        Play.Pass();
        Play.Die();
        Play.Click("OS_RiseAgainUI/GiveUpBtn");
        // Only focus loss has happened here, so the save must come from it. The profile is stored
        // as an escaped JSON string, hence the escaped quotes.
        Engine.Focus(false);
        Assert.Contains("\\\"StageMaxScore\\\":1", File.ReadAllText(file));

        // Changed after the focus-loss save, so reading 42 back shows that quitting saves too.
        OS_User.Mange._gem = 42;
        Engine.Quit();
        Play.Start(prefsFile: file);
        Assert.Equal(42, OS_User.Mange._gem);
        Assert.Equal("1", Play.Text("HallUI/StageScore"));
        Assert.Equal("42", Play.Text("OS_GemManage(Clone)/Gem/Text"));
        File.Delete(file);
    }

    [Fact]
    public void ANewDayTurnsTheDailyFlagsBackOn()
    {
        // The leading comma appends fields to the stored profile. A past LoginDay must turn both
        // daily flags back on; today's date must keep the stored false.
        Play.StartInLobby(",\"LoginDay\":\"2000-01-01\",\"firstDieForEveryDay\":false,\"refreshRecordForEveryDay\":false");
        Assert.True(OS_User.Mange.firstDieForEveryDay);
        Assert.True(OS_User.Mange.refreshRecordForEveryDay);

        Play.StartInLobby(",\"LoginDay\":\"" + System.DateTime.Now.ToString("yyyy-MM-dd") + "\",\"firstDieForEveryDay\":false");
        Assert.False(OS_User.Mange.firstDieForEveryDay);
    }

    [Fact]
    public void TheSystemLanguageIsPickedOnFirstStartAndKeptAfterwards()
    {
        // The UI culture is process-wide state, so it is restored in finally.
        var culture = CultureInfo.CurrentUICulture;
        string file = NewPrefsFile();
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Play.Start(prefsFile: file);
            Assert.Equal("CN", OS_User.Mange.UserLanguage);
            Play.Pass();
            Play.Pass();
            Assert.Equal("很棒!", Play.Text("Affie/OS_Affiche(Clone)/Combo"));
            Engine.Quit();

            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // The language stored on the first start wins over the new fr-FR culture until
            // setLanguage changes it.
            Play.Start(prefsFile: file);
            Play.Game.setLanguage("EN");
            Assert.Equal("EN", OS_User.Mange.UserLanguage);
            Play.Click("HallUI/StageBtn");
            Engine.Step(60);
            Play.Pass();
            Play.Pass();
            Assert.Equal("Great!", Play.Text("Affie/OS_Affiche(Clone)/Combo"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
            File.Delete(file);
        }
    }
}
