/*
 * Saves where the ship is and where it is heading. The ID SPACE_ID in nextLocation means no trip
 * is pending, and SetNextLocation puts the ship in space until HaveArrived matches the stored date
 * and quarter.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ScNavigationSave {
    private string currentLocation;
    private string nextLocation;
    private int arrivalDate;
    private int arrivalQuarter;
    private int relicPiecesIndex;
    [JsonConstructor]
    public ScNavigationSave() {
        // A new save starts on the grey planet with no trip pending.
        currentLocation = ScLocationManager.GREY_PLANET_ID;
        nextLocation = ScLocationManager.SPACE_ID;
    }
    public string GetCurLocationID() {
        return currentLocation;
    }
    public string GetNextLocationID() {
        return nextLocation;
    }
    public int GetArrivalDate() {
        return arrivalDate;
    }
    public int GetArrivalQuarter() {
        return arrivalQuarter;
    }
    public int GetRelicPiecesIndex() {
        return relicPiecesIndex;
    }
    public void IncreaseRelicPiecesIndex() {
        relicPiecesIndex++;
    }
    public void SetNextLocation(int arriveDate, int arriveQuarter, string nextLocID) {
        arrivalDate = arriveDate;
        arrivalQuarter = arriveQuarter;
        // While travelling, the current location is space.
        currentLocation = ScLocationManager.SPACE_ID;
        nextLocation = nextLocID;
    }
    public bool HaveArrived(int todaysDate, int todaysQuarter) {
        // Arrival needs an exact date and quarter match. For a trip due on date 5, quarter 2, a
        // check at date 5, quarter 3 returns false, and later checks will not match either.
        if (nextLocation != ScLocationManager.SPACE_ID && arrivalDate == todaysDate && arrivalQuarter == todaysQuarter) {
            currentLocation = nextLocation;
            nextLocation = ScLocationManager.SPACE_ID;
            return true;
        }
        return false;
    }
}
