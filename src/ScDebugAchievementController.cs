/*
 * Drives a debug panel that lists enemies or quests as clickable boxes and fakes
 * achievement-tracking events for them. SetUpDebugAchievementController must run first, since it
 * caches the enemy and quest managers that LoadEnemies and LoadQuests read. Each load copies the
 * dictionary values into a list and hands them in order to a pool of ScDebugAchievementItem boxes.
 * The pool only ever grows, and boxes beyond the data count are given null so they hide. A clicked
 * box calls back into TrackAchievementForEnemy or TrackAchievementForQuest, which forward the data
 * to ScTrackerManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ScDebugAchievementController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI categorySubHeader;
    [SerializeField] private GameObject debugAchievementItemBox;
    [SerializeField] private GameObject itemContent;
    /// <summary>
    /// Box pool shared by both loaders; boxes are never destroyed, so a shorter list reuses the
    /// first entries and hides the rest.
    /// </summary>
    [SerializeField] private List<ScDebugAchievementItem> exisitingBoxes = new List<ScDebugAchievementItem>();

    [SerializeField] private ScMapObjData restorationMapObj;
    [SerializeField] private TMP_InputField amountToBuyInputField;

    ScEnemyManager enemyManager;
    ScQuestManager questManager;

    public void SetUpDebugAchievementController()
    {
        // Guarded because the field may be left unassigned in the inspector; the default of 1
        // makes one press of the restore button record one removal.
        if (amountToBuyInputField != null)
        {
            amountToBuyInputField.text = "1";
        }
        categorySubHeader.text = string.Empty;
        enemyManager = ScGameManager.Instance.GetEnemyManager();
        questManager = ScGameManager.Instance.GetQuestManager();
    }

    public void LoadEnemies()
    {
        categorySubHeader.text = "Kill Enemy";
        Dictionary<string, ScEnemyData> enemiesToLoad = enemyManager.GetAllEnemies();
        SetUpAchievementEnemyBoxes(enemiesToLoad);
    }

    public void LoadQuests()
    {
        categorySubHeader.text = "Complete Quest";
        Dictionary<string, ScQuestData> questsToLoad = questManager.GetAllQuestData();
        SetUpAchievementQuestBoxes(questsToLoad);
    }

    private void SetUpAchievementEnemyBoxes(Dictionary<string, ScEnemyData> enemiesForList)
    {
        // Grows the pool to at least the enemy count; for example 4 boxes and 7 enemies creates 3
        // more, while 7 boxes and 4 enemies creates none.
        while (exisitingBoxes.Count < enemiesForList.Count)
        {
            CreateAchievementBox();
        }

        // list of enemies to send out
        List<ScEnemyData> enemyDataForBoxes = new List<ScEnemyData>();
        // Box order follows the dictionary's enumeration order, which Dictionary does not document
        // as sorted.
        foreach (ScEnemyData enemyData in enemiesForList.Values)
        {
            enemyDataForBoxes.Add(enemyData);
        }

        // send out the list of enemy data
        for (int i = 0; i < exisitingBoxes.Count; i++)
        {
            if (i < enemyDataForBoxes.Count)
            {
                exisitingBoxes[i].SetUpEnemyData(enemyDataForBoxes[i]);
            }
            else
            {
                // for boxes who don't get sent an item, they need to have data cleared
                exisitingBoxes[i].SetUpEnemyData(null);
            }
        }
    }

    private void SetUpAchievementQuestBoxes(Dictionary<string, ScQuestData> questsForList)
    {
        // create a list of all quests to add
        List<ScQuestData> questsForBoxes = new List<ScQuestData>();
        foreach (ScQuestData questData in questsForList.Values)
        {
            questsForBoxes.Add(questData);
        }

        // Same pool logic as the enemy path, so after showing 7 enemies and then loading 4 quests,
        // boxes 0 to 3 show quests and 4 to 6 are hidden.
        while (exisitingBoxes.Count < questsForBoxes.Count)
        {
            CreateAchievementBox();
        }

        //send out quest data to boxes in order from that list
        for (int i = 0; i < exisitingBoxes.Count; i++)
        {
            if (i < questsForBoxes.Count)
            {
                exisitingBoxes[i].SetUpQuestData(questsForBoxes[i]);
            }
            else
            {
                // for boxes who don't get sent an item, they need to have data cleared
                exisitingBoxes[i].SetUpQuestData(null);
            }
        }
    }

    private void CreateAchievementBox()
    {
        // Instantiates the prefab under itemContent; GetComponent returns null if the prefab lacks
        // ScDebugAchievementItem, and the next line would then throw.
        ScDebugAchievementItem newBox = Instantiate(debugAchievementItemBox, itemContent.transform).GetComponent<ScDebugAchievementItem>();

        // Gives the box its back-reference so its ClickAction can call the Track methods here.
        newBox.NewAchievementBox(this);
        exisitingBoxes.Add(newBox);
    }

    public void ClearSteamAchievements()
    {
        ScGameManager.Instance.GetSteamIntegration().ClearAllAchievements();
        Debug.Log("K: Steam achievements cleared, refresh steam client");
    }

    public void TrackAchievementForEnemy(ScEnemyData enemyDataToTrack)
    {
        ScTrackerManager.Instance.EnemyKilled(enemyDataToTrack);
        Debug.Log("K: Debug tracking enemy kill: " + enemyDataToTrack.name);
    }

    public void TrackAchievementForQuest(ScQuestData questToTrack)
    {
        ScTrackerManager.Instance.CompleteQuest(questToTrack);
        Debug.Log("K: Debug tracking quest complete: " + questToTrack.GetQuestName() + " WARNING: THIS DOES NOT RUN THROUGH QUEST LOGIC, JUST FAKES COMPLETION FOR QUICK ACHIEVEMENT TESTING ONLY");
    }
    public void TrackRestorationObject()
    {
        // int.Parse throws FormatException on empty or non-numeric text; a value of 0 or less
        // skips the loop but still logs.
        int amtToBuy = int.Parse(amountToBuyInputField.text);
        for (int i = 0; i < amtToBuy; i++)
        {
            // One MapObjectRemoved call per unit, so the tracker sees each removal as a separate
            // event.
            ScTrackerManager.Instance.MapObjectRemoved(restorationMapObj);
        }
        Debug.Log("K: Debug map object restored: " + amtToBuy + " " + restorationMapObj.name);
    }

    public void ProcessPlayerStatsForQuarterNow()
    {
        // Adds a fixed 5000 to CaptainXP through AdjustStat; nothing here calls
        // ProcessStatQuarterlyQueue.
        ScPlayerStats.Instance.AdjustStat(PlayerStat.CaptainXP, 5000f);
    }
}
