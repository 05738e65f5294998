/*
 * A friendship level asset holding its enum, whether points advance past it, the share of maximum
 * points needed, a dialogue key, and a runtime position in the manager's level order.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="STA/NPC/New Friendship Level")]
public class ScNPCFriendshipLevel : ScSaveIDData
{
    [SerializeField]
    private NPCFriendshipLevel friendshipLevel;
    [SerializeField]
    private bool usePointsToAdvance;
    [SerializeField]
    private NPCFriendshipLevel dialogueKey;
    [SerializeField] [Range(0f, 1f)]
    private float friendLevelPercentage;
    /// <summary>
    /// Not serialized; stays 0 until the manager's SetFriendLevelIndexes assigns the array
    /// position.
    /// </summary>
    private int indexInOrder;

    public int GetFriendshipIndex()
    {
        return indexInOrder;
    }

    public NPCFriendshipLevel GetFriendshipEnum()
    {
        return friendshipLevel;
    }

    public bool UseFriendshipPtsToAdvance()
    {
        return usePointsToAdvance;
    }

    public float GetFriendPercentageRequired()
    {
        return friendLevelPercentage;
    }

    public string GetFriendshipTitleText()
    {
        return ScLocalizationManager.Instance.GetUIText(saveID).InterfaceText;
    }

    public string GetDialogueKey()
    {
        return dialogueKey.ToString();
    }

    /// <summary>
    /// Also stores the prefix in the inherited field before returning it.
    /// </summary>
    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "friendLv_";
        return saveIDPrefix;
    }

    public void SetIndex(int index)
    {
        indexInOrder = index;
    }

    /// <summary>
    /// The check is inclusive: with 0.5 required, reaching exactly 0.5 passes.
    /// </summary>
    public bool PassFriendshipRequirement(float percentageReached)
    {
        return friendLevelPercentage <= percentageReached;
    }
}
