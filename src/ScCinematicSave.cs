/*
 * Persisted state for one pending cinematic: its save ID and its remaining wait in days. The data
 * reference is excluded from serialization and is set by the manager after loading. TriggerCine
 * decides whether the cinematic should play when a scene loads.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScCinematicSave
{
    private string cineSaveID = string.Empty;
    private int daysLeftToWait = 0;
    [NonSerialized] public ScCinematicData cineData = null;

    [JsonConstructor]
    private ScCinematicSave() { }

    public ScCinematicSave(ScCinematicData cinematicData, int daysToWait)
    {
        this.cineData = cinematicData;
        this.cineSaveID = cinematicData.saveID;
        this.daysLeftToWait = daysToWait;
    }
    public void AdvanceDay(int advanceDays) { daysLeftToWait -= advanceDays; }
    public string GetCineSaveID() { return cineSaveID; }
    public void SetCineData(ScCinematicData matchingData) { this.cineData = matchingData; }
    public bool TriggerCine(string sceneName, int date, int quarter)
    {
        // End-of-day cinematics are excluded here, and for the others all four checks must hold;
        // for example, with a date trigger of 5, a quarter trigger of 2 and a wait of 1, date 6 in
        // quarter 2 still fails until a day advance brings the wait to 0.
        if (this.cineData.GetSceneTrigger() == sceneName && !this.cineData.IsEndDayCine())
        {
            bool isValidQuarter = (cineData.GetQuarterTrigger() <= quarter);

            bool isValidDate = (cineData.GetDateTrigger() <= date);

            bool isTimePassed = daysLeftToWait <= 0;

            bool dayOfWeekPasses = cineData.DayOfWeekRequirementMet();

            if (isValidQuarter && isValidDate && isTimePassed && dayOfWeekPasses)
            {
                return true;
            }
        }

        return false;
    }
}
