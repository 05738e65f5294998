/*
 * Tracks whether a collider tagged "Player" is inside this trigger, and alerts the linked enemy
 * behaviour when one enters.
 */
using UnityEngine;

public class ScEnemyAlert : MonoBehaviour
{
    [SerializeField] private ScEnemyBhvr enemyBhvr;

    private bool playerInRadius;

    public bool IsPlayerInRadius() { return playerInRadius; }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRadius = true;
            // Only entry alerts the enemy; exit just clears the flag.
            enemyBhvr.PlayerFound();
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRadius = false;
        }
    }
}
