/*
 * Holds the designer-set data for one travel destination as a ScriptableObject asset: travel cost,
 * icons, scene, the ordered planet levels and the explore chains that gate how far they can be
 * explored. Its localized text is not serialized. SetUpLocationData pulls that text from the
 * localization manager by saveID and then marks checkpoints on the levels, so every text getter
 * and checkpoint name depends on that call having run first. ScLocationSave wraps an instance and
 * passes its discovered flag into the paired getters, which return either the known or the unknown
 * variant.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Location/New Location")]
public class ScLocationData : ScSaveIDData {

    [SerializeField]
    private Location location;
    [SerializeField]
    private int locationOrderIndex;
    [SerializeField]
    private Sprite locationIcon;
    [SerializeField]
    private Sprite locationIconUnknown;
    [SerializeField]
    private Sprite locationIconExplore;
    [SerializeField]
    private Sprite locationIconLarge;
    [SerializeField]
    private int daysToTravel;
    [SerializeField]
    private int fuelRequired;
    [SerializeField]
    private SceneName sceneName;
    [SerializeField]
    private ScPlanetExploreChain[] explorationChains;
    [SerializeField]
    private ScPlanetLevel[] planetLevel;
    [SerializeField]
    private ScPlanetEnemy planetEnemy;
    [SerializeField]
    private ScQuestData questToAddAfterRelicPiece;
    [SerializeField]
    private ScItemData[] planetResourceHints;
    [SerializeField]
    private ScLocationVisitUpdate[] locationVisitUpdates;

    /// <summary>
    /// Filled only by SetUpLocationData and null until then, so the text getters below must not run
    /// before it.
    /// </summary>
    private ScLocationText locationText;
    /// <summary>
    /// Level indices of the levels marked as checkpoints, in level order; rebuilt by
    /// SetUpCheckpoints.
    /// </summary>
    private List<int> checkptIndexList = new List<int>();

    public Location GetLocation()
    {
        return location;
    }

    public int GetLocationOrderInSequence()
    {
        return locationOrderIndex;
    }

    public int GetDaysToTravel()
    {
        return daysToTravel;
    }

    public int GetFuelRequired()
    {
        return fuelRequired;
    }

    public int GetPlanetLevelsCount()
    {
        return planetLevel.Length;
    }

    public ScPlanetLevel GetPlanetLevel(int index)
    {
        return planetLevel[index];
    }

    public ScPlanetEnemy GetPlanetEnemy()
    {
        return planetEnemy;
    }

    public List<int> GetCheckptIndexList()
    {
        return checkptIndexList;
    }

    public string GetPlanetScene(int index)
    {
        return planetLevel[index].GetPlanetScene();
    }

    public ScQuestData GetQuestAfterRelicPiece()
    {
        return questToAddAfterRelicPiece;
    }

    public ScItemData[] GetPlanetResourceHints()
    {
        return planetResourceHints;
    }
    
    /// <summary>
    /// Returns the last chain in the array, or null when none are set; the manager's debug unlock
    /// passes it to UnlockNewExplorationLevels.
    /// </summary>
    public ScPlanetExploreChain DebugGetLastExploreChain()
    {
        if (explorationChains == null || explorationChains.Length == 0) return null;
        return explorationChains[explorationChains.Length - 1];
    }

    public override string GetSaveIDPrefix()
    {
        // Writes the inherited saveIDPrefix field each time before returning it.
        saveIDPrefix = "location_";
        return saveIDPrefix;
    }

    public void SetUpLocationData()
    {
        // some data needs to be set up deeper in the hierarchy
        // this function sets that deeper content
        locationText = ScLocalizationManager.Instance.GetLocationText(saveID);
        // The text must already be loaded at this point, because checkpoint names are read from
        // it.
        SetUpCheckpoints();
    }

    public void SetUpCheckpoints()
    {
        // Starts from a fresh list so repeated setup does not append duplicate indices; with no
        // levels it stays empty.
        checkptIndexList = new List<int>();
        if (planetLevel == null || planetLevel.Length == 0) return;

        // Counts the checkpoints found so far, giving each a 0-based checkpoint number. Example:
        // if levels 1 and 4 are checkpoints, the list becomes [1, 4], level 1 gets checkpoint
        // index 0 and level 4 gets 1.
        int checkptCount = 0;
        for (int i = 0; i < planetLevel.Length; i++)
        {
            if (planetLevel[i].IsCheckpoint())
            {
                checkptIndexList.Add(i);

                // set Checkpoint index for easier checks
                planetLevel[i].SetCheckpointIndex(checkptCount);

                // set the checkpoint name for each marked checkpoint
                if (checkptCount < locationText.LocationCheckpointNames.Length)
                {
                    planetLevel[i].SetCheckpointName(locationText.LocationCheckpointNames[checkptCount]);
                }
                else
                {
                    // With more checkpoints than names, every extra checkpoint reuses the first
                    // name; for example, three checkpoints and two names give the third checkpoint
                    // name 0.
                    planetLevel[i].SetCheckpointName(locationText.LocationCheckpointNames[0]);
                    Debug.LogWarning("You have more checkpoints marked in this data file: " + location + " than string names in the location JSON. Make sure to add enough checkpoint names for all of the marked checkpoints.");
                }


                checkptCount++;
            }
        }
    }

    public Sprite GetLocationExploreSprite()
    {
        return locationIconExplore;
    }

    public Sprite GetLocationSpriteLarge()
    {
        return locationIconLarge;
    }

    public Sprite GetLocationSprite(bool discovered)
    {
        if (discovered) return locationIcon;
        return locationIconUnknown;
    }

    public string GetLocationName(bool discovered)
    {
        if (discovered) return locationText.LocationName;
        return locationText.LocationNameUnknown;
    }

    public string GetTownName(bool discovered)
    {
        if (discovered) return locationText.LocationTownName;
        return locationText.LocationTownNameUnknown;
    }

    public string GetLocationTooltip(bool discovered)
    {
        if (discovered) return locationText.LocationTooltip;
        // An undiscovered location's tooltip is its unknown name.
        return locationText.LocationNameUnknown;
    }

    public string GetLocationDescription(bool discovered)
    {
        if (discovered) return locationText.LocationDescription;
        return locationText.LocationDescriptUnknown;
    }

    public string GetLocationCalendar(bool discovered)
    {
        if (discovered) return locationText.LocationCalendar;
        return locationText.LocationCalendarUnknown;
    }

    public ScGeneralText GetLocationAnnouncement(bool discovered)
    {
        if (discovered) return locationText.LocationAnnouncement;
        return locationText.LocationAnnouncementUnknown;
    }

    public ScUnlockText GetUnlockText()
    {
        return locationText.LocationUnlockText;
    }

    public ScUnlockText GetUnlockExloreText()
    {
        return locationText.LocationUnlockExploreText;
    }

    public ScUnlockText GetUnlockExploreDoneText()
    {
        return locationText.LocationUnlockExploreDoneText;
    }

    public string GetSceneName()
    {
        // Returns the enum member's name as text; the manager passes it to DeleteMapTiles when
        // leaving.
        return sceneName.ToString();
    }

    public ScLocationVisitUpdate[] GetActiveLocationVisitUpdates()
    {
        return locationVisitUpdates;
    }

    /// <summary>
    /// Ceiling of the first chain, or 0 without chains; ScLocationSave uses it as the minimum
    /// explore ceiling.
    /// </summary>
    public int GetFirstExploreCap()
    {
        if (explorationChains == null || explorationChains.Length == 0) return 0;
        return explorationChains[0].GetExploreCeiling();
    }

    public ScPlanetExploreChain GetHighestExplorationChain(ScLocationSave locationSave)
    {
        if (explorationChains == null || explorationChains.Length == 0) return null;

        // The first chain is the default and is never checked against requirements. A later chain
        // replaces it only when its requirements pass and the highest level reached lies between
        // the previous chain's ceiling and its own, both inclusive.
        ScPlanetExploreChain highestChain = explorationChains[0];
        int locationExploredLevel = locationSave.GetHighestLevelReached();
        // Example: with ceilings 3, 6 and 9 and level 5 reached, chain 1 qualifies (5 >= 3 and 5
        // <= 6) but chain 2 does not (5 < 6), so chain 1 is returned. With level 6 reached, both
        // qualify and the later one, chain 2, wins.
        for (int i = 1; i < explorationChains.Length; i++)
        {
            bool requirementsMet = explorationChains[i].PassChainRequirements();
            bool explorePCeilingNextLevel = locationExploredLevel >= explorationChains[i - 1].GetExploreCeiling();
            bool explorePCeilingPrevLevel = locationExploredLevel <= explorationChains[i].GetExploreCeiling();

            if (requirementsMet && explorePCeilingNextLevel && explorePCeilingPrevLevel)
                highestChain = explorationChains[i];
        }

        return highestChain;
    }

    public int GetLastExploreLevelNumber()
    {
        // Without chains this falls back to 2; otherwise it is the last chain's ceiling, which the
        // manager compares with the current level to announce that exploring is done.
        if (explorationChains == null || explorationChains.Length == 0) return 2;
        return explorationChains[explorationChains.Length - 1].GetExploreCeiling();
    }
}
