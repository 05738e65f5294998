/*
 * Serializable pairing of an NPC mode with the animator override controller used for it, read back
 * through two getters.
 */
using UnityEngine;

[System.Serializable]
public class ScNPCModeAnimOverride
{
    [SerializeField]
    private NPCMode npcMode;

    [SerializeField]
    private AnimatorOverrideController animOverrideController;

    public NPCMode GetNPCMode()
    {
        return npcMode;
    }

    public AnimatorOverrideController GetAnimOverrideControl()
    {
        return animOverrideController;
    }
}
