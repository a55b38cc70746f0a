// The start: does the engine's part on the stand-in in stubs/, and plays the menu and a level
// through, printing what happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Application.platform = RuntimePlatform.Android;
Scenes.Register();
Engine.LoadScene("MainMenu");
// One frame runs each new script's Start.
Engine.Frames(1);
Console.WriteLine("Play");
Scenes.menu.PlayButton();
// PlayButton starts an asynchronous load. Load steps frames until the engine has swapped in
// GamePlay, which takes four frames at 0.25 progress each.
Load("GamePlay", Scenes.menu.loadingSlider);

UIManager1 ui = Scenes.ui;
Engine.Frames(1);
Console.WriteLine($"coins {ui.coinsText.text}, gun level {PlayerPrefs.GetInt("gunLevel")}, help shown {ui.helpDailog.gameObject.activeSelf}");
ui.HelpOK();
// 150 frames of 0.02 s at time scale 1 make the 3 s printed below.
Engine.Frames(150);
Console.WriteLine($"the enemy fired {Engine.objects.Count(obj => obj.name == "Bullet(Clone)")} bullets in 3 s");
ui.PauseGame();
Console.WriteLine($"paused: time scale {Time.timeScale}, music on {ui.stopAudios[0].enabled}");
ui.ResumeGame();
Console.WriteLine($"resumed: time scale {Time.timeScale}, music on {ui.stopAudios[0].enabled}");
// At 40 a hit, the enemy's health goes 100, 60, 20, -20, so the third hit kills it; the scene has
// one sub-objective, so that kill ends the level.
while (!Scenes.game.gameOver)
{
    Scenes.enemy.ReduceEnemyHealth(40);
    Console.WriteLine($"the player hits the enemy: health {Scenes.enemy.healthSlider.value}");
}
Console.WriteLine($"won: coins {PlayerPrefs.GetInt("coins")}, unlocked levels {PlayerPrefs.GetInt("UnlockLevels")}");
Engine.Frames(200);
ui.gunUpgrade();
Console.WriteLine($"gun upgrade: coins {ui.coinsText.text}, gun level {PlayerPrefs.GetInt("gunLevel")}");
Console.WriteLine("Main menu");
ui.MainMenu();
Load("MainMenu", ui.loadingSlider);
Engine.Frames(1);
Console.WriteLine($"level panel shown {Scenes.menu.Level.activeSelf}");

// Steps one frame at a time, printing the bar, until Engine.scene names the target; the bar
// belongs to the scene being left, whose objects are removed when the load completes.
static void Load(string scene, Image bar)
{
    while (Engine.scene != scene)
    {
        Engine.Frames(1);
        Console.WriteLine($"loading bar {bar.fillAmount:0.00}");
    }
}
