/*
 * Loads GamePlay and drives its enemy through frames and direct calls, checking where it aims,
 * what it fires and records on its Animator, and how it dies, plus what the kill zone costs. Each
 * test reads the enemy's components back from the scene's static references.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest
{
    static Animator Anime => Scenes.enemy.GetComponent<Animator>();
    static int ShootStarts => Anime.calls.FindAll(call => call == "Shoot=True").Count;

    [Fact]
    public void EnemyInRangeTurnsAimsAndFires()
    {
        Start("GamePlay");
        Engine.Frames(99);
        // With the enemy at the origin and the player at (3,4,4), the yaw is atan2(3,4) = 36.87°;
        // the canvas pitch is -atan2(4,5) = -38.66°, which wraps to 321.34°, while the body is
        // expected to stay level.
        Assert.Equal(36.87f, Scenes.enemy.transform.eulerAngles.y, 0.01f);
        Assert.Equal(0f, Scenes.enemy.transform.eulerAngles.x);
        Assert.Equal(36.87f, Scenes.enemy.bulletSpawnLocation.eulerAngles.y, 0.01f);
        Assert.Equal(321.34f, Scenes.enemy.mainCanvas.transform.eulerAngles.x, 0.01f);
        Assert.Equal(2, Count("Bullet(Clone)"));
        Assert.Single(Scenes.enemy.GetComponent<AudioSource>().played);
        Assert.Equal(1, ShootStarts);
    }

    [Fact]
    public void EnemyStopsOutOfRangeAndAfterGameOver()
    {
        Start("GamePlay");
        Engine.Frames(30);
        // The test treats ten units away as out of range; five units, below, is back in.
        Scenes.player.transform.position = new Vector3(0, 0, 10);
        Engine.Frames(100);
        Assert.Equal("Shoot=False", Anime.calls[^1]);
        Assert.Equal(1, Count("Bullet(Clone)"));

        Scenes.player.transform.position = new Vector3(0, 0, 5);
        Engine.Frames(1);
        Assert.Equal(2, ShootStarts);

        Scenes.game.gameOver = true;
        Engine.Frames(100);
        Assert.Equal("Shoot=False", Anime.calls[^1]);
        Assert.Equal(2, Count("Bullet(Clone)"));
    }

    [Fact]
    public void EnemyDiesOnceAndIsRemoved()
    {
        Start("GamePlay");
        // Two sub-objectives, so this kill leaves the level running and the count can be checked
        // afterwards.
        Scenes.game.subObjectives = 2;
        EnemyFireGrounded enemy = Scenes.enemy;
        enemy.ReduceEnemyHealth(60);
        Assert.Equal(40f, enemy.healthSlider.value);
        Assert.Empty(Anime.calls.FindAll(call => call == "Dead"));

        // 40 - 60 = -20 kills the enemy; the next hit lowers the slider to -30 but must not die
        // again or count a second sub-objective.
        enemy.ReduceEnemyHealth(60);
        Assert.Equal("Dead", Anime.calls[^1]);
        Assert.False(enemy.mainCanvas.activeSelf);
        Assert.False(enemy.GetComponent<CapsuleCollider>().enabled);
        Assert.Null(enemy.transform.parent);
        Assert.Equal(1, Scenes.game.subObjectives);
        Assert.Equal(1, Count("Blast(Clone)"));

        enemy.ReduceEnemyHealth(10);
        Assert.Equal(-30f, enemy.healthSlider.value);
        Assert.Equal(1, Scenes.game.subObjectives);
        Assert.Single(Anime.calls.FindAll(call => call == "Dead"));

        // 110 frames are 2.2 s, by which time the blast clone is gone while the enemy still
        // exists; 50 more frames, 3.2 s in all, remove the enemy.
        Engine.Frames(110);
        Assert.Equal(0, Count("Blast(Clone)"));
        Assert.True(enemy);
        Engine.Frames(50);
        Assert.False(enemy);
    }

    [Fact]
    public void KillZoneCostsOnlyThePlayer1000Health()
    {
        Start("GamePlay");
        Scenes.killZone.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = Scenes.enemy.transform });
        Assert.Equal(100f, Scenes.game.playerHealth);

        Scenes.killZone.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = Scenes.player.transform });
        // 100 - 1000 = -900 health, which ends the level as lost.
        Assert.Equal(-900f, Scenes.game.playerHealth);
        Assert.True(Shown(Scenes.ui.gameLoseDailog));
    }
}
