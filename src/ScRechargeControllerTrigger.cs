using UnityEngine;

/// <summary>
/// this trigger will toggle the parent recharge controller class when the player triggers this horizontal trigger - prevents back to back toggling
/// </summary>
public class ScRechargeControllerTrigger : MonoBehaviour
{
    [SerializeField] 
    private ScRechargeController rechargeParent;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects tagged Player count. Entering again during the parent's cooldown does
        // nothing.
        if(collision.gameObject.tag == "Player" && !rechargeParent.InTriggerCooldown())
		{
            rechargeParent.TransitionConfirm();
		}
    }
}
