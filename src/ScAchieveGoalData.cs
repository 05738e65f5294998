/*
 * Goal assets that decide whether one condition of an achievement is met and hook themselves into
 * the matching listener component. SetUpAchievementGoal stores the owning achievement, caches the
 * tracker data the goal reads, optionally derives the required amount, and evaluates once. Only a
 * goal that is still Incomplete finds or adds its listener on the given GameObject and registers
 * itself. From then on, the listener calls the goal's Evaluate method on each event, and a true
 * result queues the achievement. CloseGoal withdraws the goal from its listener, which can destroy
 * the listener.
 */
using UnityEngine;

/// <summary>
/// Goal state and the owning achievement are set by each subclass's SetUpAchievementGoal, and the
/// listener base class reads both when queuing.
/// </summary>
public abstract class ScAchieveGoalData : ScriptableObject
{
    /// <summary>
    /// Listeners evaluate only goals in the Incomplete state, so this value is what stops a
    /// completed goal from being re-checked.
    /// </summary>
    protected GoalState goalState;

    private string dynamicGoalString = string.Empty;

    protected ScAchievementData achievementData;
    protected ScAchievementManager achieveManager;

    public abstract void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData);
    public abstract void LoadTrackerSave();
    public abstract void CloseGoal();

    /// <summary>
    /// Returns the achievement stored by SetUpAchievementGoal; the listener queues this object when
    /// the goal completes.
    /// </summary>
    public ScAchievementData GetAchievementDataForGoal()
    {
        return this.achievementData;
    }

    public GoalState GetAchievementGoalState()
    {
        return this.goalState;
    }
}

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Achievement")]
public class ScAchieveGoalDataAchieve : ScAchieveGoalData
{
    [SerializeField]
    private float requiredAmount;
    [SerializeField]
    private bool requireAllOfType;

    private ScAchieveGoalBhvrAchieve achieveBhvr;
    private ScTrackerSave trackerSave;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;

        // The tracker save must be cached before EvaluateGoalAchieve runs, since that method reads
        // it.
        LoadTrackerSave();

        if (requireAllOfType)
        {
            // With the flag set, the inspector value is overwritten by the total achievement count
            // minus one. For example, 10 achievements give a requirement of 9 unlocked.
            requiredAmount = ScGameManager.Instance.GetAchievementManager().GetAchievementsCount() - 1;
        }

        goalState = GoalState.Incomplete;
        // Evaluating immediately means a goal already met at setup never attaches a listener.
        EvaluateGoalAchieve();

        if (goalState == GoalState.Incomplete)
        {
            //Add the listening behavior
            achieveBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrAchieve>();
            // One listener per GameObject serves all achievement-count goals, and it is created
            // only for the first goal that needs it.
            if (achieveBhvr == null)
            {
                achieveBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrAchieve>();
            }

            achieveBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    public bool EvaluateGoalAchieve()
    {
        // Compares the saved number of unlocked achievements with the requirement. With a
        // requirement of 9, nine or more unlocked completes the goal, while 8 keeps it Incomplete.
        if (trackerSave.GetAchievementsCount() >= requiredAmount)
        {
            goalState = GoalState.Complete;
            return true;
        }
        else
        {
            goalState = GoalState.Incomplete;
            return false;
        }
    }
    public override void CloseGoal()
    {
        // achieveBhvr is assigned only when the goal registered with a listener; otherwise this
        // does nothing.
        if (achieveBhvr != null)
        {
            achieveBhvr.RemoveGoal(this);
        }
    }
}

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: CaptainLevel")]
public class ScAchieveGoalDataCaptnLv : ScAchieveGoalData
{

    [Header("Starts at level 0")]
    [SerializeField]
    private float requiredCaptainLevel;

    private ScAchieveGoalBhvrCaptnLv captnLvBhvr;
    private ScTrackerSave trackerSave;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;

        LoadTrackerSave();


        goalState = GoalState.Incomplete;
        EvaluateGoalLevel();

