// The editor's part of the engine: builds each scene's objects with their inspector values. The
// example and the tests both load their scenes through it.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each builder overwrites these with its scene's objects; after another scene loads, the old
    /// references still point at objects the engine has removed and marked destroyed.
    /// </summary>
    public static MainMenu menu;
    public static UIManager1 ui;
    public static GameManager game;
    public static EnemyFireGrounded enemy;
    public static DestroyPlayer killZone;
    public static GameObject player;

    /// <summary>
    /// Engine.LoadScene clears the objects and then calls the builder registered under the name, so
    /// this must run before any load.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["MainMenu"] = BuildMainMenu;
        Engine.scenes["GamePlay"] = BuildGamePlay;
    }

    static void BuildMainMenu()
    {
        menu = Add<MainMenu>("MainMenu");
        menu.gameObject.AddComponent<AudioSource>();
        menu.startBtnSound = new AudioClip { name = "start" };
        menu.LoadingDailog = Hidden("LoadingDialog").transform;
        menu.loadingSlider = Add<Image>("LoadingBar");
        menu.Level = Hidden("LevelPanel");
    }

    static void BuildGamePlay()
    {
        // The enemy stays at the origin, so the player at (3,4,4) is about 6.4 units away, 5 of
        // them horizontal.
        player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(3, 4, 4);

        // AddComponent runs a script's Awake at once, before the assignments below it, so Awake
        // sees default field values; the values set here first reach a script in Start, on the
        // next frame.
        ui = Add<UIManager1>("UIManager");
        ui.gameObject.AddComponent<AudioSource>();
        ui.LoadingDailog = Hidden("LoadingDialog").transform;
        ui.pauseDailog = Hidden("PauseDialog").transform;
        ui.gameLoseDailog = Hidden("LoseDialog").transform;
        ui.gameWinDailog = Hidden("WinDialog").transform;
        ui.helpDailog = Hidden("HelpDialog").transform;
        ui.loadingSlider = Add<Image>("LoadingBar");
        ui.gameWin = new AudioClip { name = "win" };
        ui.gameLose = new AudioClip { name = "lose" };
        ui.buyUpgrade = new AudioClip { name = "buy" };
        ui.notEnoughMoney = new AudioClip { name = "notEnoughMoney" };
        ui.stopAudios = new[] { Add<AudioSource>("Music") };
        ui.coinsText = Add<Text>("Coins");
        ui.gunLevels = new[] { Hidden("Gun1"), Hidden("Gun2"), Hidden("Gun3") };
        ui.healthLevels = new[] { Hidden("Health1"), Hidden("Health2"), Hidden("Health3") };

        // GameManager.Awake sets instance during Add, before health and sub-objectives are set;
        // one sub-objective means the first kill wins the level.
        game = Add<GameManager>("GameManager");
        game.playerHealth = 100;
        game.subObjectives = 1;
        game.uiManager = ui;

        // The enemy's AudioSource, Animator and CapsuleCollider are added ahead of its settings,
        // and the tests read them back with GetComponent.
        enemy = Add<EnemyFireGrounded>("Enemy");
        enemy.gameObject.AddComponent<AudioSource>();
        enemy.gameObject.AddComponent<Animator>();
        enemy.gameObject.AddComponent<CapsuleCollider>();
        // The enemy gets a parent so that the tests can see it cleared when the enemy dies.
        enemy.transform.parent = new GameObject("Enemies").transform;
        enemy.bullet = Hidden("Bullet");
        enemy.blast = Hidden("Blast");
        enemy.bulletSpawnLocation = new GameObject("BulletSpawn").transform;
        enemy.fireRate = 0.5f;
        enemy.fireRateSound = 1f;
        enemy.gunSound = new AudioClip { name = "gun" };
        enemy.maxRange = 100;
        enemy.target = player.transform;
        enemy.enemyHealth = 100;
        enemy.mainCanvas = new GameObject("EnemyCanvas");
        enemy.healthSlider = Add<Slider>("EnemyHealth");
        // The slider starts at 100, the same as enemyHealth.
        enemy.healthSlider.value = 100;

        killZone = Add<DestroyPlayer>("KillZone");
    }

    /// <summary>
    /// The new GameObject registers itself in Engine.objects, so the component takes part in
    /// frames.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>A dialog, marker or prefab, off until a script shows it.</summary>
    static GameObject Hidden(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }
}
