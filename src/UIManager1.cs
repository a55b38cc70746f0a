/*
 * Runs the gameplay scene's UI: dialogs for help, pause, win, lose and loading, plus a coin
 * balance spent on gun and health upgrades. Every persistent value (coins, gunLevel, healthLevel,
 * CurrentLevel, UnlockLevels, showHelp, FreeKill, Level) lives in PlayerPrefs and is read back
 * each time rather than cached, so coinsText is rewritten after each change. Button handlers
 * change Time.timeScale and the listed audio sources together. The scene-changing handlers start
 * the Loading coroutine, which stores the async operation in asyncLevelLoad so that Update can
 * drive the loading bar from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager1 : MonoBehaviour
{
    public Transform LoadingDailog;
    public Transform pauseDailog;
    public Transform gameLoseDailog;
    public Transform gameWinDailog;
    public Transform helpDailog;
    public Image loadingSlider;
    [HideInInspector]
    public AsyncOperation asyncLevelLoad;
    public AudioClip gameWin;
    public AudioClip gameLose;
    /// <summary>
    /// Gameplay sources that are disabled on pause and game over, and re-enabled only by
    /// ResumeGame.
    /// </summary>
    public AudioSource[] stopAudios;
    AudioSource myAudio;
    public Text coinsText;
    /// <summary>
    /// Upgrade markers shown in index order; the count shown follows the saved gunLevel.
    /// </summary>
    public GameObject[] gunLevels;
    public GameObject[] healthLevels;
    public AudioClip buyUpgrade;
    public AudioClip notEnoughMoney;

    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        // PlayerPrefs.GetInt gives 0 for a missing key, so a first run shows 0 coins and, below,
        // shows the help dialog.
        coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        SetGunLevels();
        SetHealthLevels();
        if (PlayerPrefs.GetInt("showHelp") == 0 )
        {
            helpDailog.gameObject.SetActive(true);
            // Calls a Java method named Move on the current Android activity through Unity's
            // player class.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Move");

                }
            }
        }
        
    }
    void Update()
    {
        try
        {
            if (asyncLevelLoad != null)
            {
                // Fill follows load progress clamped to 0..1. A NullReferenceException here is
                // logged instead of stopping the frame.
                loadingSlider.fillAmount = Mathf.Clamp(asyncLevelLoad.progress,0,1f);
            }
        }
        catch(System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }

    }
    void PlayButtonSound()
    {
        myAudio.Play();
    }
    /// <summary>
    /// True shows the win path, false the lose path. Both end by disabling every source in
    /// stopAudios.
    /// </summary>
    public void GameOverUI(bool status)
    {
        print("sssssssssssss");
        if (status)
        {
            gameWinDailog.gameObject.SetActive(true);
            // Each win adds one coin and saves at once, so the reward survives even if the scene
            // is left before any later save.
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 1);
            PlayerPrefs.Save();
            myAudio.PlayOneShot(gameWin);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Invoke looks the method up by its name string, so renaming WinDelay or LoseDelay
                // breaks the call silently.
                Invoke("WinDelay", 1);
            }
            Debug.Log("胜利");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("Move");

                    }
                }
            }
        }
        else
        {
            gameLoseDailog.gameObject.SetActive(true);
            myAudio.PlayOneShot(gameLose);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Invoke("LoseDelay", 1);
            }
            Debug.Log("失败");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("Move");

                    }
                }
            }
        }
        foreach (AudioSource audio in stopAudios)
        {
            audio.enabled = false;
        }
    }
    void WinDelay()
    {
    }
    void LoseDelay()
    {
        print("shibai");
    }
    public void UnlockNextLevel()
    {
        // Example: CurrentLevel 3 with UnlockLevels 3 unlocks level 4. Replaying level 3 with
        // UnlockLevels already 5 changes nothing. From level 8 up, FreeKill is set to 1 instead.
        if (PlayerPrefs.GetInt("CurrentLevel") < 8)
        {
            if (PlayerPrefs.GetInt("UnlockLevels") == PlayerPrefs.GetInt("CurrentLevel"))
            {
                PlayerPrefs.SetInt("UnlockLevels", PlayerPrefs.GetInt("UnlockLevels") + 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("FreeKill", 1);
        }
    }

    public void HelpOK()
    {
        PlayButtonSound();
        helpDailog.gameObject.SetActive(false);
        // Setting showHelp to 1 stops Start from opening the help dialog in later sessions.
        PlayerPrefs.SetInt("showHelp", 1);
        PlayerPrefs.Save();
    }
    public void PauseGame()
    {
        PlayButtonSound();
        // Slows time to near zero instead of stopping it. ResumeGame and the scene-loading
        // handlers put it back to 1, because timeScale is global and would carry into the next
        // scene.
        Time.timeScale = 0.001f;
        foreach (AudioSource audio in stopAudios)
        {
            audio.enabled = false;
        }
        pauseDailog.gameObject.SetActive(true);
        Debug.Log("暂停");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Move");

            }
        }
    }
    public void ResumeGame()
    {
        PlayButtonSound();
        Time.timeScale = 1f;
        foreach (AudioSource audio in stopAudios)
        {
            audio.enabled = true;
        }
        pauseDailog.gameObject.SetActive(false);
    }
    public void RestartGame()
    {
        PlayButtonSound();
        Time.timeScale = 1f;
        pauseDailog.gameObject.SetActive(false);
        LoadingDailog.gameObject.SetActive(true);
        StartCoroutine(Loading("GamePlay"));
    }
    public void FreeKillRestart()
    {
        PlayButtonSound();
        Time.timeScale = 1f;
        pauseDailog.gameObject.SetActive(false);
        LoadingDailog.gameObject.SetActive(true);
        StartCoroutine(Loading("FreeKillMode"));
    }

    public void MainMenu()
    {
        PlayButtonSound();
        Time.timeScale = 1f;
        pauseDailog.gameObject.SetActive(false);
        LoadingDailog.gameObject.SetActive(true);
        StartCoroutine(Loading("MainMenu"));
        // This runs in the same frame the async load starts, so the value is saved before the main
        // menu scene is active.
        PlayerPrefs.SetInt("Level", 1);
    }
    public void NextLevel()
    {
        PlayButtonSound();
        Time.timeScale = 1f;
        gameWinDailog.gameObject.SetActive(false);
        LoadingDailog.gameObject.SetActive(true);
        // The level number is raised before GamePlay reloads, so the new scene reads the next
        // level.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        StartCoroutine(Loading("GamePlay"));
    }


    IEnumerator Loading(string LevelName)
    {

        // Kept in the field so Update can read progress. The yield waits until the load is done.
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);

        yield return asyncLevelLoad;
    }
    public void gunUpgrade()
    {
        // Costs one coin. Example: 3 coins becomes 2 and gunLevel goes from 1 to 2.
        if (PlayerPrefs.GetInt("coins") >= 1)
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 1);
            coinsText.text = PlayerPrefs.GetInt("coins").ToString();
            PlayerPrefs.SetInt("gunLevel", PlayerPrefs.GetInt("gunLevel") + 1);
            PlayerPrefs.Save();
            SetGunLevels();
            myAudio.PlayOneShot(buyUpgrade);
        }
        else
        {
            myAudio.PlayOneShot(notEnoughMoney);
        }
    }
    public void healthUpgrade()
    {
        if (PlayerPrefs.GetInt("coins") >= 1)
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 1);
            coinsText.text = PlayerPrefs.GetInt("coins").ToString();
            PlayerPrefs.SetInt("healthLevel", PlayerPrefs.GetInt("healthLevel") + 1);
            PlayerPrefs.Save();
            SetHealthLevels();
            myAudio.PlayOneShot(buyUpgrade);
        }
        else
        {
            myAudio.PlayOneShot(notEnoughMoney);
        }
    }
    public void SetGunLevels()
    {
        // Example: gunLevel 2 with five markers shows indices 0 and 1. The Length check stops
        // levels above the array size from indexing past its end. Markers are only switched on,
        // never off.
        for (int i = 0; i < PlayerPrefs.GetInt("gunLevel") && i < gunLevels.Length; i++)
        {
            gunLevels[i].SetActive(true);

        }
    }
    public void SetHealthLevels()
    {
        for (int i = 0; i < PlayerPrefs.GetInt("healthLevel") && i < healthLevels.Length; i++)
        {
            healthLevels[i].SetActive(true);

        }
    }

    //RewardedVideo
    public void ShowRewardedVideo()
    {
        RewardedVideoAd.Show(RewardedVideoCallBack);
    }
    /// <summary>
    /// Passed to RewardedVideoAd.Show and adds one coin, then refreshes the coin display.
    /// </summary>
    public void RewardedVideoCallBack()
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 1);
        PlayerPrefs.Save();
        coinsText.text = PlayerPrefs.GetInt("coins").ToString();
    }
}
