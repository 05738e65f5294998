/*
 * An exploration stage with a ceiling value and an unlock email. It becomes available once every
 * listed quest is complete in the tracker save.
 */
using UnityEngine;

[System.Serializable]
public class ScPlanetExploreChain {
    [SerializeField] private int explorationCeiling;
    [SerializeField] private ScEmailData explorationUnlockedEmail;
    [SerializeField] private ScQuestData[] questsMustBeComplete;

    


    public int GetExploreCeiling() {
        return explorationCeiling;
    }
    public ScEmailData GetExploreEmail() {
        return explorationUnlockedEmail;
    }
    public bool PassChainRequirements() {
        // A null or empty list passes. Otherwise the first incomplete quest fails the check.
        if (questsMustBeComplete != null && questsMustBeComplete.Length > 0) {
            ScTrackerSave trackerSave = ScTrackerManager.Instance.GetTrackerSave();

            for (int index = 0; index < questsMustBeComplete.Length; index++) {
                if (!trackerSave.IsQuestComplete(questsMustBeComplete[index])) {
                    return false;
                }
            }
        }

        return true;
    }
}
