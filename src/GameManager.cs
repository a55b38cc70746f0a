using UnityEngine;

/// <summary>
/// Keeps the level's state: the player's health and the sub-objectives (enemies) left. The level
/// ends once, lost when the health runs out or won when the last sub-objective is done.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public float playerHealth;
    public int subObjectives;
    public UIManager1 uiManager;
    [HideInInspector]
    public bool gameOver;

    void Awake()
    {
        instance = this;
    }

    public void ReducePlayerHealth(float damage)
    {
        if (gameOver)
            return;
        playerHealth -= damage;
        if (playerHealth <= 0)
        {
            gameOver = true;
            uiManager.GameOverUI(false);
        }
    }

    public void updateSubObjective()
    {
        if (gameOver)
            return;
        subObjectives--;
        if (subObjectives <= 0)
        {
            gameOver = true;
            uiManager.UnlockNextLevel();
            uiManager.GameOverUI(true);
        }
    }
}
