/*
 * Listener components that re-check achievement goals whenever the tracker manager raises an
 * event. Each concrete subclass attaches one handler to a specific ScTrackerManager event when
 * enabled, removes it when disabled, and holds the goal assets of one kind that registered with
 * it. On each event the handler evaluates every listed goal still Incomplete, queues the owning
 * achievement of each goal that just completed, and then asks each queued achievement to check
 * itself before clearing the queue. Goals leave through RemoveGoal, and a component whose goal
 * list becomes empty destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared queue logic for the goal listeners. Subclasses supply the event subscription and the
/// typed goal list, and their handlers call GoalCompleteAddToQueue and then
/// ProcessPendingCompletedAchievements.
/// </summary>
public abstract class ScAchieveGoalBhvr : MonoBehaviour
{
    /* Base Class for all the different goal behavior scripts.  
     * Achievement goals work like this: they're on the singleton managers as behaviors.
     * This is because achievement data needs to be able to check when goals are met. A MonoBehavior that listens to triggers does this very well.
     * Any scriptable object that's a goal attaches a behavior when it is set up.  Then stays listening until it's met.
     * Once met, its achievement is queued, then each queued achievement checks if all of its goals are met.
     */

    public List<ScAchieveGoalData> goalsToCheck = new List<ScAchieveGoalData>();

    /// <summary>
    /// Achievements whose goals completed during the current event. It holds each achievement at
    /// most once and is emptied at the end of ProcessPendingCompletedAchievements.
    /// </summary>
    public List<ScAchievementData> achievementsToCheck = new List<ScAchievementData>();


    /// <summary>
    /// Each subclass attaches its evaluation handler to one ScTrackerManager event here, and its
    /// OnDisable removes that same handler.
    /// </summary>
    public abstract void SubscribeToTrackerDelegate();
    /// <summary>
    /// Unity runs OnEnable inside AddComponent on an active GameObject, and again each time the
    /// component is re-enabled. The handler is therefore attached before any goal is listed, and
    /// the OnDisable counterpart keeps subscribe and unsubscribe paired.
    /// </summary>
    private void OnEnable()
    {
        SubscribeToTrackerDelegate();
    }

    /// <summary>
    /// Several goals can belong to one achievement. The Contains check keeps the achievement from
    /// being queued twice when two of its goals complete on the same event, so it still gets only
    /// one CheckIfAchievementComplete call.
    /// </summary>
    public void GoalCompleteAddToQueue(ScAchieveGoalData goalCompleted)
    {
        ScAchievementData linkedAchievement = goalCompleted.GetAchievementDataForGoal();
        if (!achievementsToCheck.Contains(linkedAchievement))
        {
            achievementsToCheck.Add(linkedAchievement);
        }
    }

    /// <summary>
    /// Each queued achievement is asked to check all of its goals, not just the one that fired. The
    /// loop reads Count on every pass, so an achievement queued while the loop runs is also checked
    /// in this pass. The list is then replaced by a new empty one. With an empty queue nothing is
    /// called and the existing list is kept.
    /// </summary>
    public void ProcessPendingCompletedAchievements()
    {
        if (achievementsToCheck.Count > 0)
        {
            for (int i = 0; i < achievementsToCheck.Count; i++)
            {
                achievementsToCheck[i].CheckIfAchievementComplete();
            }
            achievementsToCheck = new List<ScAchievementData>();
        }
    }
}

