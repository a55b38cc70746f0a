/*
 * Holds the shared test base, which resets the engine for each test and loads a scene with one
 * frame, and the main menu's tests: the storage permission, the level panel, the Play load and the
 * store buttons' sound. The assembly turns off parallel runs because the engine, PlayerPrefs and
 * its file are static, shared state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine anew and loads its scene as the player would reach it.</summary>
public abstract class EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from Engine.Reset with the
    /// scenes registered again.
    /// </summary>
    protected EngineTest()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// One frame runs the new scene's Start methods.
    /// </summary>
    protected static void Start(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frames(1);
    }

    protected static bool Shown(Transform dialog) => dialog.gameObject.activeSelf;

    protected static int Count(string objectName) => Engine.objects.FindAll(obj => obj.name == objectName).Count;
}

public class MenuTests : EngineTest
{
    [Fact]
    public void StoragePermissionIsAskedOnceOnAndroidOnly()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start("MainMenu");
        Assert.Empty(Debug.logs);
        Application.platform = RuntimePlatform.Android;
        Start("MainMenu");
        Start("MainMenu");
        Assert.Equal(new[] { "permissions granted", "permissions granted" }, Debug.logs);
        Assert.True(AndroidPermissionsManager.IsPermissionGranted("android.permission.READ_EXTERNAL_STORAGE"));
    }

    [Fact]
    public void MenuStartShowsTheLevelPanelOnceAfterTheMainMenuButton()
    {
        // A Level flag of 1 shows the panel on the first load and is reset to 0, so the second
        // load hides the panel.
        PlayerPrefs.SetInt("Level", 1);
        Start("MainMenu");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(Scenes.menu.Level.activeSelf);
        Assert.Equal(new[] { "Move" }, AndroidJavaObject.calls);
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));

        Start("MainMenu");
        Assert.False(Scenes.menu.Level.activeSelf);
    }

    [Fact]
    public void PlayLoadsGamePlayWhileTheBarFills()
    {
        Start("MainMenu");
        Scenes.menu.PlayButton();
        Assert.Equal("start", Scenes.menu.GetComponent<AudioSource>().played[0].name);
        Assert.True(Scenes.menu.LoadingDailog.gameObject.activeSelf);
        Assert.False(Scenes.menu.Level.activeSelf);

        // The bar is expected at 0.5 after three frames, and the fourth frame completes the load.
        Engine.Frames(3);
        Assert.Equal(0.5f, Scenes.menu.loadingSlider.fillAmount);
        Engine.Frames(1);
        Assert.Equal("GamePlay", Engine.scene);
    }

    [Fact]
    public void RestoreAndRemoveAdsPlayTheButtonSound()
    {
        Start("MainMenu");
        Scenes.menu.RestoreButton();
        Scenes.menu.RemoveAdsButton();
        Assert.Equal(2, Scenes.menu.GetComponent<AudioSource>().played.Count);
    }
}
