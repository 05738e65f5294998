/*
 * Pairs one NPC data asset with seven waypoint root transforms, one for each day of the week,
 * assigned in the Inspector. GetKeywaypointsForDate maps a day index onto those roots, with 0 as
 * Sunday through 6 as Saturday, so callers can pick the route for the current day.
 */
using UnityEngine;

[System.Serializable]
public class ScAStarFamilyKeyWaypoints
{
    [SerializeField]
    private ScNPCData familyData = null;
    [SerializeField]
    private Transform keyWaypointsSun = null;
    [SerializeField]
    private Transform keyWaypointsMon = null;
    [SerializeField]
    private Transform keyWaypointsTues = null;
    [SerializeField]
    private Transform keyWaypointsWed = null;
    [SerializeField]
    private Transform keyWaypointsThurs = null;
    [SerializeField]
    private Transform keyWaypointsFri = null;
    [SerializeField]
    private Transform keyWaypointsSat = null;

    //Get
    public ScNPCData GetFamilyData()
    {
        return familyData;
    }

    public Transform GetKeywaypointsForDate(int dayIndex)
    {
        switch (dayIndex)
        {
            // Any index outside 0 to 6, such as 7 or -1, logs a warning naming the family member
            // and falls back to the Sunday roots, so callers still get a transform.
            default:
                Debug.LogWarning("K: AStar key waypoints are missing for the npc family memeber: " + familyData.name + " for the day index of: " + dayIndex);
                return keyWaypointsSun;
            case 0:
                return keyWaypointsSun;
            case 1:
                return keyWaypointsMon;
            case 2:
                return keyWaypointsTues;
            case 3:
                return keyWaypointsWed;
            case 4:
                return keyWaypointsThurs;
            case 5:
                return keyWaypointsFri;
            case 6:
                return keyWaypointsSat;
        }
    }
}
