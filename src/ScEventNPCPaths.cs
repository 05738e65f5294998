/*
 * One serializable entry in a director's NPC list. It pairs an NPC's data with a walk path and
 * chooses between the standard and variant prefab. After spawning, the director stores the NPC's
 * controller here. MoveNPC and StopAndResetNPC do nothing until a controller is set, while the
 * focus methods call the controller directly.
 */
using System;
using UnityEngine;

[Serializable]
public class ScEventNPCPaths
{
    [SerializeField] private ScNPCData npcData = null;
    [SerializeField] private bool useNpcPrefabVariant = false;
    /// <summary>
    /// Public so the director can read it: when true, the NPC is spawned only if it is on the crew.
    /// </summary>
    [SerializeField] public bool hideIfLocked = false;
    [SerializeField] private ScWalkPathEvent walkPath = null;
    /// <summary>
    /// Stays null for NPCs that SetUpAIPaths did not spawn.
    /// </summary>
    private ScNPCEventController eventController = null;

    public ScNPCData GetNPCData()
    {
        return npcData;
    }

    public ScWalkPathEvent GetWalkPath()
    {
        return walkPath;
    }

    public string GetNPCName()
    {
        return npcData.GetName();
    }

    public ScNPCEventController GetEventController()
    {
        return eventController;
    }

    public GameObject GetNPCPrefab()
    {
        if (useNpcPrefabVariant)
        {
            return npcData.GetNPCPrefabVariant();
        }
        else
        {
            return npcData.GetNPCPrefab();
        }
    }

    /// <summary>
    /// Both override methods change the entry in place, so they affect only NPCs spawned after the
    /// call.
    /// </summary>
    public void OverrideNPCData(ScNPCData npcOverride)
    {
        npcData = npcOverride;
    }

    public void OverrideWalkPath(ScWalkPathEvent newWalkPath)
    {
        walkPath = newWalkPath;
    }

    public void SetEventController(ScNPCEventController controlToSet)
    {
        eventController = controlToSet;
    }

    public void MoveNPC()
    {
        if (eventController != null)
        {
            eventController.Move();
        }
    }

    public void SetPlayerFocus()
    {
        eventController.SetPlayerFocus();
    }

    public void SetWaypointFocus()
    {
        eventController.SetWaypointFocus();
    }

    public void StopAndResetNPC()
    {
        if(eventController != null)
        {
            eventController.StopAndResetNPC();
        }
    }
}
