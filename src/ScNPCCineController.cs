/*
 * Moves an NPC along a cinematic walk path by filling the base cine controller's hooks with calls
 * on the NPC's movement and controller components. SetUpNPCCineController must run first. It
 * caches both components, runs the base setup, then places the NPC at the path start with the
 * current waypoint's facing, mode and state. StopAndResetNPC ends the cinematic and restores
 * default speed, expression, visibility, mode and state.
 */
using UnityEngine;

public class ScNPCCineController : ScCineController
{
    ScNPCMovement npcMove;
    ScNPCController npcControl;

    public void SetUpNPCCineController(ScCinematicDirector director, ScWalkPathCine cinePath)
    {
        // GetComponent needs ScNPCMovement and ScNPCController on this same GameObject; every
        // override below relies on these cached references.
        npcMove = GetComponent<ScNPCMovement>();
        npcControl = GetComponent<ScNPCController>();
        SetUpCineController(director, cinePath);
        // These lines read walkPathCine and curWaypoint, so they come after the base setup call.
        npcMove.SetPosition(walkPathCine.GetStartingPosition());
        npcMove.SetAnimFocusToDirection(curWaypoint.GetXFaceDirection(), curWaypoint.GetYFaceDirection());
        npcMove.SetNPCMode(curWaypoint.GetNPCMode());
        npcMove.SetNPCState(curWaypoint.GetNPCState());
        npcMove.InWalkMode(true);
    }

    public override void Move()
    {
        base.Move();
    }
    protected override void SetPositionToNextWaypoint()
    {
        npcMove.SetPosition(nextWaypointCoord);
    }
    protected override void EndOfPath()
    {
    }
    /// <summary>
    /// Motion is zeroed on every call once the cinematic is over or while waiting, keeping the NPC
    /// still. Arrival is checked only on calls where SetAIDirection returns 0.
    /// </summary>
    protected override void CineMovement()
    {
        if (cineOver)
        {
            npcMove.SetMotion(0, 0);            
            return;
        }
        if (inWaiting)
        {
            npcMove.SetMotion(0, 0);
            OverrideFocus();
            return;
        }
        if (npcMove.SetAIDirection(nextDirection, nextWaypointCoord) == 0)
        {
            CheckForArrival();
        }
    }
    protected override void OverrideFocus()
    {
        // The waypoint's facing, mode and state are applied only while waiting at a waypoint
        // flagged to stop; otherwise the current pose is kept.
        if(inWaiting && curWaypoint.StopAtWaypoint())
        {            
            npcMove.SetAnimFocusToDirection(curWaypoint.GetXFaceDirection(), curWaypoint.GetYFaceDirection());
            npcMove.SetNPCMode(curWaypoint.GetNPCMode());
            npcMove.SetNPCState(curWaypoint.GetNPCState());
        }
    }
    protected override void AlterSpeed(float amount)
    {
        npcMove.AlterWalkSpeed(amount);
    }
    protected override void NormalSpeed()
    {
        npcMove.NormalWalkSpeed();
    }
    protected override void ExpressionAlert(ExpressionIcons expression)
    {        
        npcControl.ExpressionAlert(expression);
    }
    protected override void HideCharacter()
    {
        npcMove.HideCharacter(true);
    }
    protected override void EndHideCharacter()
    {
        npcMove.HideCharacter(false);
    }
    protected override void PlayActionAnim()
    {
        npcControl.PlayNPCAction(curWaypoint.GetNPCActionInt());
    }
    public void StopAndResetNPC()
    {
        // Setting cineOver makes every later CineMovement call zero the motion instead of
        // steering.
        cineOver = true;
        npcMove.NormalWalkSpeed();
        npcControl.ExpressionAlert(ExpressionIcons.None);
        npcMove.HideCharacter(false);
        npcMove.SetNPCMode(NPCMode.Standard);
        npcMove.SetNPCState(NPCState.General);
    }   
}
