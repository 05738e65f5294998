/*
 * Holds the saved state of one animal pod: an array of animal slots, an array of feed slots of the
 * same length, and a single incubator with its countdown. The constructor sizes both arrays from
 * the pod's building capacity. After loading, SetUpAnimalPod restores the incubator item,
 * production guide and animal references, which are not serialized. AdvanceDays ticks the
 * incubator, lets each feedable animal use up one filled feed slot, and then refills slots through
 * the auto-feeder when the pod's item data has that upgrade. A slot counts as free when its
 * animal's life stage is None.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScAnimalPodSave
{
    private string animalPodId;
    private string podItemId;
    private string podName;
    private ScAnimalSave[] animalsInPod;
    private bool[] feedSlots;

    private string itemInIncubatorID;
    private int animalIncubatorIndex;
    public float daysToHatch;
    public bool readyToHatch;

    /// <summary>
    /// GetBuildingItemData caches this from podItemId. ProcessAutoUpgrades reads it directly, so it
    /// must be loaded first.
    /// </summary>
    [System.NonSerialized] private ScItemData podItemData;
    [System.NonSerialized] public ScItemData itemInIncubator;
    [System.NonSerialized] public ScItemProduceGuide produceGuide;
    [System.NonSerialized] public Sprite itemStageSprite;

    public string GetAnimalPodID()
    {
        return animalPodId;
    }

    public string GetPodName()
    {
        return podName;
    }

    public string GetAnimalPodDoor()
    {
        return $"Pod{animalPodId}";
    }

    public ScAnimalSave[] GetAnimalsInPod()
    {
        return animalsInPod;
    }
    public bool[] GetFeedSlots()
    {
        return feedSlots;
    }

    private MachineType machineType = MachineType.Incubator;


    /// <summary>
    /// Json.NET uses this constructor when deserializing. The runtime-only fields stay empty until
    /// SetUpAnimalPod runs.
    /// </summary>
    [JsonConstructor]
    private ScAnimalPodSave()
    {
    }

    public ScAnimalPodSave(string podId, ScItemData podData)
    {
        animalPodId = podId;
        podItemId = podData.saveID;
        podName = podData.itemName;

        podItemData = podData;

        // Both arrays take the building's capacity. For example, capacity 4 gives four new animal
        // saves and four empty feed slots.
        int podCapacity = podData.buildData.buildingCapacity;
        animalsInPod = new ScAnimalSave[podCapacity];
        feedSlots = new bool[podCapacity];
        for(int i = 0; i < podCapacity; ++i)
        {
            animalsInPod[i] = new ScAnimalSave();
            feedSlots[i] = false;
        }

        itemInIncubatorID = string.Empty;
        produceGuide = null;
        // -1 marks that no slot holds an incubated animal.
        animalIncubatorIndex = -1;
        daysToHatch = 0;
        readyToHatch = false;

        ProcessAutoUpgrades();
    }

    public void SetUpAnimalPod(ScAnimalManager animalManager)
    {
        // Loads podItemData first, so later calls such as ProcessAutoUpgrades from AdvanceDays
        // find it set.
        GetBuildingItemData();
        if (itemInIncubatorID != string.Empty && itemInIncubatorID != null)
        {
            itemInIncubator = ScItemDatabase.Instance.GetItemData(itemInIncubatorID);
            produceGuide = itemInIncubator.GetProductionGuideForMachine(machineType);
        }

        for (int i = 0; i < animalsInPod.Length; ++i)
        {
            string animalID = animalsInPod[i].GetAnimalID();
            // Only occupied slots resolve their animal data through the manager; empty IDs are
            // skipped.
            if (animalID != string.Empty)
            {
                ScAnimalData animalData = animalManager.GetAnimalData(animalID);
                animalsInPod[i].LoadAnimalReference(animalData);
            }
        }
    }

    public ScItemData GetBuildingItemData()
    {
        if(podItemData == null)
        {
            podItemData = ScItemDatabase.Instance.GetItemData(podItemId);
        }
        return podItemData;
    }

    public int GetAnimalCountInPod()
    {
        int animalCount = 0;
        for (int i = 0; i < animalsInPod.Length; ++i)
        {
            if (animalsInPod[i].GetAnimalLifeStage() != AnimalLifeStage.None)
            {
                animalCount++;
            }
        }

        return animalCount;
    }

    public int GetSpacesAvailable()
    {
        int freeSpaces = 0;
        for (int i = 0; i < animalsInPod.Length; ++i)
        {
            if (animalsInPod[i].GetAnimalLifeStage() == AnimalLifeStage.None)
            {
                freeSpaces++;
            }
        }
        return freeSpaces;
    }

    public void RenamePod(string newName)
    {
        podName = newName;
    }

    public void PutItemIntoIncubator(ScItemData itemToAdd, ScAnimalData animalToAdd, string placeholderName)
    {
        itemInIncubator = itemToAdd;
        itemInIncubatorID = itemToAdd.saveID;
        produceGuide = itemInIncubator.GetProductionGuideForMachine(machineType);
        daysToHatch = produceGuide.produceDuration;

        // The egg takes the first free slot. When no slot is free, the index stays -1 and only the
        // incubator item and countdown are set.
        animalIncubatorIndex = GetOpenAnimalSlot();
        if(animalIncubatorIndex != -1)
        {
            animalsInPod[animalIncubatorIndex].SetUpNewAnimal(animalToAdd, AnimalLifeStage.Egg, placeholderName);
        }
    }

    public int GetOpenAnimalSlot()
    {
        for (int i = 0; i < animalsInPod.Length; ++i)
        {
            if (animalsInPod[i].GetAnimalLifeStage() == AnimalLifeStage.None)
            {
                return i;
            }
        }

        return -1;
    }

    public void HatchEgg()
    {
        // ResetIncubator leaves animalIncubatorIndex unchanged, which lets
        // GetLastHatchedAnimalSave return the animal that just hatched.
        animalsInPod[animalIncubatorIndex].EggHatched();
        ResetIncubator();
    }

    public ScAnimalSave GetLastHatchedAnimalSave()
    {
        if(animalIncubatorIndex == -1)
        {
            return null;
        }
        return animalsInPod[animalIncubatorIndex];
    }

    private void ResetIncubator()
    {
        itemInIncubator = null;
        itemInIncubatorID = string.Empty;
        produceGuide = null;
        daysToHatch = 0;
        readyToHatch = false;
    }

    public void AdvanceDays(int daysToAdvance)
    {
        if (itemInIncubator != null)
        {
            // Reaching or passing zero marks the egg ready. For example, 2.5 days minus 3 gives
            // -0.5, and readyToHatch becomes true.
            daysToHatch -= daysToAdvance;
            if (daysToHatch <= 0)
            {
                readyToHatch = true;
            }
        }

        for (int i = 0; i < animalsInPod.Length; ++i)
        {
            if (animalsInPod[i].CanFeedAnimal())
            {
                // GetNextFeedSlot empties the slot it finds, so each feedable animal uses up one
                // filled slot. With three feedable animals and two filled slots, the third animal
                // advances without feed.
                bool feedAvailable = GetNextFeedSlot() > -1;
                animalsInPod[i].AdvanceDays(daysToAdvance, feedAvailable);
            }
        }

        // The refill runs after feeding, so slots emptied during this advance are filled again for
        // the next one.
        ProcessAutoUpgrades();
    }

    public int GetNextFeedSlot()
    {
        for(int i = 0; i < feedSlots.Length; ++i)
        {
            if (feedSlots[i])
            {
                feedSlots[i] = false;
                return i;
            }
        }
        return -1;
    }

    // AUTO-UPGRADES
    private void ProcessAutoUpgrades()
    {
        if (podItemData.buildData.HasBuildingUpgradeType(BuildingUpgradeType.AutoFeeder))
        {
            ProcessAutoFeeder();
        }
    }

    public void ProcessAutoFeeder()
    {
        // FEED BASED ON: total animals - doesAnimalNeedFeed
        int animalsStillNeedFeed = 0;
        for(int i = 0; i < animalsInPod.Length; ++i)
        {
            if (animalsInPod[i].CanFeedAnimal())
            {
                animalsStillNeedFeed++;
            }
        }
        int doesFeedSlotNeedAnimal = 0;
        for(int i = 0; i < feedSlots.Length; ++i)
        {
            if(feedSlots[i] == true)
            {
                doesFeedSlotNeedAnimal++;
            }
        }
        // Only the shortfall is filled. Four feedable animals and one filled slot add three feed,
        // and each costs one AnimalFeed from the player's stats.
        int feedToAdd = animalsStillNeedFeed - doesFeedSlotNeedAnimal;

        while (feedToAdd > 0)
        {
            int emptyFeedingSlot = GetEmptyFeedSlot();
            if(emptyFeedingSlot > -1 && ScPlayerStats.Instance.GetStatValue(PlayerStat.AnimalFeed) > 0)
            {
                feedSlots[emptyFeedingSlot] = true;
                ScPlayerStats.Instance.AdjustStat(PlayerStat.AnimalFeed, -1);
                feedToAdd--;
            }
            else
            {
                feedToAdd = 0; // no more open animal feeds or animal feed left, exit loop out
            }
        }
    }

    public int GetEmptyFeedSlot()
    {
        for(int i = 0; i < feedSlots.Length; ++i)
        {
            if(feedSlots[i] == false)
            {
                return i;
            }
        }

        return -1;
    }

    public void AddFeedToSlot(int index)
    {
        // An index at or past the slot count is ignored.
        if(index < feedSlots.Length)
        {
            feedSlots[index] = true;
        }
    }

    public Sprite GetEggStageSprite()
    {
        // Needs produceGuide, which is only set while an item sits in the incubator. The stage
        // follows the remaining daysToHatch.
        itemStageSprite = produceGuide.GetStageSprite(daysToHatch);
        return itemStageSprite;
    }

    // TOOL FUNCTIONS
    public void CopyAnimal(ScAnimalSave animalStatsToCopy)
    {
        int newAnimalSpot = GetOpenAnimalSlot();
        if (newAnimalSpot != -1)
        {
            // Fills the first free slot from the given animal. With no free slot, nothing is
            // copied.
            animalsInPod[newAnimalSpot].TransferAnimal(animalStatsToCopy);
        }
    }

    public void BuildingUpgraded(ScItemData newBuildingData)
    {
        podItemData = newBuildingData;
        podItemId = newBuildingData.saveID;
        // Reruns the auto-upgrades so a newly bought auto-feeder fills slots at once.
        ProcessAutoUpgrades();
    }
}
