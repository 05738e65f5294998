/*
 * Lets a newly spawned building start with its box collider as a trigger, so a player already
 * standing there is not pushed or trapped. After the first physics step the collider becomes
 * solid, unless the player is inside it. In that case it becomes solid once the player leaves.
 */
using System.Collections;
using UnityEngine;

public class ScBuildingCollisionDelay : MonoBehaviour
{
    [SerializeField] BoxCollider2D boxCollision = null;

    private bool playerInCollision;

    // Use this for initialization
    void Awake()
    {
        boxCollision.isTrigger = true;
        playerInCollision = false;
        StartCoroutine(DelayFrame());
    }

    public IEnumerator DelayFrame()
    {
        // Waits one physics step so trigger enter events for a player already overlapping can set
        // the flag first.
        yield return new WaitForFixedUpdate();
        if(playerInCollision == false)
        {
            TurnOnCollision();
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerInCollision = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving the trigger is the only other point where the collider turns solid, and it is
        // never turned back into a trigger afterwards.
        if (collision.gameObject.tag == "Player")
        {
            playerInCollision = false;
            TurnOnCollision();
        }
    }

    private void TurnOnCollision()
    {
        boxCollision.isTrigger = false;
    }
}
