using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.InputSystem;
using System.Linq;
using UnityEngine.Rendering;

/// <summary>
/// For the animals that are generated. For player saving, this save will be referenced.
/// </summary>
[System.Serializable]
public class ScAnimalSave
{
    /// <summary>
    /// A value of -1 in mapTileXIndex marks an animal that still needs a tile. NeedsNewPosition
    /// checks only the X index.
    /// </summary>
    private AnimalLifeStage animalLifeStage;
    private string animalTypeID; //the id used to search a dictionary to get the variant data of the species.
    private string animalName; //if set to "NEW_ANIMAL", a name will have to be generated.
    //Environment
    private int mapTileXIndex; //x index in MapBhvr. Used to detect if its active or stowed. continously updated from the animal object
    private int mapTileYIndex; //y index in MapBhvr.
    //Status
    private bool beenFed;
    private int daysSinceAffection;
    private int daysSinceBorn;
    private AnimalStatus attitudeStatus;
    private int friendshipPts; //affection is given to effect this
    private bool itemProduced;
    private bool bonusItemProduced;
    private int itemsProd;
    private int bonusItemsProd;
    //Storage Vars
    [System.NonSerialized] public ScAnimalData animalData; //not saved. This data is stored in a SO if its every needed.
    [System.NonSerialized] public ScAnimalBhvr animalBhvr; //only set when active (so this would be for animals NOT in a tile that have been generated.
    #region GETTER
    public AnimalLifeStage GetAnimalLifeStage() { return animalLifeStage; }
    public string GetAnimalID() { return animalTypeID; }
    public string GetAnimalName() { return animalName; }
    public int GetMapXIndex() {  return mapTileXIndex; }
    public int GetMapYIndex() {  return mapTileYIndex; }
    public AnimalStatus GetAttitudeStatus() { return attitudeStatus; }
    public int GetDaysSinceLastAffection() { return daysSinceAffection; }
    public int GetFriendshipPoints() { return friendshipPts; }
    public int GetNumOfItemsProduced() { return itemsProd; }
    public int GetNumOfBonusItemsProduced() { return bonusItemsProd; }
    #endregion
    /// <summary>
    /// Used by json file when reading saves
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public ScAnimalSave() 
    {
        // The reset below also puts the position at -1,-1, so an animal past the egg stage asks
        // for a new tile until one is set.
        animalLifeStage = AnimalLifeStage.None;
        animalTypeID = string.Empty;
        animalName = ("NewAnimal");
        ResetAnimalStats();
    }
    #region INIT
    /// <summary>
    /// Linked when generating a variant. Just strip the data away from the object of the variant you created.
    /// </summary>
    public void LoadAnimalReference(ScAnimalData animalDataToSet)
    {
        animalData = animalDataToSet;
    }
    /// <summary>
    /// For linking the animal contro
    /// </summary>
    /// <param name="animalBhvrRef"></param>
    public void SetUpAnimalObjRef(ScAnimalBhvr animalBhvrRef)
    {
        animalBhvr = animalBhvrRef; //reference to the object. never saved to file. Set upon load in.
    }
    /*
     * Set up a new animal upon aquiring a new egg/creature. Used by GenVariant.
     */
    public void SetUpNewAnimal(ScAnimalData animalDataToSet, AnimalLifeStage currentState, string placeholderName)
    {
        LoadAnimalReference(animalDataToSet);
        animalLifeStage = currentState;
        animalTypeID = animalData.saveID; //AnimalVariantDict will get the pattern for the smartObject generation

        animalName = placeholderName;
        ResetAnimalStats();
    }
    /// <summary>
    /// Transfers contents of an animal save to this one. DO NOT simply set them due to the reference animalData needing to be set.
    /// </summary>
    public void TransferAnimal(ScAnimalSave saveToCopy)
    {
        // animalData is never saved, so it is linked first. AdvanceDays, AdjustAffectionPoints and
        // the footprint, portrait and sell getters all dereference it.
        LoadAnimalReference(saveToCopy.animalData);
        animalLifeStage = saveToCopy.GetAnimalLifeStage();
        animalTypeID = saveToCopy.GetAnimalID();
        animalName = saveToCopy.GetAnimalName();
        // The position is not copied. It is cleared so that the receiving save gets relocated
        // instead of sharing the source's tile.
        SetNewPosition(-1, -1); //set to custom so its relocated
        beenFed = saveToCopy.beenFed;
        daysSinceAffection = saveToCopy.daysSinceAffection;
        daysSinceBorn = saveToCopy.daysSinceBorn;
        attitudeStatus = saveToCopy.attitudeStatus;
        friendshipPts = saveToCopy.GetFriendshipPoints();
        itemsProd = saveToCopy.GetNumOfItemsProduced();
        bonusItemsProd = saveToCopy.GetNumOfBonusItemsProduced();
    }
    /// <summary>
    /// Resets the animal save. Used when deleting a save
    /// </summary>
    public void ResetAnimalSave()
    {
        // After this, animalData is null. Only GetItemProduced and GetBonusItemProduced guard
        // against that, so the other data getters need a new LoadAnimalReference first.
        LoadAnimalReference(null);
        animalLifeStage = AnimalLifeStage.None;
        animalTypeID = string.Empty;
        animalName = ("NewAnimal");
        ResetAnimalStats();
    }
    public void ResetAnimalStats()
    {
        //env
        SetNewPosition(-1, -1); //cant be upon being loaded in to avoid conflict.
        //status
        beenFed = false;
        // This starts at 1 because AdvanceDays adds before it compares against 7. Advancing one
        // day per call from here turns the animal Sad on the 7th call (value 8), unless affection
        // is given first.
        daysSinceAffection = 1;
        daysSinceBorn = 0;
        attitudeStatus = AnimalStatus.Happy;
        friendshipPts = 0;
        itemsProd = 0;
        bonusItemsProd = 0;
    }
    #endregion
    #region INTERFACES
    public Vector3 GetAnimalFootprint()
    {
        return animalData.GetAnimalDimensions(animalLifeStage);
    }

