/*
 * Friendship gate used by doors. It passes when any listed NPC is at or above the Friend level, or
 * a chosen override level, and passes outright when no NPCs are listed. PassFriendRequirement also
 * shows a failure text box, while IsFriendStatusMet only checks. An optional bedroom cover is
 * handed this component at Start.
 */
using UnityEngine;

public class ScDoorFriendshipRestrict : MonoBehaviour
{
    [SerializeField] private ScNPCData[] npcToCheck = null;
    [SerializeField] private string messageKeyIfFailed = null;

    [Header("OPTIONAL")]
    [SerializeField] private bool overrideFriendLevel = false;
    [SerializeField] private NPCFriendshipLevel overrideFriendLevelToUse;
    [SerializeField] private ScBedroomCover bedroomCover = null;

    private ScNPCManager npcManager;

    private void Start()
    {
        if (bedroomCover != null)
        {
            bedroomCover.SetUpBedroomCover(this);
        }
    }

    /// <summary>
    /// For external classes only, this will automatically update notifications (if needed).
    /// </summary>
    /// <returns></returns>
    public bool PassFriendRequirement()
    {
        bool pass = IsFriendStatusMet();

        if (!pass)
        {
            ScUIManager.Instance.CreateTextBox(messageKeyIfFailed);
        }

        return pass;
    }

    /// <summary>
    /// Returns false if NPC is not at or above of chosen friend level.
    /// </summary>
    /// <returns></returns>
    public bool IsFriendStatusMet()
    {
        // A null or empty list means there is no restriction.
        if (npcToCheck == null || npcToCheck.Length == 0)
        {
            return true;
        }

        if (npcManager == null)
        {
            npcManager = ScGameManager.Instance.GetNPCManager();
        }
        for (int i = 0; i < npcToCheck.Length; i++)
        {
            ScNPCSave npc = npcManager.GetNPCSave(npcToCheck[i]);
            // Every NPC is checked against the same level: Friend, or the override level when
            // overrideFriendLevel is set.
            NPCFriendshipLevel level = NPCFriendshipLevel.Friend;
            if (overrideFriendLevel)
            {
                level = overrideFriendLevelToUse;
            }
            ScNPCFriendshipLevel friendLevel = npcManager.GetNPCFriendLevelByEnum(level);

            // Returns on the first NPC that meets the level, so one qualifying NPC out of three is
            // enough.
            if (npcManager.IsNpcAtOrAboveFriendLv(npc, friendLevel))
            {
                return true;
            }
        }

        return false;
    }
}
