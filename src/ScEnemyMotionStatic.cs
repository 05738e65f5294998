/*
 * Stationary enemy: it never moves, but in chase and attack it retargets the player every frame,
 * so the facing floats and the target direction follow the player.
 */
using UnityEngine;

public class ScEnemyMotionStatic : ScEnemyMotion {

    

    protected override void EnemyMovement() {
        if (enemyBhvr.GetEnemyStatus() == EnemyStatus.inactive) {
            SetMotion(0f, 0f);
            return;
        }
        switch (enemyBhvr.GetEnemyState()) {
            case EnemyState.chase:
                SetNewTarget(playerTarget.transform.position.x, playerTarget.transform.position.y);
                break;
            case EnemyState.attack:
                SetNewTarget(playerTarget.transform.position.x, playerTarget.transform.position.y);
                break;
        }
        
        // Runs for every state, so isMotion always ends the frame false.
        StopMotion();
    }

    public void StopMotion() {
        SetMotion(0f, 0f);
    }

}