    public Sprite GetAnimalPortaitByStage()
    {
        return animalData.GetAnimalPortrait(animalLifeStage);
    }
    #endregion
    #region ENV
    public bool NeedsNewPosition()
    {
        // This relies on the enum's declared order, where every stage after Egg compares greater.
        return (animalLifeStage > AnimalLifeStage.Egg && mapTileXIndex == -1);
    }
    public void SetNewPosition(int xMapIndex, int yMapIndex) //When a new position is found on the map, this should be called to set the new tile.
    {
        mapTileXIndex = xMapIndex; //set the index in the current Map grid
        mapTileYIndex = yMapIndex;
    }
    #endregion
    #region STATUS
    #region INIT
    public void RenameAlien(string newName)
    {
        animalName = newName;
    }
    /// <summary>
    /// When the eggs hatch, set the data so its a baby yaranie
    /// </summary>
    public void EggHatched()
    {
        AdvanceLifeStage();
    }
    #endregion
    #region STAT EFFECT
    /// <summary>
    /// Check if party can be fed. eggs
    /// </summary>
    public bool CanFeedAnimal()
    {
        return (animalLifeStage > AnimalLifeStage.Egg);
    }
    /// <summary>
    /// AdvanceDays controls how many days have passed since the player has logged in. This will trickle down the statistics of a yaranie after a certain amount of days have passed.
    /// </summary>
    public void AdvanceDays(int daysToAdvance, bool foodAvailable)
    {
        // Hunger is checked before affection, so an unfed animal is Stressed even if affection is
        // also overdue. At most 1 friendship point is lost per call, however large daysToAdvance
        // is.
        beenFed = foodAvailable;
        daysSinceAffection = daysSinceAffection + daysToAdvance;
        //check stats to see if something needs to be done with overeating or not eating enough.
        if (!beenFed)
        {
            attitudeStatus = AnimalStatus.Stressed;
            AdjustAffectionPoints(-1);
        }
        else if (daysSinceAffection > 7)
        {
            attitudeStatus = AnimalStatus.Sad;
            AdjustAffectionPoints(-1);
        }
        else
        {
            attitudeStatus = AnimalStatus.Happy;
        }
        //animal life Itself
        switch (animalLifeStage)
        {
            case AnimalLifeStage.Baby:
                if (attitudeStatus == AnimalStatus.Happy)
                {
                    // A baby only ages on calls that end Happy. A Happy call of 3 days adds all 3
                    // days.
                    daysSinceBorn += daysToAdvance;//iff theyve been happy since they've been born.
                }
                if (daysSinceBorn >= animalData.GetDaysUntilTeen())
                {
                    AdvanceLifeStage();
                }
                break;
            case AnimalLifeStage.Teen:
                // The evolution check runs before the Happy check. An animal that just became an
                // adult can still add a regular item in the same call, plus one bonus item.
                if (friendshipPts >= animalData.GetFriendPtsToEvolution()) //if theyve reached enough love to evolve, go to the adult stage
                {
                    AdvanceLifeStage();
                    bonusItemsProd++;
                }
                if (attitudeStatus == AnimalStatus.Happy)
                {
                    itemsProd++;
                }
                break;
            case AnimalLifeStage.Adult:
                if (attitudeStatus == AnimalStatus.Happy)
                {
                    itemsProd++;
                    if (animalData.RollToProduceBonusItem())
                    {
                        bonusItemsProd++;
                    }
                }
                break;
            // Eggs and None land here. Their feeding, attitude and friendship values above have
            // already been changed by this point.
            default:
                Debug.LogWarning("K: " + "Error: You are advancing the day on a animal that does not exist yet or is the egg state.");
                break;
        }
    }
    /*
     * Function exists in event that further evolution is needed
     */
    public void AdvanceLifeStage()
    {
        // This moves to the next declared enum value. Advancing past the last stage gives a value
        // the switch in AdvanceDays sends to default.
        animalLifeStage++;
        // The footprint is looked up by stage, so the old tile may no longer fit the animal.
        SetNewPosition(-1, -1); //Needs a new position to  be found upon spawning in. Update base object too.
    }
    public void GiveAffection()
    {
        daysSinceAffection = 0;
        AdjustAffectionPoints(1);
    }
    public void AdjustAffectionPoints(int amountToAdjust)
    {
        // The value stays within 0 to max. The int cast drops any fraction of the max, so 10.9
        // allows 10.
        friendshipPts = Mathf.Clamp(friendshipPts + amountToAdjust, 0, (int)animalData.GetMaxFriendshipPoints());
    }
    #endregion
    public float GetAnimalSellValue()
    {
        return animalData.GetSellValue(animalLifeStage);
    }
    /// <summary>
    /// returns the item associated with the species
    /// </summary>
    public ScMapObjData GetItemProduced()
    {
        if (animalData != null)
        {
            return animalData.GetItemAnimalProduces();
        }
        return null;
    }
    /// <summary>
    /// Used to take all the items and clear the count
    /// </summary>
    public void AllItemsGenerated()
    {
        // Only the counter is cleared. The caller is responsible for creating the items it
        // counted.
        itemsProd = 0;
    }
    public ScMapObjData GetBonusItemProduced()
    {
        if (animalData != null)
        {
            return animalData.GetBonusItem();
        }
        return null;
    }
    /// <summary>
    /// Used to take all the items and clear the count
    /// </summary>
    public void AllBonusItemsGenerated()
    {
        bonusItemsProd = 0;
    }
    #endregion
}
