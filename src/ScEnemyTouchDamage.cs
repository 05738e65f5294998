/*
 * Deals contact damage: while the player's collider stays inside this trigger, the player is
 * damaged on every frame.
 */
using UnityEngine;

public class ScEnemyTouchDamage : MonoBehaviour {

    [SerializeField] private float damageAmt;
    [SerializeField] private float knockbackAmt;
    private ScPlayerController playerController;
    private bool touchDamageOn;

    void Start()
    {
        // The player reference is taken from the game manager once, at start.
        playerController = ScGameManager.Instance.GetPlayerController();
    }

    public void Update()
    {
        if (touchDamageOn)
        {
            TouchDamage();
        }
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            touchDamageOn = true;
        }
    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            touchDamageOn = false;
        }
    }
    public void TouchDamage()
    {
        // Called once per Update while the flag is set, and this transform is passed along with
        // the damage and knockback amounts.
        playerController.DamageCharacter(damageAmt, this.transform, knockbackAmt);
    }
}
