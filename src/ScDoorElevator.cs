/*
 * Elevator door whose animation opens while a qualifying object is in its zone and closes once the
 * zone is empty. Interacting opens it and hands this door to the UI manager's elevator view.
 * During a cinematic, as captured at Start, only one named cinematic trigger object or NPCs
 * qualify; otherwise the player or NPCs qualify. Sounds are skipped while a scene loads, but the
 * animator state still changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScDoorElevator : ScDoor
{
    [Header("ELEVATOR")]
    [SerializeField] private SceneName currentScene = SceneName.NULL;
    [SerializeField] private Animator elevatorAnim = null;
    [SerializeField] private ScSoundData sfxElevatorOpen = null;
    [SerializeField] private ScSoundData sfxElevatorClose = null;

    /// <summary>
    /// Objects currently in the zone; closing waits until this list is empty.
    /// </summary>
    List<GameObject> objectInRange = new List<GameObject>();

    private bool doorOpen;

    public override void InteractPrimary()
    {
        OpenElevatorDoors();
        ScUIManager.Instance.OpenElevator(this);
    }

    public override void ObjectEnterDoorZone(GameObject collision)
    {
        if (CheckIfQualifies(collision))
        {
            objectInRange.Add(collision);
            // The doorOpen flag keeps repeated entries from replaying the open sound.
            OpenElevatorDoors();
        }
    }

    public override void ObjectExitDoorZone(GameObject collision)
    {
        if (CheckIfQualifies(collision))
        {
            objectInRange.Remove(collision);
            CloseElevatorDoors();
        }
    }

    private bool CheckIfQualifies(GameObject objToCheck)
    {
        if (inCine)
        {
            return objToCheck.name == "TriggerCollision_Cine_EnvironObjs" || objToCheck.tag == "NPC";
        }
        else
        {
            return objToCheck.tag == "Player" || objToCheck.tag == "NPC";
        }
    }

    private void OpenElevatorDoors()
    {
        if (!doorOpen)
        {
            doorOpen = true;
            if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading))
            {
                sfxElevatorOpen.PlaySound();
            }
            elevatorAnim.SetBool("doorOpen", doorOpen);
        }
    }

    /// <summary>
    /// Public, and it does nothing while anything remains in range. E.g. with two NPCs inside and
    /// one leaving, the count is 1 and the doors stay open.
    /// </summary>
    public void CloseElevatorDoors()
    {
        if (objectInRange.Count == 0)
        {
            if (doorOpen)
            {
                doorOpen = false;
                if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading))
                {
                    sfxElevatorClose.PlaySound();
                }
                elevatorAnim.SetBool("doorOpen", doorOpen);
            }
        }
    }
}
