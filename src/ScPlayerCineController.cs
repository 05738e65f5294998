/*
 * Plays the player's part in a scripted walk by turning the base cine controller's hooks into
 * calls on ScPlayerController: placing the player at waypoints, steering toward the next one, and
 * applying each waypoint's facing, mode, state, action, expression and hiding.
 * SetUpPlayerCineController must be called before any hook, since every hook uses the stored
 * player controller, and StopAndResetPlayer hands control back afterwards.
 */
using UnityEngine;

public class ScPlayerCineController : ScCineController { 
    
    ScPlayerController playerController;

    public void SetUpPlayerCineController(ScCinematicDirector director, ScPlayerController playerControl, 
        ScWalkPathCine cinePath)
    {
        playerController = playerControl;
        // The controller is stored first so any hook reached from the base setup already has it.
        SetUpCineController(director, cinePath);
        playerController.SetPosition(walkPathCine.GetStartingPosition());
        playerController.SetAnimFocusToDirection(curWaypoint.GetXFaceDirection(), curWaypoint.GetYFaceDirection());
        playerController.SetPlayerMode(curWaypoint.GetPlayerMode());
        playerController.SetPlayerState(curWaypoint.GetPlayerState());
        playerController.InWalkMode(true);
    }

    public override void Move()
    {
        base.Move();
    }

    protected override void SetPositionToNextWaypoint()
    {
        playerController.SetPosition(nextWaypointCoord);
    }

    protected override void EndOfPath()
    {
        
    }

    protected override void CineMovement()
    {
        if (inWaiting)
        {
            playerController.SetMotion(0, 0);
        }
        else
        {
            // A return of 0 from SetAIDirection is the cue to call CheckForArrival.
            if (playerController.SetAIDirection(nextDirection, nextWaypointCoord) == 0)
            {
                CheckForArrival();
            }
        }
    }

    protected override void OverrideFocus()
    {
        // Facing is forced only while waiting, but mode and state follow the current waypoint on
        // every call.
        if (inWaiting)
        {
            playerController.SetAnimFocusToDirection(curWaypoint.GetXFaceDirection(), curWaypoint.GetYFaceDirection());
        }
        playerController.SetPlayerMode(curWaypoint.GetPlayerMode());
        playerController.SetPlayerState(curWaypoint.GetPlayerState()); 
    }

    protected override void ExpressionAlert(ExpressionIcons expression)
    {
        playerController.ExpressionAlert(expression);
    }

    protected override void HideCharacter()
    {
        playerController.HideCharacter(true);
    }

    protected override void EndHideCharacter()
    {
        playerController.HideCharacter(false);
    }

    protected override void PlayActionAnim()
    {
        playerController.PlayCineAction(curWaypoint.GetPlayerAction());
    }

    public void StopAndResetPlayer()
    {
        // Make sure the player isn't moving because they'll be ready to interact
        // or, if they're carrying a decoration, they'll be ready to place it
        playerController.SetMotion(0, 0);
        playerController.ExpressionAlert(ExpressionIcons.None);
        playerController.HideCharacter(false);
        playerController.TurnOffReward();
        // Mode comes back from the saved value and state is always General, whatever the last
        // waypoint set.
        playerController.SetPlayerMode(playerController.GetSavedPlayerMode());
        playerController.SetPlayerState(PlayerState.General);
    }
}
