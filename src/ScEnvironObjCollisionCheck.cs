/*
 * Lets the player push through a solid object after trying for a while. While the player touches
 * the solid box and time is not paused, each frame with movement input adds to a timer. After 4
 * seconds the box becomes a trigger so the player can pass. Leaving the collision or the trigger
 * resets the timer, and the box turns solid again once the player is outside.
 */
using UnityEngine;

public class ScEnvironObjCollisionCheck : MonoBehaviour
{
    [SerializeField]
    private BoxCollider2D collisionBox;

    private ScCharacter playerController;
    private bool playerInsideCollisionZone;
    private bool isPlayerPushing = false;
    private float playerPushingTime = 0f;
    private const float PLAYERPUSHINGLIMIT = 4f;
    private ScTime time;

    private void Start()
    {
        playerPushingTime = 0f;
        time = ScGameManager.Instance.GetTimeManager();
    }

    private void Update()
    {
        if (!time.IsTimePaused() && isPlayerPushing)
        {
            RunPushingTimer();
        }
    }

    private void RunPushingTimer()
    {
        // Only frames with non-zero movement count, so standing still against the object does not
        // advance the timer.
        if (Mathf.Abs(playerController.nextPos.x) + Mathf.Abs(playerController.nextPos.y) > 0)
        {
            playerPushingTime += Time.deltaTime;

            if (playerPushingTime >= PLAYERPUSHINGLIMIT)
            {
                collisionBox.isTrigger = true;
                isPlayerPushing = false;
                // Marks the player as inside, so ResetObjCollision keeps the box a trigger until
                // the trigger exit.
                playerInsideCollisionZone = true;
                playerPushingTime = 0f;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player_NR"))
        {
            playerController = ScGameManager.Instance.GetPlayerController();

            if (!collisionBox.isTrigger)
            {
                isPlayerPushing = true;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player_NR"))
        {
            ResetObjCollision();
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Player_NR"))
        {
            playerInsideCollisionZone = false;
            ResetObjCollision();
        }
    }

    public void ResetObjCollision()
    {
        playerController = null;
        isPlayerPushing = false;
        playerPushingTime = 0f;

        // The box becomes solid again only when the player is no longer inside it.
        if (collisionBox.isTrigger && !playerInsideCollisionZone)
        {
            collisionBox.isTrigger = false;
        }
    }
}
