/*
 * Per-species asset holding the prefabs, portraits, tile footprints and sell prices for each life
 * stage, plus produced items and wander AI tuning. For stages other than Baby and Teen, the
 * prefab, portrait and dimension lookups return the adult value. For stages other than Teen and
 * Adult, the sell lookup returns the baby price. Text getters read animalText, which is unset
 * until BuildText has run.
 */
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "STA/Animal/New Animal")]
public class ScAnimalData : ScSaveIDData
{
    //Prefab Data ----
    [SerializeField]
    private GameObject animalAdultPrefab;
    [SerializeField]
    private GameObject animalTeenPrefab;
    [SerializeField]
    private GameObject animalBabyPrefab;

    [SerializeField]
    private Sprite portraitAdult;
    [SerializeField]
    private Sprite portraitTeen;
    [SerializeField]
    private Sprite portraitBaby;

    //Animal Prefab and Tile Size
    [SerializeField]
    private int adultWidth;
    [SerializeField]
    private int adultHeight;

    [SerializeField]
    private int teenWidth;
    [SerializeField]
    private int teenHeight;

    [SerializeField]
    private int babyWidth;
    [SerializeField]
    private int babyHeight;

    //Item AnimalProduces
    [SerializeField]
    private ScMapObjData itemProduces;
    [SerializeField]
    private ScMapObjData itemProducesBonus;
    /// <summary>
    /// Compared against Random.value in RollToProduceBonusItem, so 0.25 gives a bonus about one
    /// time in four.
    /// </summary>
    [SerializeField]
    private ScFloatVariable percentChanceAtBonusItem;

    //Evolution Stats
    [SerializeField]
    private int daysUntilTeen;

    [SerializeField]
    private ScFloatVariable maxFriendshipPoints;
    [SerializeField]
    private ScFloatVariable friendPtsToEvolution;

    [SerializeField]
    private float babySell, teenSell, adultSell;

    /// <summary>
    /// Not serialized; it is filled at runtime by BuildText.
    /// </summary>
    ScAnimalText animalText;

    //Accessibility Stats
    [SerializeField]
    private ScLocationData accessibleAtLocation;
    [SerializeField]
    private ScFloatVariable walkSpeed;
    [SerializeField]
    private ScFloatVariable runSpeed;

    //AI Movement Stats
    [Tooltip("The radius range this enemy can walk in one direction.")]
    [SerializeField]
    ScFloatRange aiRadius;
    [Tooltip("After completeing one ai path the percentage the enemy will roll for another destination. Will go into cooldown otherwise.")]
    [SerializeField]
    float percentRepath;
    [Tooltip("After each ai path the amount to reduce the repath percent so the enemy will eventually stop.")]
    [SerializeField]
    float percentRepathDeduction;
    [SerializeField]
    ScFloatRange cooldownRange;

    public int GetDaysUntilTeen()
    {
        return daysUntilTeen;
    }

    public float GetFriendPtsToEvolution()
    {
        return friendPtsToEvolution.floatValue;
    }

    public ScMapObjData GetItemAnimalProduces()
    {
        return itemProduces;
    }

    public ScMapObjData GetBonusItem()
    {
        return itemProducesBonus;
    }

    public float GetMaxFriendshipPoints()
    {
        return maxFriendshipPoints.floatValue;
    }

    public ScLocationData GetAccessibleLocation()
    {
        return accessibleAtLocation;
    }

    public float GetWalkSpeed()
    {
        return walkSpeed.floatValue;
    }

    public float GetRunSpeed()
    {
        return runSpeed.floatValue;
    }

    public ScFloatRange GetAIRadiusRange()
    {
        return aiRadius;
    }

    public float GetPercentRepath()
    {
        return percentRepath;
    }

    public float GetPercentRepathDeduction()
    {
        return percentRepathDeduction;
    }

    public ScFloatRange GetCoolDownRange()
    {
        return cooldownRange;
    }

    public override string GetSaveIDPrefix()
    {
        // The prefix field is assigned on every call before being returned.
        saveIDPrefix = "animal_";
        return saveIDPrefix;
    }

    public void BuildText()
    {
        // Looks up localized text by saveID, so saveID must already be set; the animal manager
        // calls this while building its dictionary.
        animalText = ScLocalizationManager.Instance.GetAnimalText(saveID);
    }

    public string GetAnimalPlaceholderName()
    {
        return animalText.AnimalPlaceholderName;
    }

    public string GetSpeciesNameText()
    {
        return animalText.AnimalSpeciesName;
    }

    public string GetSpeciesDescriptionText()
    {
        return animalText.AnimalSpeciesDescription;
    }

    public GameObject GetAnimalPrefab(AnimalLifeStage lifeStage)
    {
        switch (lifeStage)
        {
            case AnimalLifeStage.Baby:
                return animalBabyPrefab;
            case AnimalLifeStage.Teen:
                return animalTeenPrefab;
            default:
                return animalAdultPrefab;
        }
    }

    public Sprite GetAnimalPortrait(AnimalLifeStage animalStage)
    {
        switch (animalStage)
        {
            case AnimalLifeStage.Baby:
                return portraitBaby;
            case AnimalLifeStage.Teen:
                return portraitTeen;
            default:
                return portraitAdult;
        }
    }

    /// <summary>
    /// Tile counts become the x and y of the vector; z is always 0.
    /// </summary>
    public Vector3 GetAnimalDimensions(AnimalLifeStage lifeStage)
    {
        switch (lifeStage)
        {
            case AnimalLifeStage.Baby:
                return new Vector3(babyWidth, babyHeight, 0);
            case AnimalLifeStage.Teen:
                return new Vector3(teenWidth, teenHeight, 0);
            default:
                return new Vector3(adultWidth, adultHeight, 0);
        }
    }

    public bool RollToProduceBonusItem()
    {
        // Random.value can equal both 0 and 1, so a chance of 1 always succeeds and a chance of 0
        // succeeds only when the roll is exactly 0.
        return UnityEngine.Random.value <= percentChanceAtBonusItem.floatValue;
    }

    public float GetSellValue(AnimalLifeStage lifeStage)
    {
        switch (lifeStage)
        {
            case AnimalLifeStage.Teen:
                return teenSell;
            case AnimalLifeStage.Adult:
                return adultSell;
            // The default case covers Baby.
            default:
                return babySell;
        }
    }
}
