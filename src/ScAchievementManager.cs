/*
 * Builds and runs the achievement system. The manager gathers every achievement asset from its
 * database into a dictionary keyed by save ID, loads each one's localized text, then activates
 * their goals, which attach goal behaviours to the manager's GameObject. Loading a player save
 * marks the saved IDs as unlocked and closes their goals. It then makes every goal re-fetch the
 * tracker save. When CheckIfAchievementComplete finds no incomplete goal, the achievement flags
 * itself and calls UnlockAchievement. That call records the ID, reports it to Steam and the
 * tracker, and posts a notification.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement")]
public class ScAchievementData : ScSaveIDData
{
    private bool isUnlocked = false;

    [SerializeField]
    private Sprite unlockedImage = null;
    [SerializeField]
    private Sprite lockedImage = null;
    [SerializeField]
    private bool isHidden = false;
    [SerializeField]
    private ScAchieveGoalData[] achievementGoals = null;

    private ScAchievementText achievementText = null;
    private ScAchievementText hiddenText = null;

    /// <summary>
    /// The prefix field is assigned on every call, then returned.
    /// </summary>
    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "achievement_";

        return saveIDPrefix;
    }

    /// <summary>
    /// For hidden achievements, a shared text is loaded as well. Name and description show that
    /// text instead of the real one while the achievement is locked.
    /// </summary>
    public void SetUpAchievementData()
    {
        isUnlocked = false;
        achievementText = ScLocalizationManager.Instance.GetAchievementText(saveID);

        if (isHidden)
        {
            hiddenText = ScLocalizationManager.Instance.GetAchievementText("ACHIEVEMENT_0");
        }
    }

    /// <summary>
    /// Every goal is given the manager's GameObject, so goal behaviours of the same kind end up as
    /// one shared component there.
    /// </summary>
    public void ActivateAchievement(ScAchievementManager achieveManager)
    {
        for(int i = 0; i < achievementGoals.Length; i++)
        {
            achievementGoals[i].SetUpAchievementGoal(achieveManager.gameObject, this);
        }
    }

    public void UpdateAchievementGoalTrackerSave()
    {
        for(int i = 0; i < achievementGoals.Length; i++)
        {
            achievementGoals[i].LoadTrackerSave();
        }
    }

    /// <summary>
    /// The check stops at the first Incomplete goal. Example: goals in the states Complete and
    /// Incomplete leave the achievement locked. An empty goal array unlocks it immediately.
    /// </summary>
    public void CheckIfAchievementComplete()
    {
        if (!isUnlocked)
        {
            for (int i = 0; i < achievementGoals.Length; i++)
            {
                if (achievementGoals[i].GetAchievementGoalState() == GoalState.Incomplete)
                {
                    return;
                }
            }

            NewAchievementUnlocked();
        }
        else
        {
            Debug.LogWarning("K: This achievement is already completed but you are still checking for completion. These goals should not be active. " + name);
        }
    }

    public void NewAchievementUnlocked()
    {
        // The flag is set before the manager is told, so the notification built there receives the
        // unlocked image.
        SetAchievementAsUnlocked();

        ScGameManager.Instance.GetAchievementManager().UnlockAchievement(this);
    }

    /// <summary>
    /// This is used both for new unlocks and for restoring saved ones. It closes every goal so
    /// their behaviours stop holding them.
    /// </summary>
    public void SetAchievementAsUnlocked()
    {
        isUnlocked = true;

        for(int i = 0; i < achievementGoals.Length; i++)
        {
            achievementGoals[i].CloseGoal();
        }
    }

    //Get
    public Sprite GetAchievementImage()
    {
        if (isUnlocked)
        {
            return unlockedImage;
        }
        else
        {
            return lockedImage;
        }
    }

    public string GetAchievementName()
    {
        if (isHidden && !isUnlocked)
        {
            return hiddenText.AchievementName;
        }

        return achievementText.AchievementName;
    }

    public string GetAchievementDescription()
    {
        if (isHidden && !isUnlocked)
        {
            return hiddenText.AchievementDescription;
        }

        return achievementText.AchievementDescription;
    }

    /// <summary>
    /// The notification always uses the real text, even for hidden achievements.
    /// </summary>
    public ScGeneralText GetAchieveNotification()
    {
        return achievementText.AchievementNotify;
    }
}

public class ScAchievementManager : MonoBehaviour, IManager
{
    [SerializeField]
    private ScSaveIDDatabase achievementDatabase = null;
    [SerializeField]
    private ScWndCaptainTabAchieve wndAchievement = null;
    /// <summary>
    /// The dictionary is keyed by each asset's saveID and filled by BuildAchievementDatabase.
    /// </summary>
    private Dictionary<string, ScAchievementData> achieveDict = new Dictionary<string, ScAchievementData>();

    //Saved data
    private List<string> unlockedAchievements = new List<string>();

    //Get
    public Dictionary<string, ScAchievementData> GetAllAchievements()
    {
        return achieveDict;
    }

    public int GetAchievementsCount()
    {
        return achieveDict.Count;
    }

    //Setup
    public void SetUpManager()
    {
        BuildAchievementDatabase();
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate saveID, so calling this twice, or having two assets
    /// with one ID, fails. Goals are activated in a second pass, only after every achievement is in
    /// the dictionary.
    /// </summary>
    public void BuildAchievementDatabase()
    {
        List<ScSaveIDData> database = achievementDatabase.GetAllData();

        //Make the dictionary of all achievements keyed by id
        for (int i = 0; i < database.Count; i++)
        {
            // Every database entry must be an ScAchievementData, or this cast throws.
            ScAchievementData achieve = (ScAchievementData)database[i];
            achieve.SetUpAchievementData();

            achieveDict.Add(achieve.saveID, achieve);
        }

        //Make the goals track the achivement
        foreach (ScAchievementData achieve in achieveDict.Values)
        {
            achieve.ActivateAchievement(this);
        }

        wndAchievement.SetUpAchievementWindow();
    }

    public List<string> GetAchievementsSave()
    {
        return unlockedAchievements;
    }

    //Save
    public IEnumerator LoadSave(ScPlayerSave saveData)
    {
        // Later unlocks are added to the list loaded here, so the saved IDs and new unlocks share
        // one list.
        unlockedAchievements = saveData.GetAchievementsSave();

        for(int i = 0; i < unlockedAchievements.Count; i++)
        {
            // Unknown IDs are warned about and skipped, but they stay in the list.
            if (achieveDict.ContainsKey(unlockedAchievements[i]))
            {
                achieveDict[unlockedAchievements[i]].SetAchievementAsUnlocked();
            }
            else
            {
                Debug.LogWarning("K: The player save has a reference to an achievement that is not in the achievement database.");
            }
        }

        //Make the goals reload the tracker save
        foreach(ScAchievementData achieve in achieveDict.Values)
        {
            // Each goal re-fetches the tracker manager's current save instead of keeping the one
            // it read at setup.
            achieve.UpdateAchievementGoalTrackerSave();
        }

        // The coroutine does all its work at once and then yields a single frame.
        yield return null;
    }

    //Achievements
    public void UnlockAchievement(ScAchievementData achievementToUnlock)
    {
        //Unlock achievement on Steam
        ScGameManager.Instance.GetSteamIntegration().UnlockAchievementOnSteam(achievementToUnlock);

        //Unlock Achevement
        unlockedAchievements.Add(achievementToUnlock.saveID);


        //Track achievement
        ScTrackerManager.Instance.TrackAchievement(achievementToUnlock, unlockedAchievements.Count);


        //Notification
        ScNotificationManager.Instance.AddNotification(achievementToUnlock.GetAchieveNotification(), achievementToUnlock.GetAchievementImage(), true);
    }

    /// <summary>
    /// The check is made against the unlocked ID list, so saved IDs missing from the database still
    /// count as complete.
    /// </summary>
    public bool IsAchievementComplete(string achieveID)
    {
        return unlockedAchievements.Contains(achieveID);
    }

    public ScAchievementData GetAchievementData(string achieveID)
    {
        // Returns null for an ID that is not in the dictionary.
        if (achieveDict.ContainsKey(achieveID))
        {
            return achieveDict[achieveID];
        }

        return null;
    }
}

public class ScAchievementText
{
    public string AchievementKey { get; set; }
    public string AchievementName { get; set; }
    public string AchievementDescription { get; set; }
    public ScGeneralText AchievementNotify { get; set; }


    /// <summary>
    /// Newtonsoft.Json builds instances through this constructor, matching JSON property names to
    /// the parameter names key, name, descript and notification.
    /// </summary>
    [JsonConstructor]
    public ScAchievementText(string key, string name, string descript, ScGeneralText notification)
    {
        AchievementKey = key;
        AchievementName = name;
        AchievementDescription = descript;
        AchievementNotify = notification;
    }
}