        if (goalState == GoalState.Incomplete)
        {
            //Add the listening behavior
            captnLvBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrCaptnLv>();
            if (captnLvBhvr == null)
            {
                captnLvBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrCaptnLv>();
            }

            captnLvBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    public bool EvaluateGoalLevel()
    {
        // Reads the current captain level from player stats, not the tracker save. With levels
        // starting at 0, a requirement of 3 completes on reaching level 3.
        if (ScPlayerStats.Instance.GetCaptainLevel() >= requiredCaptainLevel)
        {
            goalState = GoalState.Complete;
            return true;
        }
        else
        {
            goalState = GoalState.Incomplete;
            return false;
        }
    }
    public override void CloseGoal()
    {
        if (captnLvBhvr != null)
        {
            captnLvBhvr.RemoveGoal(this);
        }
    }
}

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Collection")]
public class ScAchieveGoalDataCollection : ScAchieveGoalData
{
    [SerializeField]
    private ScCollectionRewardData collectionRewardToTrack;
    private ScAchieveGoalBhvrCollection collectionBhvr;
    private ScTrackerSave trackerSave;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;

        LoadTrackerSave();

        goalState = GoalState.Incomplete;
        EvaluateGoalCollection();

        if (goalState == GoalState.Incomplete)
        {
            //Add the listening behavior
            collectionBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrCollection>();
            if (collectionBhvr == null)
            {
                collectionBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrCollection>();
            }

            collectionBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    public bool EvaluateGoalCollection()
    {
        // collectionRewardToTrack must be assigned, since its saveID is read on every evaluation.
        // The goal completes once the tracker save marks that reward complete.
        if (trackerSave.IsCollectionRewardComplete(collectionRewardToTrack.saveID))
        {
            goalState = GoalState.Complete;
            return true;
        }
        else
        {
            goalState = GoalState.Incomplete;
            return false;
        }
    }
    public override void CloseGoal()
    {
        if (collectionBhvr != null)
        {
            collectionBhvr.RemoveGoal(this);
        }
    }
}

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Counter")]
public class ScAchieveGoalDataCounter : ScAchieveGoalData
{

    [Header("Type of Items/Which Action to Aquire")]
    [SerializeField]
    private ItemType itemTypeToTrack;
    [SerializeField]
    private TrackAction actionToTrack;

    [Header("Require specific amount or all of the items of that type.")]
    [SerializeField]
    private float requiredAmount;
    [SerializeField]
    private bool requireAllOfType;

    [Header("OPTIONAL: Must be different items to count")]
    [SerializeField]
    private bool mustBeDifferent;

    private ScAchieveGoalBhvrCounter counterBhvr;
    private ScTrackerTypeSave typeSave;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;

        LoadTrackerSave();

        if (requireAllOfType)
        {
            // This depends on typeSave, so LoadTrackerSave has to run first. The requirement
            // becomes the number of entries in that type's tracker group list.
            requiredAmount = typeSave.GetTrackerGroupList().Count;
        }

        goalState = GoalState.Incomplete;
        // Setup passes the goal's own type and action, so the match test in EvaluateGoalCounter
        // passes and the count is checked immediately.
        EvaluateGoalCounter(itemTypeToTrack, actionToTrack);

        if (goalState == GoalState.Incomplete)
        {
            //Add the listening behavior
            counterBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrCounter>();
            if (counterBhvr == null)
            {
                counterBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrCounter>();
            }

            counterBhvr.AddAcheivementGoalToList(this);

        }
    }

    public override void LoadTrackerSave()
    {
        typeSave = ScTrackerManager.Instance.GetTrackerItemTypeSave(itemTypeToTrack);
    }

