/*
 * Builds optional tertiary quests and holds one on offer until the player accepts it.
 * RollNewTertiaryQuest rolls against a chance and calls GenerateNewTertiaryQuest only when the
 * quest manager has no active tertiary quest. Generation keeps the configured types whose
 * location, explore and orbit requirements pass, picks one by weight, shuffles its NPCs and takes
 * the first one the NPC manager allows. It then sends that NPC to the item, enemy or microbe
 * setup, and a setup that succeeds stores a new ScQuestSaveTertiary in availableTertiaryQuest.
 * TertiaryQuestAccepted later hands that save to the quest manager, and Start must run first
 * because generation uses the managers it fetches.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScQuestGenerator : MonoBehaviour
{
    /// <summary>
    /// Compared against Random.value, so it acts as a probability from 0 to 1: 0.25 succeeds on
    /// about a quarter of rolls.
    /// </summary>
    [SerializeField]
    private float chanceAtTertiaryQuest;

    [SerializeField]
    private ScQuestTertiary[] questTertiaryTypes;

    [SerializeField]
    private ScIntRange enemyEasyKillRange;
    [SerializeField]
    private ScIntRange enemyHardKillRange;
    [SerializeField]
    private ScIntRange enemySpecialKillRange;

    [SerializeField]
    private ScQuestManager questManager;

    /// <summary>
    /// The quest on offer at the bulletin board, or null when nothing is on offer; it is not in the
    /// quest manager's save dictionary until it is accepted.
    /// </summary>
    private ScQuestSaveTertiary availableTertiaryQuest;

    private ScBulletinBoard bulletinBoardObj;
    private ScNPCManager npcManager;
    private ScLocationManager locationManager;

    private void Start()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();
        locationManager = ScGameManager.Instance.GetLocationManager();
    }

    public void RollNewTertiaryQuest()
    {
        // A failed roll withdraws any offer. A successful roll while a tertiary quest is already
        // active leaves the current offer untouched.
        float rng = Random.value;

        if (rng <= chanceAtTertiaryQuest)
        {
            if (questManager.GetActiveTertiaryQuest() == null)
            {
                availableTertiaryQuest = null;
                GenerateNewTertiaryQuest();
            }
        }
        else
        {
            availableTertiaryQuest = null;
        }
    }

    public void GenerateNewTertiaryQuest()
    {
        List<ScQuestTertiary> availableTertiaryTypes = new List<ScQuestTertiary>();
        ScLocationSave curLocationSave = locationManager.GetCurLocationSave();
        int totalWeight = 0;

        //Find the type of quests that we have the potential to generate
        for (int i = 0; i < questTertiaryTypes.Length; i++)
        {
            ScLocationData requiredLocation = questTertiaryTypes[i].MustHaveDiscoveredLocation();
            // A null required location means the type has no discovery requirement.
            bool hasDiscoveredLocation = (requiredLocation == null || locationManager.GetLocationSave(requiredLocation).IsDiscovered());
            bool hasExploreUnlocked = (!questTertiaryTypes[i].MustHaveExploreUnlocked() || curLocationSave.CanExplore());
            // Being in orbit is tested as the current location's Location value differing from the
            // enum default.
            bool isInOrbit = (!questTertiaryTypes[i].MustBeInOrbit() || (curLocationSave.locationData.GetLocation() != default(Location)));

            if (hasDiscoveredLocation && hasExploreUnlocked && isInOrbit)
            {
                availableTertiaryTypes.Add(questTertiaryTypes[i]);
                totalWeight += questTertiaryTypes[i].weighted;
            }
        }

        //From the list of allowed quest types, pick one based on weighted chance.
        ScQuestTertiary questTypeToUse = null;
        // Random.Range with ints excludes the upper bound, so the roll is 0 to totalWeight-1. With
        // weights 50, 30 and 20 and a roll of 65, the running sum reaches 50 (65 is not below it)
        // and then 80 (65 is below it), so the second type is chosen. With no eligible types the
        // list is empty, nothing is chosen, and the warning branch runs.
        int weightedRandom = Random.Range(0, totalWeight);
        int weightedCounter = 0;

        for (int i = 0; i < availableTertiaryTypes.Count; i++)
        {
            weightedCounter += availableTertiaryTypes[i].weighted;

            if (weightedRandom < weightedCounter)
            {
                questTypeToUse = availableTertiaryTypes[i];
                break;
            }
        }

        //If the quest type is set, set up the quest!
        if (questTypeToUse != null)
        {
            print(questTypeToUse.questDataTertiary.name);

            //Randomize the npcs the first time they are used
            questTypeToUse.ShuffleNPCs();

            //Find an NPC that is eligible and available
            ScNPCData[] npcArray = questTypeToUse.npcOptions;
            ScNPCData npcToUse = null;

            // After the shuffle, taking the first NPC that CanNPCGenerateQuest accepts gives a
            // random pick among the eligible NPCs.
            for (int i = 0; i < npcArray.Length; i++)
            {
                if (npcManager.CanNPCGenerateQuest(npcArray[i]))
                {
                    npcToUse = npcArray[i]; 
                    break;
                }
            }

            if (npcToUse != null)
            {
                // A quest type without a case here builds no save.
                switch (questTypeToUse.questType)
                {
                    case QuestTertiaryType.requestItem:
                        SetUpItemRequestQuest(npcToUse, questTypeToUse.questDataTertiary);
                        break;

                    case QuestTertiaryType.killEnemy:
                        SetUpEnemyKillQuest(npcToUse, questTypeToUse.questDataTertiary);
                        break;

                    case QuestTertiaryType.findMicrobe:
                        SetUpFindMicrobeQuest(npcToUse, questTypeToUse.questDataTertiary);
                        break;
                }

                ActivateBulletingBoardObj(true);
            }
            else
            {
                Debug.Log($"K: No eligible NPCs were found for this tertiary quest to be set up: {questTypeToUse.questType.ToString()}");
            }
        }
        else
        {
            Debug.LogWarning("K: Generate Tertiary Quest Failed. Make sure the weighted percentages of all tertiary quest types add up to 100%. (PersistanceScene) Managers - QuestManager - QuestGenerator - QuestTertiaryTypes");
        }
    }

    public void SetUpItemRequestQuest(ScNPCData npcOwner, ScQuestData collectQuest)
    {
        //Find what item this NPC would like to collect from a list
        ScItemAmountRange itemToCollect = GetItemToUse(npcOwner);

        //Create a new active quest save and set up parameters based on this NPC and quest type.
        //Randomize amnt of items to collect.
        if (itemToCollect != null)
        {
            ScQuestSaveTertiary questSaveTertiaryItem = new ScQuestSaveTertiary();
            questSaveTertiaryItem.SetUpQuestSaveTertiaryItem(collectQuest, npcOwner, itemToCollect);
            // The type-specific setup runs first, and the shared setup then sets the ID, sets
            // daysOld to 0, marks the quest new and links the quest data.
            questSaveTertiaryItem.SetUpNewQuestSave(collectQuest, questManager);
            availableTertiaryQuest = questSaveTertiaryItem;
        }
        else
        {
            Debug.LogWarning("K: Quest Tertiary Item Request failed to generate because there are no items on this NPC that pass the location check: " + npcOwner.name);
        }
    }

    public ScItemAmountRange GetItemToUse(ScNPCData usingNPC)
    {
        // Scans the NPC's shuffled request list and returns the first item whose availability
        // location is null or already discovered. It returns null when no item passes.
        ScItemAmountRange[] itemsList = usingNPC.ShuffleQuestRequestItemsList();
        ScItemAmountRange itemToUse = null;

        for (int i = 0; i < itemsList.Length; i++)
        {
            ScLocationData itemLocation = itemsList[i].GetItemData().availForQuestsAtLocation;

            if ((itemLocation == null) || (locationManager.IsLocationDiscovered(itemLocation)))
            {
                itemToUse = itemsList[i];
                break;
            }
        }

        return itemToUse;
    }

    public void SetUpEnemyKillQuest(ScNPCData npcOwner, ScQuestData killQuest)
    {
        //Find what enemy creature to spawn at that location from the planet enemy data (but not current cycle!!)
        ScEnemyData enemyToUse = GetEnemyToUse();

        if (enemyToUse != null)
        {
            //Randomize how many enemies will spawn depending on their difficulty level.
            int enemiesToSpawn = 0;

            // A difficulty with no case leaves the kill count at 0.
            switch (enemyToUse.GetEnemyDifficulty())
            {
                case EnemyDifficulty.Easy:
                    // RandomInt of the configured range for that difficulty sets how many enemies
                    // are spawned and required.
                    enemiesToSpawn = enemyEasyKillRange.RandomInt;
                    break;

                case EnemyDifficulty.Hard:
                    enemiesToSpawn = enemyHardKillRange.RandomInt;
                    break;

                case EnemyDifficulty.Specialty:
                    enemiesToSpawn = enemySpecialKillRange.RandomInt;
                    break;
            }

            //Create a new active quest save and set up parameters based on this NPC and quest type.
            ScQuestSaveTertiary questSaveTertiaryEnemy = new ScQuestSaveTertiary();
            questSaveTertiaryEnemy.SetUpQuestSaveTertiaryEnemy(killQuest, npcOwner, enemyToUse, enemiesToSpawn);
            questSaveTertiaryEnemy.SetUpNewQuestSave(killQuest, questManager);
            availableTertiaryQuest = questSaveTertiaryEnemy;
        }
        else
        {
            Debug.LogWarning("K: Quest Tertiary Enemy Request failed to generate because there are no enemies for this location.");
        }
    }

    public ScEnemyData GetEnemyToUse()
    {
        // Draws from the current location's planet enemy table. A null result makes
        // SetUpEnemyKillQuest log a warning and build nothing.
        return locationManager.GetCurLocationSave().locationData.GetPlanetEnemy().GetRandomEnemy();
    }

    public void SetUpFindMicrobeQuest(ScNPCData npcOwner, ScQuestData microbeQuest)
    {
        //Find what microbe this NPC would like to collect from a list
        ScMicrobeAmountRange microbeToCollect = GetMicrobeToUse(npcOwner);

        //Create a new active quest save and set up parameters based on this NPC and quest type.
        if (microbeToCollect != null)
        {
            ScQuestSaveTertiary questSaveMicrobe = new ScQuestSaveTertiary();
            questSaveMicrobe.SetUpQuestSaveTertiaryMicrobe(microbeQuest, npcOwner, microbeToCollect);
            questSaveMicrobe.SetUpNewQuestSave(microbeQuest, questManager);
            availableTertiaryQuest = questSaveMicrobe;
        }
        else
        {
            Debug.LogWarning("K: Quest Tertiary Item Request failed to generate because there are no microbes set up on this NPC: " + npcOwner.name);
        }
    }

    public ScMicrobeAmountRange GetMicrobeToUse(ScNPCData thisNPC)
    {
        // Returns the first entry of the shuffled list, or null when the list is null or empty.
        ScMicrobeAmountRange[] microbeArray = thisNPC.ShuffleQuestRequestMicrobeList();

        if ((microbeArray != null) && (microbeArray.Length > 0))
        {
            return microbeArray[0];
        }

        return null;
    }

    public ScQuestSaveTertiary GetAvailableTertiaryQuest() 
    { 
        return availableTertiaryQuest; 
    }

    public void SetBulletinBoardObj(ScBulletinBoard bulletinBoard)
    {
        bulletinBoardObj = bulletinBoard;
    }

    public void ActivateBulletingBoardObj(bool activate)
    {
        // The icon is shown only after a board has been registered through SetBulletinBoardObj;
        // until then the call does nothing.
        if (bulletinBoardObj != null)
        {
            bulletinBoardObj.SetIconForBulletin(activate);
        }
    }

    public void TertiaryQuestAccepted()
    {
        // AddQuestTertiary uses Dictionary.Add keyed by the quest's saveID, so accepting while a
        // save with that ID is already stored throws. Clearing the offer afterwards stops the
        // board from presenting the same quest again.
        questManager.AddQuestTertiary(availableTertiaryQuest);
        availableTertiaryQuest = null;
        ActivateBulletingBoardObj(false);
    }

    public ScQuestTertiary[] ShuffleQuestTypeArray()
    {
        // Arrays are reference types, so this shuffles questTertiaryTypes itself and returns that
        // same array.
        ScQuestTertiary[] quests = questTertiaryTypes;

        if (quests != null)
        {
            for (int i = (quests.Length - 1); i > 0; i--)
            {
                // Fisher–Yates swap: j ranges over 0 to i inclusive, which gives every ordering
                // the same chance.
                int j = Random.Range(0, i + 1);

                ScQuestTertiary temp = quests[i];
                quests[i] = quests[j];
                quests[j] = temp;
            }
        }

        return quests;
    }
}

//=======================================================================================
//Custom classes
//=======================================================================================
[System.Serializable]
public class ScQuestTertiary
{
    public QuestTertiaryType questType;
    /// <summary>
    /// A relative weight, summed only over the types eligible in the current roll. Weights of 3 and
    /// 1 give a 75% and a 25% chance.
    /// </summary>
    public int weighted;

    [SerializeField]
    public ScQuestData questDataTertiary;

    /// <summary>
    /// Read through MustHaveExploreUnlocked, which checks that the current location can be
    /// explored.
    /// </summary>
    [SerializeField]
    private bool mustExploreLocation = false;

    [SerializeField]
    private bool mustBeInOrbit = false;

    [SerializeField]
    private ScLocationData mustHaveDiscoveredLocation;

    [SerializeField]
    public ScNPCData[] npcOptions;

    public bool MustHaveExploreUnlocked()
    {
        return mustExploreLocation;
    }

    public bool MustBeInOrbit()
    {
        return mustBeInOrbit;
    }

    public ScLocationData MustHaveDiscoveredLocation()
    {
        return mustHaveDiscoveredLocation;
    }

    public void ShuffleNPCs()
    {
        if (npcOptions.Length > 0)
        {
            for (int i = (npcOptions.Length - 1); i > 0; i--)
            {
                // Same in-place Fisher–Yates shuffle as ShuffleQuestTypeArray. An array of length
                // 1 skips the loop.
                int j = Random.Range(0, i + 1);

                ScNPCData temp = npcOptions[i];
                npcOptions[i] = npcOptions[j];
                npcOptions[j] = temp;
            }
        }
    }
}
