/*
 * Describes one location-visit unlock as a Unity asset: the location it belongs to, the visit
 * count and completed quests it needs, and the quests, cinematics, emails, NPCs and walk schedules
 * it adds. PassVisitRequirements checks a visit count against the threshold and asks the tracker
 * save about each required quest. AddVisitUpdateContent passes every content array to the
 * ScContentUnlocker singleton and does not check requirements itself.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Location/New Location Visit Update")]
public class ScLocationVisitUpdate : ScSaveIDData {
    [SerializeField] private ScLocationData locationData;
    [Header("UNLOCK REQUIREMENTS")]
    [SerializeField] private int visitCount;
    [SerializeField] private ScQuestData[] questsMustBeCompleted;
    [Header("CONTENT TO ADD")]
    [SerializeField] private ScQuestData[] visitQuests;
    [SerializeField] private ScCinematicData[] visitCines;
    [SerializeField] private ScEmailData[] visitEmails;
    [SerializeField] private ScNPCData[] unlockNpcs;
    [SerializeField] private ScWalkSchedule[] changeWalkingSchedules;

    /// <summary>
    /// Besides returning the prefix, this stores it in the inherited saveIDPrefix field. For
    /// example, icePlanet gives "visitice_".
    /// </summary>
    public override string GetSaveIDPrefix() {
        string locationPrefix;
        switch (locationData.GetLocation()) {
            case Location.desertPlanet: locationPrefix = "desert_"; break;
            case Location.greyPlanet: locationPrefix = "grey_"; break;
            case Location.icePlanet: locationPrefix = "ice_"; break;
            case Location.lavaPlanet: locationPrefix = "lava_"; break;
            case Location.oceanPlanet: locationPrefix = "ocean_"; break;
            case Location.puffyPlanet: locationPrefix = "puffy_"; break;
            case Location.utopia: locationPrefix = "utopia_"; break;
            // Any location not listed here, including space itself, gets the "space_" prefix.
            default: locationPrefix = "space_"; break;
        }

        saveIDPrefix = "visit" + locationPrefix;
        return saveIDPrefix;
    }
    public int GetVisitCount() {
        return visitCount;
    }
    public bool PassVisitRequirements(int curVisitCount) {
        // The threshold is inclusive: with visitCount 3, a current count of 3 passes and 2 fails.
        if (curVisitCount < visitCount) {
            return false;
        }

        // A null or empty quest list means only the visit count matters. Otherwise the first
        // incomplete quest fails the check.
        if (questsMustBeCompleted != null && questsMustBeCompleted.Length > 0) {
            ScTrackerSave trackerSave = ScTrackerManager.Instance.GetTrackerSave();

            for (int index = 0; index < questsMustBeCompleted.Length; index++) {
                if (!trackerSave.IsQuestComplete(questsMustBeCompleted[index])) {
                    return false;
                }
            }
        }

        return true;
    }
    public void AddVisitUpdateContent() {
        // The debug name is set before the additions so that this batch is labelled with its
        // required visit count.
        ScContentUnlocker.Instance.SetDebugName("location visit update: " + visitCount);
        ScContentUnlocker.Instance.AddQuests(visitQuests);
        ScContentUnlocker.Instance.AddCines(visitCines);
        ScContentUnlocker.Instance.AddEmails(visitEmails);
        ScContentUnlocker.Instance.UnlockNPCs(unlockNpcs);
        ScContentUnlocker.Instance.ChangeWalkingSchedule(changeWalkingSchedules);
    }
}
