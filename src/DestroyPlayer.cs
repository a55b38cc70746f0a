/*
 * On collision with a Player-tagged object, takes 1000 health from the player through the game
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyPlayer : MonoBehaviour
{
    void Start()
    {
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Player"))
        {
            GameManager.instance.ReducePlayerHealth(1000f);
        }
    }
}
