/*
 * Keeps the per-location progress that goes into the player save: unlock and discovery flags,
 * visit count, explore ceiling, highest explore level, the visit updates already applied, and
 * treasure chest state per level. The linked ScLocationData is not serialized, so after loading,
 * the manager must call SetLocationDataRef before any wrapper or UnlockNewVisitUpdates runs.
 * Wrapper getters pass the discovered flag to the data, so undiscovered locations show their
 * unknown text and icon.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScLocationSave
{
    //** Don't forget to increment version number if save changes!
    private string locationID;
    [System.NonSerialized]  // found on first load via locationManager set up defaults 
    public ScLocationData locationData; 
    private bool unlocked;
    private bool discovered;
    private bool explore;
    private int visitCount;
    private int exploreCeiling;
    private int exploreLevelReached;

    private List<string> visitUpdates = new List<string>();
    private Dictionary<int, ScTreasureChestSave> treasureChestDict = new Dictionary<int, ScTreasureChestSave>();

    /// <summary>
    /// Json.NET builds loaded saves through this empty constructor, leaving locationData unset.
    /// </summary>
    [JsonConstructor]
    private ScLocationSave()
    {
    }

    public ScLocationSave(ScLocationData locData)
    {
        SetLocationDataRef(locData);
        this.locationID = locData.saveID;
    }

    public void SetLocationDataRef(ScLocationData locData)
    {
        locationData = locData;

        // Only raises the ceiling to the data's first explore cap and never lowers it, so a loaded
        // save keeps any higher ceiling it earned.
        if (exploreCeiling < locData.GetFirstExploreCap())
        {
            this.exploreCeiling = locData.GetFirstExploreCap();
        }        
    }

    public void IncreaseVisitCount()
    {
        visitCount++;
    }

    public void NowUnlocked()
    {
        this.unlocked = true;
    }

    public void SetDiscovered()
    {
        // Discovery implies unlocking.
        this.unlocked = true;
        this.discovered = true;
    }

    public void ArrivedAtLocation()
    {
        // Same effect as IncreaseVisitCount; visit-based updates read this count.
        visitCount++;
    }

    public void UnlockExploring()
    {
        this.explore = true;
    }

    public bool IncreaseExploreLevel(int level)
    {
        // The comparison is strictly greater, so this returns true only for a new record, which
        // the manager reports as a new checkpoint; an equal or lower level changes nothing.
        if (level > exploreLevelReached)
        {
            exploreLevelReached = level;
            return true;
        }

        return false;
    }

    public int GetHighestLevelReached()
    {
        return exploreLevelReached;
    }

    public void IncreaseExploreCeiling(int newCeiling)
    {
        // Overwrites without comparing; the manager only calls it with a higher ceiling.
        exploreCeiling = newCeiling;
    }


    public void UnlockNewVisitUpdates()
    {
        ScLocationVisitUpdate[] listOfUpdates = locationData.GetActiveLocationVisitUpdates();

        if (listOfUpdates != null)
        {
            for (int i = 0; i < listOfUpdates.Length; i++)
            {
                string visitUpdateID = listOfUpdates[i].saveID;

                // Each update ID is recorded once, so its content is added at most once per save,
                // even across repeated arrivals; requirements are checked against the current
                // visit count.
                if (!visitUpdates.Contains(visitUpdateID) && listOfUpdates[i].PassVisitRequirements(visitCount))
                {
                    visitUpdates.Add(visitUpdateID);
                    listOfUpdates[i].AddVisitUpdateContent();
                }
            }
        }        
    }

    // chest save
    public ScTreasureChestSave GetTreasureSave(int currentLevel)
    {
        // Chest state is created the first time a level is requested and reused after that.
        if (treasureChestDict.ContainsKey(currentLevel))
        {
            return treasureChestDict[currentLevel];
        }

        ScTreasureChestSave newTreasureChestSave = new ScTreasureChestSave();
        treasureChestDict.Add(currentLevel, newTreasureChestSave);
        return newTreasureChestSave;
    }

    public bool IsUnlocked()
    {
        return unlocked;
    }

    public bool IsDiscovered()
    {
        return discovered;
    }

    public int GetVisitCount()
    {
        return visitCount;
    }
    public int GetExploreCeiling()
    {
        return exploreCeiling;
    }

    public bool CanExplore()
    {
        return explore;
    }

    // wrappers
    public Sprite GetLocationSprite()
    {
        return locationData.GetLocationSprite(discovered); 
    }

    public string GetLocationName()
    {
        return locationData.GetLocationName(discovered); 
    }

    public string GetTownName()
    {
        return locationData.GetTownName(discovered);
    }

    public string GetLocationTooltip()
    {
        return locationData.GetLocationTooltip(discovered); 
    }

    public string GetLocationDescription()
    {
        return locationData.GetLocationDescription(discovered);
    }

    public string GetLocationCalendar()
    {
        return locationData.GetLocationCalendar(discovered);
    }

    public ScGeneralText GetLocationAnnouncement()
    {
        return locationData.GetLocationAnnouncement(discovered);
    }
}
