/*
 * Serializable per-NPC entry for a cinematic, holding the NPC data, its walk path and whether it
 * hides when locked. The data and path can be swapped at runtime through the override methods.
 * Once a controller is attached with SetCineController, MoveNPC and StopAndResetNPC forward to it;
 * before that they do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ScCinematicNPCPaths
{
    [SerializeField] private ScNPCData npcData = null;
    [SerializeField] private bool useNpcPrefabVariant = false;
    [SerializeField] public bool hideIfLocked = false;
    [SerializeField] private ScWalkPathCine walkPath = null;
    private ScNPCCineController cineController = null;

    public ScNPCData GetNPCData() { return npcData; }
    public ScWalkPathCine GetWalkPath() { return walkPath; }
    public string GetNPCName() { return npcData.GetName(); }
    public GameObject GetNPCPrefab() 
    { 
        if (useNpcPrefabVariant)
            { return npcData.GetNPCPrefabVariant(); }
        else
            { return npcData.GetNPCPrefab(); }
    }
    public void OverrideNPCData(ScNPCData npcOverride) { npcData = npcOverride; }
    public void OverrideWalkPath(ScWalkPathCine newWalkPath) { walkPath = newWalkPath; }
    public void SetCineController(ScNPCCineController controlToSet) { cineController = controlToSet; }
    public void MoveNPC() { if (cineController != null) { cineController.Move(); } }
    public void StopAndResetNPC() { if (cineController != null) { cineController.StopAndResetNPC(); } }
}