    public bool EvaluateGoalCounter(ItemType newItemType, TrackAction action)
    {
        // An event for another type or action returns false and leaves goalState untouched.
        if (newItemType == itemTypeToTrack && action == actionToTrack)
        {
            //Check if tracked Achieve type is enough to fufill goal
            float  amountNeeded;
            // mustBeDifferent switches the read to GetTrackerTypeDifferentCount for the action
            // instead of GetTrackerTypeCount. Whichever value is read is compared with
            // requiredAmount; for example, 4 against 5 keeps the goal Incomplete.
            if (mustBeDifferent)
            {
                amountNeeded = this.typeSave.GetTrackerTypeDifferentCount(actionToTrack);

            }
            else
            {
                amountNeeded = this.typeSave.GetTrackerTypeCount(actionToTrack);

            }

            if ( amountNeeded >= requiredAmount)
            {
                goalState = GoalState.Complete;
                return true;
            }
            else
            {
                goalState = GoalState.Incomplete;
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public override void CloseGoal()
    {
        if (counterBhvr != null)
        {
            counterBhvr.RemoveGoal(this);
        }
    }

}

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Enemy")]
public class ScAchieveGoalDataEnemy : ScAchieveGoalData
{
    //Tracks all enemy kills

    [SerializeField]
    private float requiredAmount;

    private ScAchieveGoalBhvrEnemy enemyBhvr;
    private ScTrackerSave trackerSave;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;

        LoadTrackerSave();

        goalState = GoalState.Incomplete;
        EvaluateGoalEnemy();

        if (goalState == GoalState.Incomplete)
        {
            //Add the listening behavior
            enemyBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrEnemy>();
            if (enemyBhvr == null)
            {
                enemyBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrEnemy>();
            }

            enemyBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    public bool EvaluateGoalEnemy()
    {
        // Compares the total kill count in the tracker save. Every kill event re-runs this,
        // whichever enemy died.
        if (trackerSave.GetEnemyKillCount() >= requiredAmount)
        {
            goalState = GoalState.Complete;
            return true;
        }
        else
        {
            goalState = GoalState.Incomplete;
            return false;
        }
    }

    public override void CloseGoal()
    {
        if (enemyBhvr != null)
        {
            enemyBhvr.RemoveGoal(this);
        }
    }
}

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Friendship Level")]
public class ScAchieveGoalDataFriend : ScAchieveGoalData
{
    [SerializeField]
    private NPCFriendshipLevel friendLevelToCount;

    [Header("Require specific amount or all of the items of that type.")]
    [SerializeField]
    private float requiredAmount;
    [SerializeField]
    private bool requireAllOfType;

    [Header("Or just match this npc's friend level to the level selected above.")]
    [SerializeField]
    private ScNPCData specificNPC;

    private ScAchieveGoalBhvrFriend friendBhvr;
    private ScTrackerSave trackerSave;
    private ScNPCManager npcManager;

    private ScNPCFriendshipLevel friendLevelRequired;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;

        LoadTrackerSave();
        // npcManager is cached here and used by every later EvaluateGoalFriend call, so setup must
        // come first.
        npcManager = ScGameManager.Instance.GetNPCManager();

        goalState = GoalState.Incomplete;
        // The enum chosen in the inspector is turned into the friendship level object that
        // incoming level-up events are compared against.
        friendLevelRequired = npcManager.GetNPCFriendLevelByEnum(friendLevelToCount);

        if (requireAllOfType)
        {
            // With the flag set, the requirement becomes the NPC crew count; for example, 6 means
            // six NPCs must be at or above the level.
            requiredAmount = npcManager.GetNPCCrewCount();
        }

        // Passing friendLevelRequired itself satisfies the level match, so setup always checks the
        // NPCs once.
        EvaluateGoalFriend(friendLevelRequired);

        if (goalState == GoalState.Incomplete)
        {
            //Add the listening behavior
            friendBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrFriend>();
            if (friendBhvr == null)
            {
                friendBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrFriend>();
            }

            friendBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    public bool EvaluateGoalFriend(ScNPCFriendshipLevel friendLevel)
    {
        // A level-up event leads to an NPC check only when it reports exactly the required level.
        // Events for other levels fall through to Incomplete.
        if (friendLevelRequired == friendLevel)
        {

            // When a specific NPC is assigned, it takes priority over requiredAmount, and only
            // that NPC's save is checked.
            if (specificNPC != null)
            {
                ScNPCSave npcSave = npcManager.GetNPCSave(specificNPC);
                if (npcManager.IsNpcAtOrAboveFriendLv(npcSave, friendLevelRequired))
                {
                    goalState = GoalState.Complete;
                    return true;
                }
            }
            else
            {
                if (npcManager.GetNpcCountAtOrAboveFriendLv(friendLevelRequired) >= requiredAmount)
                {
                    goalState = GoalState.Complete;
                    return true;
                }
            }
        }

        // Every path that does not complete, including a failed NPC check, ends here and marks the
        // goal Incomplete.
        goalState = GoalState.Incomplete;
        return false;
    }

    public override void CloseGoal()
    {
        // Removing the last friendship goal destroys the shared listener component.
        if (friendBhvr != null)
        {
            friendBhvr.RemoveGoal(this);
        }
    }
}