/// <summary>
/// Listens to achievement unlocks, so goals that count unlocked achievements are re-evaluated
/// whenever another achievement unlocks.
/// </summary>
public class ScAchieveGoalBhvrAchieve : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataAchieve> achievementGoals = new List<ScAchieveGoalDataAchieve>();

    void OnDisable()
    {
        // Destroy(this) in CheckIfBhvrEmpty also triggers OnDisable, so a self-destroyed listener
        // stops receiving unlock events.
        ScTrackerManager.Instance.OnAchievementUnlockListeners -= EvaluateAllAchieveGoalsAchieve;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnAchievementUnlockListeners += EvaluateAllAchieveGoalsAchieve;
    }

    /// <summary>
    /// No duplicate check is made. A goal added twice is evaluated twice per event until it
    /// completes; after that, both entries are skipped by the state check.
    /// </summary>
    public void AddAcheivementGoalToList(ScAchieveGoalDataAchieve achievementGoalToAdd)
    {
        achievementGoals.Add(achievementGoalToAdd);
    }

    /// <summary>
    /// The unlocked achievement passed in is not used. Every listed goal re-reads the unlocked
    /// count from the tracker save instead.
    /// </summary>
    private void EvaluateAllAchieveGoalsAchieve(ScAchievementData achieveData)
    {
        for (int i = 0; i < achievementGoals.Count; i++)
        {
            EvaluateOneAchieveGoalCounter(achievementGoals[i]);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalCounter(ScAchieveGoalDataAchieve achieveGoal)
    {
        // Completed goals stay in the list but are skipped here, because EvaluateGoalAchieve
        // switched their state to Complete. Only a true result queues the owning achievement.
        if (achieveGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {
            if (achieveGoal.EvaluateGoalAchieve())
            {
                GoalCompleteAddToQueue(achieveGoal);
            }
        }
    }

    /// <summary>
    /// Called from the goal's CloseGoal. A goal that is not in the list is ignored, so a second
    /// close does nothing.
    /// </summary>
    public void RemoveGoal(ScAchieveGoalDataAchieve removeGoal)
    {
        if (achievementGoals.Contains(removeGoal))
        {
            achievementGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    /// <summary>
    /// Destroy removes only this component, not the manager GameObject, and Unity completes the
    /// destroy after the current update rather than immediately.
    /// </summary>
    private void CheckIfBhvrEmpty()
    {
        if (achievementGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

/// <summary>
/// Re-evaluates captain level goals on each captain level-up event. The handler takes no arguments,
/// so each goal reads the current level itself.
/// </summary>
public class ScAchieveGoalBhvrCaptnLv : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataCaptnLv> achieveStatGoals = new List<ScAchieveGoalDataCaptnLv>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnCaptainLevelUpListeners -= EvaluateAllAchieveGoalsLevel;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnCaptainLevelUpListeners += EvaluateAllAchieveGoalsLevel;
    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataCaptnLv statGoalToAdd)
    {
        achieveStatGoals.Add(statGoalToAdd);
    }

    private void EvaluateAllAchieveGoalsLevel()
    {
        for (int i = 0; i < achieveStatGoals.Count; i++)
        {
            EvaluateOneAchieveGoalLevel(achieveStatGoals[i]);
        }
        ProcessPendingCompletedAchievements();
    }
    private void EvaluateOneAchieveGoalLevel(ScAchieveGoalDataCaptnLv levelGoal)
    {
        if (levelGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {
            if (levelGoal.EvaluateGoalLevel())
            {
                GoalCompleteAddToQueue(levelGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataCaptnLv removeGoal)
    {
        if (achieveStatGoals.Contains(removeGoal))
        {
            achieveStatGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveStatGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

/// <summary>
/// Collection goals are re-checked whenever any collection reward completes, and each goal tests
/// only its own reward in the tracker save.
/// </summary>
public class ScAchieveGoalBhvrCollection : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataCollection> achieveCollectionGoals = new List<ScAchieveGoalDataCollection>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnCollectionRewardCompleteListeners -= EvaluateAllAchieveGoalsCollection;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnCollectionRewardCompleteListeners += EvaluateAllAchieveGoalsCollection;
    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataCollection collectionGoalToAdd)
    {
        achieveCollectionGoals.Add(collectionGoalToAdd);
    }

    private void EvaluateAllAchieveGoalsCollection()
    {
        for (int i = 0; i < achieveCollectionGoals.Count; i++)
        {
            EvaluateOneAchieveGoalCollection(achieveCollectionGoals[i]);
        }
        ProcessPendingCompletedAchievements();
    }
    private void EvaluateOneAchieveGoalCollection(ScAchieveGoalDataCollection collectionGoal)
    {
        // A goal whose reward was already complete at setup never reaches this list, because
        // SetUpAchievementGoal registers goals only while they are Incomplete.
        if (collectionGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {
            if (collectionGoal.EvaluateGoalCollection())
            {
                GoalCompleteAddToQueue(collectionGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataCollection removeGoal)
    {
        if (achieveCollectionGoals.Contains(removeGoal))
        {
            achieveCollectionGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveCollectionGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

public class ScAchieveGoalBhvrCounter : ScAchieveGoalBhvr
{

    /* This one gets ALL of the tracked items.
     * Must check item type and action categories before counting though.
     */

    public List<ScAchieveGoalDataCounter> achieveCounterGoals = new List<ScAchieveGoalDataCounter>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnTrackItemListeners -= EvaluateAllAchieveGoalsCounter;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnTrackItemListeners += EvaluateAllAchieveGoalsCounter;
    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataCounter achievementGoalToAdd)
    {
        achieveCounterGoals.Add(achievementGoalToAdd);
    }

    /// <summary>
    /// Every tracked item event reaches every counter goal, but only the item's type and the action
    /// are forwarded. EvaluateGoalCounter returns false for goals tracking another type or action,
    /// so a goal tracking one item type ignores an event for a different type and keeps its state.
    /// </summary>
    private void EvaluateAllAchieveGoalsCounter(ScItemData newItem, TrackAction action)
    {
        for (int i = 0; i < achieveCounterGoals.Count; i++)
        {
            EvaluateOneAchieveGoalCounter(achieveCounterGoals[i], newItem.itemType, action);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalCounter(ScAchieveGoalDataCounter counterGoal, ItemType itemType, TrackAction action)
    {
        if (counterGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {
            if (counterGoal.EvaluateGoalCounter(itemType, action))
            {
                GoalCompleteAddToQueue(counterGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataCounter removeGoal)
    {
        if (achieveCounterGoals.Contains(removeGoal))
        {
            achieveCounterGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveCounterGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

public class ScAchieveGoalBhvrEnemy : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataEnemy> achieveEnemyGoals = new List<ScAchieveGoalDataEnemy>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnEnemyKillListeners -= EvaluateAllAchieveGoalsEnemy;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnEnemyKillListeners += EvaluateAllAchieveGoalsEnemy;
    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataEnemy enemyGoalToAdd)
    {
        achieveEnemyGoals.Add(enemyGoalToAdd);
    }

    /// <summary>
    /// The killed enemy's data is not used. Each goal compares the total kill count from the
    /// tracker save.
    /// </summary>
    private void EvaluateAllAchieveGoalsEnemy(ScEnemyData enemyData)
    {
        for (int i = 0; i < achieveEnemyGoals.Count; i++)
        {
            EvaluateOneAchieveGoalEnemy(achieveEnemyGoals[i]);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalEnemy(ScAchieveGoalDataEnemy enemyGoal)
    {
        if (enemyGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {
            if (enemyGoal.EvaluateGoalEnemy())
            {
                GoalCompleteAddToQueue(enemyGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataEnemy removeGoal)
    {
        if (achieveEnemyGoals.Contains(removeGoal))
        {
            achieveEnemyGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveEnemyGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

public class ScAchieveGoalBhvrFriend : ScAchieveGoalBhvr
{
    /// <summary>
    /// Holds the friendship-level goals registered with this listener.
    /// </summary>
    public List<ScAchieveGoalDataFriend> achieveQuestGoals = new List<ScAchieveGoalDataFriend>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnNPCFriendLevelUpListeners -= EvaluateAllAchieveGoalsFriend;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnNPCFriendLevelUpListeners += EvaluateAllAchieveGoalsFriend;

    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataFriend friendGoalToAdd)
    {
        achieveQuestGoals.Add(friendGoalToAdd);

    }

    /// <summary>
    /// Only the new friendship level is forwarded and the NPC that levelled up is dropped. A goal
    /// tied to a specific NPC looks that NPC up again inside EvaluateGoalFriend.
    /// </summary>
    private void EvaluateAllAchieveGoalsFriend(ScNPCData npcData, ScNPCFriendshipLevel newLevel)
    {
        for (int i = 0; i < achieveQuestGoals.Count; i++)
        {
            EvaluateOneAchieveGoalFriend(achieveQuestGoals[i], newLevel);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalFriend(ScAchieveGoalDataFriend friendGoal, ScNPCFriendshipLevel newLevel)
    {
        if (friendGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {

            if (friendGoal.EvaluateGoalFriend(newLevel))
            {
                GoalCompleteAddToQueue(friendGoal);
                
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataFriend removeGoal)
    {
        if (achieveQuestGoals.Contains(removeGoal))
        {
            achieveQuestGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveQuestGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

public class ScAchieveGoalBhvrHatch : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataHatch> achieveHatchGoals = new List<ScAchieveGoalDataHatch>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnHatchingListeners -= EvaluateAllAchieveGoalsHatch;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnHatchingListeners += EvaluateAllAchieveGoalsHatch;
    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataHatch hatchGoalToAdd)
    {
        achieveHatchGoals.Add(hatchGoalToAdd);
    }

    /// <summary>
    /// Neither the hatched animal nor the new-discovery flag is forwarded; each hatch goal decides
    /// from its own data.
    /// </summary>
    private void EvaluateAllAchieveGoalsHatch(ScAnimalData animalData, bool newDiscovery)
    {
        for (int i = 0; i < achieveHatchGoals.Count; i++)
        {
            EvaluateOneAchieveGoalHatch(achieveHatchGoals[i]);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalHatch(ScAchieveGoalDataHatch hatchGoal)
    {
        if (hatchGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {
            if (hatchGoal.EvaluateGoalHatch())
            {
                GoalCompleteAddToQueue(hatchGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataHatch removeGoal)
    {
        if (achieveHatchGoals.Contains(removeGoal))
        {
            achieveHatchGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveHatchGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

public class ScAchieveGoalBhvrQuest : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataQuest> achieveQuestGoals = new List<ScAchieveGoalDataQuest>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnQuestCompleteListeners -= EvaluateAllAchieveGoalsQuest;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnQuestCompleteListeners += EvaluateAllAchieveGoalsQuest;

    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataQuest questGoalToAdd)
    {
        achieveQuestGoals.Add(questGoalToAdd);

    }

    private void EvaluateAllAchieveGoalsQuest(ScQuestData questData)
    {
        for (int i = 0; i < achieveQuestGoals.Count; i++)
        {
            EvaluateOneAchieveGoalQuest(achieveQuestGoals[i], questData);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalQuest(ScAchieveGoalDataQuest questGoal, ScQuestData questCompleted)
    {
        if (questGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {

            // Only the completed quest's type is passed on, so goals are matched by quest type
            // rather than by the specific quest.
            if (questGoal.EvaluateGoalQuest(questCompleted.GetQuestType()))
            {
                GoalCompleteAddToQueue(questGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataQuest removeGoal)
    {
        if (achieveQuestGoals.Contains(removeGoal))
        {
            achieveQuestGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    private void CheckIfBhvrEmpty()
    {
        if (achieveQuestGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}

public class ScAchieveGoalBhvrUpgrade : ScAchieveGoalBhvr
{
    public List<ScAchieveGoalDataUpgrade> achieveUpgradeGoals = new List<ScAchieveGoalDataUpgrade>();

    void OnDisable()
    {
        ScTrackerManager.Instance.OnUpgradeListeners -= EvaluateAllAchieveGoalsUpgrade;
    }

    public override void SubscribeToTrackerDelegate()
    {
        ScTrackerManager.Instance.OnUpgradeListeners += EvaluateAllAchieveGoalsUpgrade;

    }

    public void AddAcheivementGoalToList(ScAchieveGoalDataUpgrade upgradeGoalToAdd)
    {
        achieveUpgradeGoals.Add(upgradeGoalToAdd);

    }

    /// <summary>
    /// Upgrade goals re-evaluate on each upgrade event, and the upgrade data itself is not
    /// forwarded.
    /// </summary>
    private void EvaluateAllAchieveGoalsUpgrade(ScUpgradeData upgradeData)
    {
        for (int i = 0; i < achieveUpgradeGoals.Count; i++)
        {
            EvaluateOneAchieveGoalUpgrade(achieveUpgradeGoals[i]);
        }
        ProcessPendingCompletedAchievements();
    }

    private void EvaluateOneAchieveGoalUpgrade(ScAchieveGoalDataUpgrade upgradeGoal)
    {
        if (upgradeGoal.GetAchievementGoalState() == GoalState.Incomplete)
        {

            if (upgradeGoal.EvaluateGoalUpgrade())
            {
                GoalCompleteAddToQueue(upgradeGoal);
            }
        }
    }
    public void RemoveGoal(ScAchieveGoalDataUpgrade removeGoal)
    {
        if (achieveUpgradeGoals.Contains(removeGoal))
        {
            achieveUpgradeGoals.Remove(removeGoal);
            CheckIfBhvrEmpty();
        }
    }
    /// <summary>
    /// This is the same teardown as the other listeners: removing the last goal destroys the
    /// component, which unsubscribes it through OnDisable.
    /// </summary>
    private void CheckIfBhvrEmpty()
    {
        if (achieveUpgradeGoals.Count < 1)
        {
            Destroy(this);
        }
    }
}
