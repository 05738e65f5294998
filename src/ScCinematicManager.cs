/*
 * Tracks cinematics with two dictionaries: a lookup of cinematic data built from a save-ID
 * database, and a dictionary of pending cinematic saves keyed by save ID. SetUpManager must run
 * first, since it caches the scene manager and calendar and fills the lookup. LoadSave then
 * replaces the pending saves with those from the player save and relinks each one to its data.
 * Each day advance counts down the saves' waits, and scene loads query CheckForCinematic to pick a
 * cinematic to play; CineMatch compares against whatever was last passed to SetCurrentCine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScCinematicManager : MonoBehaviour, IManager
{
    [SerializeField] private ScSaveIDDatabase cineDatabase = null;
    [SerializeField] private Dictionary<string, ScCinematicSave> cineSaveDict = new Dictionary<string, ScCinematicSave>();
    private Dictionary<string, ScCinematicData> cineDictionary = new Dictionary<string, ScCinematicData>();
    private ScCinematicData currentCine = null;

    private ScSceneManager sceneManager = null;
    private ScCalendar calendar = null;

    public Dictionary<string, ScCinematicData> GetCineSaveDict() { return cineDictionary; }
    public void SetUpManager()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        calendar = ScGameManager.Instance.GetCalendarManager();
        BuildCineDatabase();
    }
    public void BuildCineDatabase()
    {
        // Every database entry is cast to cinematic data, so a non-cinematic entry makes the cast
        // throw, and Dictionary.Add throws if two entries share a save ID.
        List<ScSaveIDData> dataList = cineDatabase.GetAllData();
        for (int i = 0; i < dataList.Count; i++)
        {
            ScCinematicData castEvent = (ScCinematicData)dataList[i];
            cineDictionary.Add(castEvent.saveID, castEvent);
        }
    }
    public IEnumerator LoadSave(ScPlayerSave saveData)
    {
        // The dictionary from the save replaces the current one, and because each entry's data
        // reference is not serialized it is relinked here by save ID.
        cineSaveDict = saveData.GetCineSaveDict();

        if (cineSaveDict != null)
        {
            foreach (string cineID in cineSaveDict.Keys)
            {
                ScCinematicData scriptObjData;
                // TryGetValue leaves scriptObjData null when the ID is missing, which is reported
                // below as an error; that save entry stays in the dictionary without data.
                cineDictionary.TryGetValue(cineID, out scriptObjData);

                if (scriptObjData != null)
                {
                    cineSaveDict[cineID].SetCineData(scriptObjData);
                }
                else
                {
                    Debug.LogError("A cinematic save exists that does not have a matching data file");
                }
            }
        }

        // Yields once so the caller's coroutine resumes on the next frame.
        yield return null;
    }
    public IEnumerator AdvanceDayCine(int advanceDays)
    {
        foreach (ScCinematicSave cine in cineSaveDict.Values)
        {
            // A multi-day skip subtracts the full count, so the wait can go below zero;
            // TriggerCine treats any value at or below zero as elapsed.
            cine.AdvanceDay(advanceDays);
        }
        yield return null;
    }
    public Dictionary<string, ScCinematicSave> GetCineSaveList() { return cineSaveDict; }
    public ScCinematicData CheckForCinematic(string sceneName)
    {
        // A scene whose name contains "Cine" is matched by name: the pending save whose data asset
        // name equals the scene name is returned directly, without checking its triggers.
        if (sceneName.Contains("Cine"))
        {
            foreach (string cineKey in cineSaveDict.Keys)
            {
                if (cineSaveDict[cineKey].cineData.name == sceneName)
                {
                    return cineSaveDict[cineKey].cineData;
                }
            }
        }

        // Otherwise, or when no name matches, the first pending save in dictionary enumeration
        // order whose triggers pass for this scene and the calendar's internal date and quarter is
        // returned.
        foreach (string cineKey in cineSaveDict.Keys)
        {
            bool isTriggered = cineSaveDict[cineKey].TriggerCine(sceneName, calendar.GetDateInternal(), calendar.GetQuarter());
            if (isTriggered)
            {
                return cineSaveDict[cineKey].cineData;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the asset name of the first pending save flagged as an end-of-day cinematic, or null
    /// if there is none; CheckForBeginDayCine below does the same for the start of day.
    /// </summary>
    public string CheckForEndDayCine()
    {
        foreach(ScCinematicSave save in cineSaveDict.Values)
        {
            if (save.cineData.IsEndDayCine())
            {
                return save.cineData.name;
            }
        }

        return null;
    }
    public string CheckForBeginDayCine()
    {
        foreach (ScCinematicSave save in cineSaveDict.Values)
        {
            if (save.cineData.IsBeginDayCine())
            {
                return save.cineData.name;
            }
        }

        return null;
    }
    public bool IsCineAlreadyInList(string cineID) { return cineSaveDict.ContainsKey(cineID); }
    public void AddCinematicToSaveList(ScCinematicData cineData)
    {
        // A cinematic is added only if its own conditions pass and its save ID is not already
        // pending; a duplicate logs a warning and changes nothing.
        if (cineData.DoesCinePassConditionsToAdd())
        {
            if (!IsCineAlreadyInList(cineData.saveID))
            {
                int waitTime = cineData.GetActiveByDays();
                if (waitTime > 0)
                {
                    // A positive wait is recomputed by the calendar before it is stored, while a
                    // wait of zero or less is stored unchanged.
                    waitTime = calendar.GetDaysToWaitSkipEvents(waitTime, true);
                }

                ScCinematicSave cineSave = new ScCinematicSave(cineData, waitTime);
                cineSaveDict.Add(cineData.saveID, cineSave);

                if (cineData.GetCalendarEvent() != null)
                {
                    // The calendar event is placed on the date waitTime days ahead, passing the
                    // first two components of that date to the calendar.
                    Vector3Int date = calendar.GetFutureDate(waitTime, true);
                    calendar.AddCustomCalendarEventToCalendar(cineData.GetCalendarEvent(), date.x, date.y);
                }
                

                if (cineData.PlayImmediately())
                {
                    // A cinematic flagged to play immediately switches at once to the scene named
                    // after its data asset.
                    sceneManager.SetNewScene(cineData.name, "Cine");
                }
            }
            else
            {
                Debug.LogWarning("K: You are trying to add a cine that is already in the cine save list. This attempt will not be added.");
            }
        }
    }
    public void RemoveCinematicFromSaveList(ScCinematicData cineData)
    {
        // Removing an ID that is not pending does nothing.
        if (IsCineAlreadyInList(cineData.saveID))
        {
            cineSaveDict.Remove(cineData.saveID);
        }
    }
    public void SetCurrentCine(ScCinematicData cineData) { currentCine = cineData; }
    public bool CineMatch(ScCinematicData cineToMatch)
    {
        // Compares against the cinematic set by SetCurrentCine, so when neither has been set both
        // are null and this counts as a match.
        return currentCine == cineToMatch;
    }
}
