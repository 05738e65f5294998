/*
 * Holds one microbe placed in a scene: its rolled loot and the position that MicrobeFound later
 * matches.
 */
using System;
using UnityEngine;

[Serializable]
public class ScMicrobeWorldActive
{
    [SerializeField] private ScLoot pendingMicrobe;
    [SerializeField] private Vector3 worldPos;

    public ScLoot GetMicrobeLoot() { return pendingMicrobe; }

    public Vector3 GetMicrobePosition() { return worldPos; }


    public ScMicrobeWorldActive(ScLoot microbeLoot, Vector3 worldPosition)
    {
        pendingMicrobe = microbeLoot;
        worldPos = worldPosition;
    }
}
