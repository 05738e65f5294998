/*
 * Reacts when the player touches this object, through either a trigger or a solid collision, by
 * notifying one behavior or playing a hit animation. A non-zero alterPlayerSpeed changes the
 * player's run speed while the player is inside a trigger and restores normal speed on exit. Solid
 * collisions never change speed.
 */
using UnityEngine;

public class ScDetectorPlayer : MonoBehaviour
{
    [Header("ONLY REQUIRES ONE")]
    [SerializeField]
    private ScEnvironObjBhvr environObjBhvr;
    [SerializeField]
    private ScFloorBhvr floorObjBhvr;
    [SerializeField]
    private Animator anim;

    [Header("SPEED ALTER ONLY WORKS WITH TRIGGERS")]
    [SerializeField]
    private float alterPlayerSpeed;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            InteractWithPlayer();

            if (alterPlayerSpeed != 0f)
            {
                // Expects a Player-tagged collider to carry an ScPlayerController.
                collision.GetComponent<ScPlayerController>().AlterRunSpeed(alterPlayerSpeed);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && alterPlayerSpeed != 0f)
        {
            collision.GetComponent<ScPlayerController>().NormalRunSpeed();
        }
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            InteractWithPlayer();
        }
    }

    /// <summary>
    /// Only the first assigned of environment behavior, floor behavior and animator is used.
    /// </summary>
    private void InteractWithPlayer()
    {
        if (environObjBhvr)
        {
            environObjBhvr.TouchingPlayer();
        }
        else if (floorObjBhvr)
        {
            floorObjBhvr.TouchingPlayer();
        }
        else if (anim)
        {
            anim.SetTrigger("isHit");
        }
    }
}
