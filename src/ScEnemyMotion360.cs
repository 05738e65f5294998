/*
 * Free-direction motion. Each Update maps the enemy state to a move vector along
 * targetDirectionNormalized, and each FixedUpdate MoveEnemy steps the Rigidbody2D toward it by
 * speed times the step time. Chase retargets the player every frame and is never ended by arrival.
 * Wander legs end through AiDestinationReached once the target is reached or progress stalls.
 */
using UnityEngine;

public class ScEnemyMotion360 : ScEnemyMotion {

   

    protected override void EnemyMovement() {
        if (enemyBhvr.GetEnemyStatus() == EnemyStatus.inactive) {
            SetMotion(0f, 0f);
            return;
        }
        switch (enemyBhvr.GetEnemyState()) {
            case EnemyState.alert:
                StopMotion();
                break;
            case EnemyState.idle:
                if (enemyWanders) {
                    // While the cooldown runs, aiTimer grows until it reaches aiCooldown and a new
                    // destination starts; the enemy stays still in the meantime.
                    if (cooldownActive) {
                        aiTimer += Time.deltaTime;
                        if (aiTimer >= aiCooldown) {
                            aiTimer = 0;
                            SetNewAIDestination();
                            return;
                        }
                        StopMotion();
                        return;
                    }
                } else {
                    StopMotion();
                    return;
                }
                // Idle with the cooldown off leaves the last motion unchanged.
                break;
            case EnemyState.dead:
                StopMotion();
                break;
            case EnemyState.wander:
                SetMotion(targetDirectionNormalized.x, targetDirectionNormalized.y);
                break;
            case EnemyState.chase:
                SetNewTarget(playerTarget.transform.position.x, playerTarget.transform.position.y);
                SetMotion(targetDirectionNormalized.x, targetDirectionNormalized.y);
                break;
            default:
                // States not listed above, such as attack, move only after StartMotionAttack has
                // set the flag.
                if (moveToTargetOnAttack) {
                    SetMotion(targetDirectionNormalized.x, targetDirectionNormalized.y);
                } else {
                    StopMotion();
                }
                break;
        }
    }

    public void StopMotion() {
        SetMotion(0f, 0f);
    }

    public override void MoveEnemy() {
        if (isMotion) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this is the length of
            // one move; with a normalized direction, the new position below lies exactly this far
            // away.
            float distanceThisFrame = speed * Time.deltaTime;
            if (enemyBhvr.GetEnemyState() == EnemyState.chase) {
                Vector3 newPos = new Vector3(thisTransform.position.x + targetDirectionNormalized.x * Time.deltaTime * speed, thisTransform.position.y + targetDirectionNormalized.y * Time.deltaTime * speed, transform.position.z);
                rb.MovePosition(newPos);
                previousDistance = 0;
            } else {
                distanceToGo = Vector3.Distance(thisTransform.position, targetPosition);
                float distanceDiff = Mathf.Abs(previousDistance - distanceToGo);

                // && binds before ||, so the leg ends when the target is within one step, or,
                // after at least one step, when the last step closed less than 9% of a step or the
                // distance grew. Example: speed 2 with a 0.02 s step moves 0.04 per step, so a
                // gain under 0.0036 counts as a stall.
                if (distanceToGo < distanceThisFrame || previousDistance != 0 && (distanceDiff < (distanceThisFrame * .09d) || previousDistance < distanceToGo)) {
                    previousDistance = 0;
                    AiDestinationReached();
                } else {
                    Vector3 newPos = new Vector3(thisTransform.position.x + targetDirectionNormalized.x * Time.deltaTime * speed, thisTransform.position.y + targetDirectionNormalized.y * Time.deltaTime * speed, transform.position.z);
                    rb.MovePosition(newPos);
                    previousDistance = distanceToGo;
                }
            }
        }
    }
}
