/*
 * Grid-style motion. In chase the enemy moves toward the player along one axis at a time:
 * SetNewCardinalDirection picks the axis, and the enemy holds it until MoveEnemy reports that the
 * axis target was reached or progress stalled, which calls TargetPositionReached to pick again.
 * The other states mirror the free-direction variant, and wander legs end through
 * AiDestinationReached. cardnialDirectionPicked links the two loops: Update only picks a direction
 * while the flag is clear, and leaving chase clears it.
 */
using UnityEngine;

public class ScEnemyMotionCardinal : ScEnemyMotion {

    /// <summary>
    /// Move vector used in chase, copied from targetDirectionNormalized at the end of each pick.
    /// </summary>
    private Vector3 cardinalDirection = Vector3.zero;
    [SerializeField] private BoxCollider2D attackRadiusX;
    bool cardnialDirectionPicked;
    float attackRadius;
    /// <summary>
    /// Direction held when the last stall happened; its x tells SetNewCardinalDirection which axis
    /// was blocked.
    /// </summary>
    Vector3 stuckOn;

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
                break;
            case EnemyState.dead:
                StopMotion();
                break;
            case EnemyState.wander:
                SetMotion(targetDirectionNormalized.x, targetDirectionNormalized.y);
                break;
            case EnemyState.chase:
                if (!cardnialDirectionPicked) {
                    SetNewCardinalDirection(false);
                }
                SetMotion(cardinalDirection.x, cardinalDirection.y);
                break;
            default:
                cardnialDirectionPicked = false;
                StopMotion();
                break;
        }
    }

    public void StopMotion() {
        SetMotion(0f, 0f);
    }
    public void TargetPositionReached(bool isStuck) {
        // attackRadius is computed once, on the first call, as half the larger side of
        // attackRadiusX, so a 2 by 1 box gives 1. Until then it is 0, including for the first pick
        // made from EnemyMovement.
        if (attackRadius == 0) {
            if (attackRadiusX.size.x > attackRadiusX.size.y) {
                attackRadius = attackRadiusX.size.x / 2;
            } else {
                attackRadius = attackRadiusX.size.y / 2;
            }
        }
        SetNewCardinalDirection(isStuck);
    }

    public void SetNewCardinalDirection(bool isStuck) {
        // Starts from the full direction to the player, then narrows it to one axis.
        SetNewTarget(playerTarget.transform.position.x, playerTarget.transform.position.y);
        float xDistance = Mathf.Abs(this.thisTransform.position.x - targetPosition.x);
        float yDistance = Mathf.Abs(this.thisTransform.position.y - targetPosition.y);
        // After a stall the other axis is tried: a blocked direction with an x component switches
        // to Y, and any other switches to X.
        if (isStuck) {
            if (stuckOn.x != 0) {
                SetYAxis();
            } else {
                SetXAxis();
            }
        } else {
            // Otherwise the smaller gap is closed first. Example: with the enemy at (0, 0) and the
            // player at (1, 3), the x gap of 1 is smaller and above 0.05, so the enemy moves right
            // to (1, 0). It then picks again, now aligned on x, and goes up if the y gap exceeds
            // attackRadius.
            if (xDistance < yDistance) {
                // A gap under 0.05 counts as aligned. If the remaining gap is within attackRadius,
                // no axis is set and the direction stays the one SetNewTarget produced.
                if (xDistance < .05f) {
                    if (yDistance > attackRadius) {
                        SetYAxis();
                    }
                } else {
                    SetXAxis();
                }
            } else {
                if (yDistance < .05f) {
                    if (xDistance > attackRadius) {
                        SetXAxis();
                    }
                } else {
                    SetYAxis();
                }
            }
        }
        // z is dropped, so the move vector stays in the plane.
        cardinalDirection = new Vector3(targetDirectionNormalized.x, targetDirectionNormalized.y, 0f);
        cardnialDirectionPicked = true;
    }
    public void SetXAxis() {
        // The axis target is the player's x on the enemy's current row, so arriving means lining
        // up with the player on x.
        targetDirectionNormalized.y = 0f;
        targetPosition.y = this.thisTransform.position.y;

        if (this.thisTransform.position.x == targetPosition.x) {
            targetDirectionNormalized.x = 0f;
        }
        if (this.thisTransform.position.x < targetPosition.x) {
            targetDirectionNormalized.x = 1f;
        } else {
            targetDirectionNormalized.x = -1f;
        }
    }
    public void SetYAxis() {
        targetDirectionNormalized.x = 0f;
        // Mirrors SetXAxis on the other axis: the target sits in the enemy's column at the
        // player's y.
        targetPosition.x = this.thisTransform.position.x;

        if (this.thisTransform.position.y == targetPosition.y) {
            targetDirectionNormalized.y = 0f;
        }
        if (this.thisTransform.position.y < targetPosition.y) {
            targetDirectionNormalized.y = 1f;
        } else {
            targetDirectionNormalized.y = -1f;
        }
    }

    public override void MoveEnemy() {
        if (isMotion) {
            float distanceThisFrame = speed * Time.deltaTime;

            if (enemyBhvr.GetEnemyState() == EnemyState.chase) {
                distanceToGo = Vector3.Distance(thisTransform.position, targetPosition);
                float distanceDiff = Mathf.Abs(previousDistance - distanceToGo);
                // The first step can't count as a stall: with previousDistance at 0 the difference
                // equals distanceToGo, which is at least one step at this point.
                if (distanceToGo < distanceThisFrame) {
                    previousDistance = 0;
                    TargetPositionReached(false);
                } else if (distanceDiff < (distanceThisFrame * .09d) || previousDistance != 0 && previousDistance < distanceToGo) {
                    // Recorded before the re-pick so that SetNewCardinalDirection turns to the
                    // other axis.
                    stuckOn = targetDirectionNormalized;
                    previousDistance = 0;
                    TargetPositionReached(true);
                } else {
                    Vector3 newPos = new Vector3(thisTransform.position.x + targetDirectionNormalized.x * Time.deltaTime * speed, thisTransform.position.y + targetDirectionNormalized.y * Time.deltaTime * speed, transform.position.z);
                    rb.MovePosition(newPos);
                    previousDistance = distanceToGo;
                }
            } else {
                distanceToGo = Vector3.Distance(thisTransform.position, targetPosition);
                float distanceDiff = Mathf.Abs(previousDistance - distanceToGo);

                // Outside chase, reaching the target, stalling and overshooting all end the wander
                // leg in the same way.
                if (distanceToGo < distanceThisFrame) {
                    previousDistance = 0;
                    AiDestinationReached();
                } else if (distanceDiff < (distanceThisFrame * .09d) || previousDistance != 0 && previousDistance < distanceToGo) {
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
