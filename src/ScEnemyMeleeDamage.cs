/*
 * Melee hit zone. Touching the player triggers the attack's melee hit. When the player leaves, the
 * zone's scale collapses to zero, and enabling the object again restores full scale.
 */
using UnityEngine;

public class ScEnemyMeleeDamage : MonoBehaviour
{
    [SerializeField] private ScEnemyAttack attackScript;

    private void OnEnable()
    {
        transform.localScale = Vector3.one;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            attackScript.AttackMelee();
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            transform.localScale = Vector3.zero;
        }
    }
}
