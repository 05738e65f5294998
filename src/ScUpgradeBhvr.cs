/*
 * Activates the scene object that matches how far this object's chain of upgrades has progressed.
 * Start caches the upgrade manager and calls SetUpUpgrade once. SetUpUpgrade asks the manager
 * about each upgrade and turns on one object from upgradeObjects for the completed level. It also
 * turns on at most one object from constructionObjs, for an upgrade still being built.
 */
using UnityEngine;

public class ScUpgradeBhvr : MonoBehaviour
{
    [SerializeField] ScUpgradeData[] upgradeData;
    [Header("1st G.O. should be a 'not upgraded' state.")]
    [SerializeField] GameObject[] upgradeObjects;
    [SerializeField] GameObject[] constructionObjs;
    ScUpgradeManager upgradeManager;

    // Start is called before the first frame update
    void Start()
    {
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        // Missing data only logs a warning. SetUpUpgrade still runs with completedIndex 0, so the
        // not-upgraded object is shown.
        if (upgradeData.Length < 1)
        {
            Debug.LogWarning("This game object is missing expansion data: " + gameObject.name);
        }
        SetUpUpgrade();
    }

    void SetUpUpgrade()
    {
        int completedIndex = 0;
        int inConstructionIndex = -1;
        // The scan runs backward, so the first completed upgrade found is the highest one. It adds
        // 1 because slot 0 is the not-upgraded state. Example: with three upgrades where index 1
        // is complete, completedIndex is 2. inConstructionIndex is overwritten as the loop
        // descends, so it ends at the lowest in-construction index above the completed one.
        for (int i = upgradeData.Length-1; i > -1; i--)
        {
            if (upgradeManager.IsUpgradeCompleted(upgradeData[i]))
            {
                completedIndex = i + 1;
                break;
            }
            else if (upgradeManager.IsUpgradeInConstruction(upgradeData[i]))
            {
                inConstructionIndex = i;
            }
        }

        // Only the slot at completedIndex stays active. If completedIndex is past the array's end,
        // every object is hidden.
        for (int i = 0; i < upgradeObjects.Length; i++)
        {
            if (i == completedIndex)
            {
                upgradeObjects[i].SetActive(true);
            }
            else
            {
                upgradeObjects[i].SetActive(false);
            }
        }

        // An inConstructionIndex of -1 hides every construction object.
        if (constructionObjs != null)
        {
            for (int i = 0; i < constructionObjs.Length; i++)
            {
                if (i == inConstructionIndex)
                {
                    constructionObjs[inConstructionIndex].SetActive(true);
                }
                else
                {
                    constructionObjs[i].SetActive(false);
                }
            }
        }
        
    }
}
