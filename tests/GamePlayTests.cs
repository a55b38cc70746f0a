/*
 * Checks the GamePlay scene's UI manager against saved PlayerPrefs: the start screen, pause, the
 * scene buttons, winning and losing once, level unlocks, upgrades and the rewarded video. Tests
 * save values before Start so that the scene's first frame reads them, and read sounds from the UI
 * object's AudioSource.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : EngineTest
{
    static AudioClip LastSound => Scenes.ui.GetComponent<AudioSource>().played.Last();

    [Fact]
    public void UIStartShowsSavedCoinsUpgradesAndHelp()
    {
        PlayerPrefs.SetInt("coins", 3);
        PlayerPrefs.SetInt("gunLevel", 2);
        PlayerPrefs.SetInt("healthLevel", 5);
        Start("GamePlay");
        Assert.Equal("3", Scenes.ui.coinsText.text);
        // A gun level of 2 shows the first two of three markers; a health level of 5 is past all
        // three, so every health marker shows.
        Assert.Equal(new[] { true, true, false }, Scenes.ui.gunLevels.Select(marker => marker.activeSelf));
        Assert.All(Scenes.ui.healthLevels, marker => Assert.True(marker.activeSelf));
        Assert.True(Shown(Scenes.ui.helpDailog));
        Assert.Equal(new[] { "Move" }, AndroidJavaObject.calls);
    }

    [Fact]
    public void HelpShowsOnlyUntilHelpOK()
    {
        Start("GamePlay");
        Scenes.ui.HelpOK();
        Assert.False(Shown(Scenes.ui.helpDailog));
        // PlayerPrefs keeps its values across scene loads (only Engine.Reset clears them), so help
        // that was dismissed stays hidden on the reload.
        Start("GamePlay");
        Assert.False(Shown(Scenes.ui.helpDailog));
    }

    [Fact]
    public void PauseSilencesAndResumeRestores()
    {
        Start("GamePlay");
        Scenes.ui.PauseGame();
        Assert.Equal(0.001f, Time.timeScale);
        Assert.False(Scenes.ui.stopAudios[0].enabled);
        Assert.True(Shown(Scenes.ui.pauseDailog));
        // Two Java calls: the one from the scene's start and one from pausing.
        Assert.Equal(2, AndroidJavaObject.calls.Count);

        Scenes.ui.ResumeGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Scenes.ui.stopAudios[0].enabled);
        Assert.False(Shown(Scenes.ui.pauseDailog));
    }

    [Theory]
    [InlineData("RestartGame", "GamePlay", "Level", 0)]
    [InlineData("FreeKillRestart", "FreeKillMode", "Level", 0)]
    [InlineData("MainMenu", "MainMenu", "Level", 1)]
    [InlineData("NextLevel", "GamePlay", "CurrentLevel", 1)]
    public void SceneButtonsLoadTheirSceneWithTheBar(string button, string scene, string flag, int value)
    {
        // Pausing first sets the time scale to 0.001, so each button must restore it to 1.
        Start("GamePlay");
        Scenes.ui.PauseGame();
        UIManager1 ui = Scenes.ui;
        typeof(UIManager1).GetMethod(button).Invoke(ui, null);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown(ui.LoadingDailog));
        Assert.Equal(value, PlayerPrefs.GetInt(flag));

        // The load gains 0.25 a frame: after three frames the bar is expected at 0.5, and the
        // fourth frame swaps the scene. FreeKillMode has no builder, so it loads empty, but the
        // name still changes.
        Engine.Frames(3);
        Assert.Equal(0.5f, ui.loadingSlider.fillAmount);
        Engine.Frames(1);
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void LastEnemyKilledWinsOnceAndPaysACoin()
    {
        Start("GamePlay");
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.enemy.ReduceEnemyHealth(100);
        Assert.True(Scenes.game.gameOver);
        Assert.True(Shown(Scenes.ui.gameWinDailog));
        Assert.Equal("win", LastSound.name);
        Assert.False(Scenes.ui.stopAudios[0].enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevels"));
        // This reads the file, so the win must have saved PlayerPrefs, not just set them.
        Assert.Contains("coins=1", System.IO.File.ReadAllText(PlayerPrefs.path));

        // gameOver is already set, so ReducePlayerHealth returns before any lose dialog is shown.
        Scenes.game.ReducePlayerHealth(1000);
        Assert.False(Shown(Scenes.ui.gameLoseDailog));
    }

    [Fact]
    public void HealthRunOutLosesOnce()
    {
        Start("GamePlay");
        // 100 - 60 = 40 keeps the level going; 40 more reaches 0, and health at or below 0 loses.
        Scenes.game.ReducePlayerHealth(60);
        Assert.False(Scenes.game.gameOver);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.game.ReducePlayerHealth(40);
        Assert.True(Scenes.game.gameOver);
        Assert.True(Shown(Scenes.ui.gameLoseDailog));
        Assert.Equal("lose", LastSound.name);
        Assert.False(Scenes.ui.stopAudios[0].enabled);

        // A later kill finds gameOver set, so updateSubObjective returns at once: no win and no
        // coin.
        Scenes.enemy.ReduceEnemyHealth(100);
        Assert.False(Shown(Scenes.ui.gameWinDailog));
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    /// <summary>
    /// Rows: current level 3 of 3 unlocked raises the unlocked count to 4; current level 2, below
    /// the highest, leaves it at 3; level 8 of 8 stays at 8 and sets FreeKill to 1.
    /// </summary>
    [Theory]
    [InlineData(3, 3, 4, 0)]
    [InlineData(2, 3, 3, 0)]
    [InlineData(8, 8, 8, 1)]
    public void UnlockOnlyFromTheHighestLevelAndFreeKillFromEight(int current, int unlocked, int unlockedAfter, int freeKill)
    {
        PlayerPrefs.SetInt("CurrentLevel", current);
        PlayerPrefs.SetInt("UnlockLevels", unlocked);
        Start("GamePlay");
        Scenes.enemy.ReduceEnemyHealth(100);
        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockLevels"));
        Assert.Equal(freeKill, PlayerPrefs.GetInt("FreeKill"));
    }

    [Fact]
    public void UpgradesSpendACoinEach()
    {
        // Two coins buy one gun upgrade and one health upgrade, leaving 0.
        PlayerPrefs.SetInt("coins", 2);
        Start("GamePlay");
        Scenes.ui.gunUpgrade();
        Assert.Equal("buy", LastSound.name);
        Scenes.ui.healthUpgrade();
        Assert.Equal("0", Scenes.ui.coinsText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("gunLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("healthLevel"));
        Assert.True(Scenes.ui.gunLevels[0].activeSelf);
        Assert.True(Scenes.ui.healthLevels[0].activeSelf);
        Assert.Contains("gunLevel=1", System.IO.File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void RewardedVideoPaysACoin()
    {
        Start("GamePlay");
        Scenes.ui.ShowRewardedVideo();
        Assert.Equal("1", Scenes.ui.coinsText.text);
        Assert.Contains("coins=1", System.IO.File.ReadAllText(PlayerPrefs.path));
    }

    /// <summary>
    /// With nothing saved, GetInt gives 0 coins, so both upgrades are refused with the
    /// notEnoughMoney sound and no marker shows.
    /// </summary>
    [Fact]
    public void NoCoinBuysNothing()
    {
        Start("GamePlay");
        Scenes.ui.gunUpgrade();
        Assert.Equal("notEnoughMoney", LastSound.name);
        Scenes.ui.healthUpgrade();
        Assert.Equal("notEnoughMoney", LastSound.name);
        Assert.Equal(0, PlayerPrefs.GetInt("gunLevel") + PlayerPrefs.GetInt("healthLevel"));
        Assert.False(Scenes.ui.gunLevels[0].activeSelf || Scenes.ui.healthLevels[0].activeSelf);
    }
}
