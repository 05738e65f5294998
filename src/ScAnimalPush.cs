/*
 * Turns sustained contact with the player into pushing the animal. Colliding with an object tagged
 * "Player" records its controller. While contact lasts and time runs, each Update with nonzero
 * player movement adds elapsed time, and after one second it forwards that movement as the push
 * direction every frame. No movement, or leaving contact, resets the timer and ends the push.
 */
using UnityEngine;

public class ScAnimalPush : MonoBehaviour
{
    [SerializeField]
    private ScAnimalBhvr animalBhvr;

    private ScCharacter playerController;
    private bool isPushingAnimal;

    private float waitToPushRunningTime;
    /// <summary>
    /// Time of continuous movement into the animal needed before it starts to move.
    /// </summary>
    private const float PLAYERTIMETOWAITBEFOREPUSH = 1; //In seconds.
    ScTime time;

    private void Start()
    {
        waitToPushRunningTime = 0;
        time = ScGameManager.Instance.GetTimeManager();
    }

    private void Update()
    {
        if (isPushingAnimal && !time.IsTimePaused())
        {
            float xPush = playerController.nextPos.x;
            float yPush = playerController.nextPos.y;

            // Any input counts; for example, (0,-1) gives a sum of 1.
            if (Mathf.Abs(xPush) + Mathf.Abs(yPush) > 0)
            {
                waitToPushRunningTime += Time.deltaTime;
                if (waitToPushRunningTime >= PLAYERTIMETOWAITBEFOREPUSH)
                    PushAnimal(xPush, yPush);
            }
            else
            {
                // The timer is reset, so the next push needs a full second again.
                StopPushing();
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerController = collision.gameObject.GetComponent<ScPlayerController>();
            isPushingAnimal = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerController = null;
            isPushingAnimal = false;
            // Ends the push as soon as contact is lost, whatever the timer holds.
            StopPushing();
        }
    }

    public void PushAnimal(float xDirection, float yDirection)
    {
        animalBhvr.StartPushing(xDirection, yDirection);
    }

    public void StopPushing()
    {
        waitToPushRunningTime = 0;
        animalBhvr.StopPushing();
    }
}
