/*
 * Runs the main menu. On start it calls the permissions helper, keeps the screen awake and, if the
 * saved "Level" flag is 1, shows the level panel. The play button hides that panel, shows the
 * loading dialog and loads the GamePlay scene asynchronously, and FixedUpdate copies the load's
 * progress into the loading image's fill.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;



public class MainMenu : MonoBehaviour
{
    public Transform LoadingDailog;
    public AudioClip startBtnSound;
    public Image loadingSlider;
    [HideInInspector]
    public AsyncOperation asyncLevelLoad;
    private AudioSource myAudio;
    public GameObject Level;
    // Use this for initialization
    void Start()
    {
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        myAudio = GetComponent<AudioSource>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // levelSet resets this flag to 0, so the branch runs only once each time the flag is set
        // to 1.
        if (PlayerPrefs.GetInt("Level") == 1)
        {
            levelSet();
        }
    }
    void FixedUpdate()
    {

        try
        {
            if (asyncLevelLoad != null)
            {
                // Progress and fill both use the 0 to 1 range, and clamping keeps the fill inside
                // it.
                loadingSlider.fillAmount = Mathf.Clamp(asyncLevelLoad.progress, 0, 1);
            }
        }
        catch (System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }
    }
    private void PlayButtonSound()
    {
        myAudio.Play();
    }

    public void PlayButton()
    {
        myAudio.PlayOneShot(startBtnSound);
        LoadingDailog.gameObject.SetActive(true);

        Level.SetActive(false);
        StartCoroutine(Loading("GamePlay"));
    }
    public void levelSet()
    {

        Level.SetActive(true);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Move");
            }
        }

        PlayerPrefs.SetInt("Level", 0);
    }
    public void RestoreButton()
    {
        PlayButtonSound();
    }
    public void RemoveAdsButton()
    {
        PlayButtonSound();
    }
    IEnumerator Loading(string LevelName)
    {
        // FixedUpdate reads progress from this stored operation. Until it is set, the field is
        // null and the fill is left unchanged.
        asyncLevelLoad = Application.LoadLevelAsync(LevelName);
        yield return asyncLevelLoad;
    }

}
