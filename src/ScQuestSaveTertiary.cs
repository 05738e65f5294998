/*
 * This class contains data for the quest save file.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

/// <summary>
/// A single class covers item, enemy and microbe quests. idToSave holds an item saveID, an enemy
/// saveID or a MicrobeType name, depending on which setup method ran.
/// </summary>
[Serializable]
public class ScQuestSaveTertiary : ScQuestSave
{
    //Save data
    private string npcOwnerID;
    private string idToSave;
    private int amtOfItemRequired;
    private int creditsReward;

    //Gameplay data - calculated by save data so not serizalized
    [NonSerialized] private ScNPCData npcOwner;
    [NonSerialized] private ScItemData itemToCollect;
    [NonSerialized] private ScEnemyData enemyType;


    /// <summary>
    /// Retrieve the NPC that gave this quest.
    /// </summary>
    public ScNPCData GetNPCQuestOwner()
    {
        return npcOwner;
    }


    /// <summary>
    /// Get the amount of whatever the player needs to collect in order to complete the
    /// quest.
    /// </summary>
    public int GetAmountRequired()
    {
        return amtOfItemRequired;
    }


    /// <summary>
    /// Empty constructor used when loading a save file.
    /// </summary>
    [JsonConstructor]
    public ScQuestSaveTertiary()
    {

    }


    /// <summary>
    /// Setup the quest to collect the quest object.
    /// </summary>
    /// <param name="quest">The quest object passed.</param>
    public void SetUpQuestSaveTertiaryItem(ScQuestData quest, ScNPCData npcOwner, ScItemAmountRange itemForQuest)
    {
        this.npcOwnerID = npcOwner.saveID;
        this.itemToCollect = itemForQuest.GetItemData();
        this.idToSave = itemToCollect.saveID;
        this.amtOfItemRequired = itemForQuest.GetRandomAmount();
        
        //Calculate the rewards. Based on instance and not just what is set in the scriptable object.
        int buyAmt = itemToCollect.GetBuyAmt();
        // Item reward is buy price times amount plus 20. For example, a buy price of 15 and 4
        // items gives 60 + 20 = 80 credits.
        int rewardAmt = buyAmt * amtOfItemRequired;
        creditsReward = rewardAmt + 20;

        daysUntilExpires = quest.GetExpiresInDays();
    }


    /// <summary>
    /// Setup the quest to collect the quest object.
    /// </summary>
    /// <param name="quest">The quest object passed.</param>
    public void SetUpQuestSaveTertiaryEnemy(ScQuestData quest, ScNPCData npcOwner, ScEnemyData enemyForQuest,
                                            int amountToKill)
    {
        this.npcOwnerID = npcOwner.saveID;
        this.enemyType = enemyForQuest;
        this.idToSave = enemyType.saveID;
        this.amtOfItemRequired = amountToKill;

        //Calculate the rewards. Based on instance and not just what is set in the scriptable object.
        int rewardAmt = 20 * amtOfItemRequired;
        // The reward works out to 30 per kill, always a whole number. For example, 3 kills gives
        // 60 * 1.5 = 90.
        creditsReward = Mathf.RoundToInt(rewardAmt * 1.5f);

        daysUntilExpires = quest.GetExpiresInDays();
    }


    /// <summary>
    /// Setup the quest to collect the quest object.
    /// </summary>
    /// <param name="quest">The quest object passed.</param>
    public void SetUpQuestSaveTertiaryMicrobe(ScQuestData quest, ScNPCData npcOwner, ScMicrobeAmountRange microbeForQuest)
    {
        this.npcOwnerID = npcOwner.saveID;
        // The enum name is stored so GetMicrobeType can parse it back. Renaming a MicrobeType
        // member makes older saves fail to parse.
        this.idToSave = microbeForQuest.GetMicrobeType().ToString();
        this.amtOfItemRequired = microbeForQuest.GetRandomAmount();

        //Calculate the rewards. Based on instance and not just what is set in the scriptable object.
        int rewardAmt = 12 * amtOfItemRequired;
        // The reward works out to 18 per microbe. For example, 5 microbes gives 60 * 1.5 = 90.
        creditsReward = Mathf.RoundToInt(rewardAmt * 1.5f);

        daysUntilExpires = quest.GetExpiresInDays();
    }


    /// <summary>
    /// Sets up the save file with all the correct values. Used when loading save files.
    /// </summary>
    /// <param name="quest">The quest this save belongs to.</param>
    /// <param name="mainQuestManager">The quest manager handling this quest.</param>
    public override void SetUpQuestData(ScQuestData quest, ScQuestManager mainQuestManager)
    {
        // SetUpQuestText dereferences npcOwner, so it has to be resolved from the saved ID here.
        npcOwner = ScGameManager.Instance.GetNPCManager().GetNPCDataRef(npcOwnerID);
        quest.SetVarablesForTimedQuest(this);
        base.SetUpQuestData(quest, mainQuestManager);
    }


    /// <summary>
    /// Calculate the amount of rewards and set that in the textbox.
    /// </summary>
    public override void SetUpQuestText()
    {
        ScQuestText ogText = npcOwner.GetQuestTimeText(questData.saveID);
        // The reward is written into a newly built ScQuestText rather than into the object
        // returned by npcOwner.
        ScQuestText cloned = new ScQuestText(ogText.QuestKey, ogText.QuestName, ogText.QuestDescription, ogText.GoalDescriptions,
                                              ogText.LockedDoorMessages, ogText.QuestDialogue, true);

        cloned = GetRewardText(cloned);
        questData.SetText(cloned);
    }


    /// <summary>
    /// Calculate the rewards and return the reward text for showing the player.
    /// </summary>
    public ScQuestText GetRewardText(ScQuestText modifiedText)
    {
        //Find the reward text box in the dialogue and set the amount earned.
        for (int i = 0; i < modifiedText.QuestDialogue.Length; i++)
        {
            // The key match is exact and case-sensitive. Only the first Reward box of the first
            // "Completed" entry is filled, and the method returns there.
            if (modifiedText.QuestDialogue[i].Key == "Completed")
            {
                ScTextSet[] xText = modifiedText.QuestDialogue[i].TextSet;

                for (int j = 0; j < xText.Length; j++)
                {
                    if (xText[j].BoxType == BoxType.Reward)
                    {
                        // For example, "Earn $amount credits" with a reward of 90 becomes "Earn 90
                        // credits".
                        string reward = xText[j].Text.Replace("$amount", creditsReward.ToString());
                        modifiedText.QuestDialogue[i].TextSet[j].Text = reward;
                        modifiedText.QuestDialogue[i].TextSet[j].ItemReward.Amount = creditsReward;
                        return modifiedText;
                    }
                }
                Debug.LogWarning("K: Missing a reward text box for this tertiary quest: " + questData.name);
            }
        }
        // This is also reached after the warning above, so a missing reward box logs both
        // warnings.
        Debug.LogWarning("K: Missing completed dialogue and reward text for this tertiary quest: " + questData.name);
        return modifiedText;
    }


    /// <summary>
    /// Advance the number of days, counting down to expiry while the quest is active or completed.
    /// </summary>
    public override void AdvanceDay(int advanceDays)
    {
        base.AdvanceDay(advanceDays);

        // The countdown runs only while Active or Completed and is not clamped, so it can go below
        // zero.
        if (questSaveState == QuestState.Active || questSaveState == QuestState.Completed)
        {
            daysUntilExpires -= advanceDays;
        }
    }
    

    /// <summary>
    /// Getter for the item you must retrieve to complete this quest.
    /// </summary>
    public ScItemData GetItemToCollect()
    {
        if (itemToCollect == null)
        {
            // itemToCollect is not saved, so after a load it comes from the database on first use.
            itemToCollect = ScItemDatabase.Instance.GetItemData(idToSave);
        }
        return itemToCollect;
    }


    /// <summary>
    /// Check to see if this quest is an enemy quest.
    /// </summary>
    public bool IsEnemyQuest()
    {
        // Enemy quests are told apart only by "enemy" appearing in idToSave. The check is
        // case-sensitive.
        return idToSave.Contains("enemy");
    }


    /// <summary>
    /// Getter for the enemy type you must kill to do this quest.
    /// </summary>
    public ScEnemyData GetEnemyToKill()
    {
        if (enemyType == null)
        {
            enemyType = ScGameManager.Instance.GetEnemyManager().GetEnemyData(idToSave);
        }
        return enemyType;
    }


    /// <summary>
    /// If this quest is a microbe quest, this function will parse the id to save for 
    /// us to figure out which microbe we've been looking for.
    /// </summary>
    public MicrobeType GetMicrobeType()
    {
        // Enum.Parse throws when idToSave is not a MicrobeType name, so call this only for microbe
        // quests.
        return (MicrobeType)Enum.Parse(typeof(MicrobeType), idToSave);
    }
}
