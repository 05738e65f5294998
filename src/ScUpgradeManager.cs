using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one ScUpgradeSave per upgrade in upgradeDatabase, keyed by saveID. It also tracks which
/// bought upgrades are still waiting on their construction days.
/// </summary>
public class ScUpgradeManager : MonoBehaviour, IManager
{
    [SerializeField]
    private ScSaveIDDatabase upgradeDatabase;

    [SerializeField]
    private ScUpgradeData masterBedroomUpgrade;

    private Dictionary<string, ScUpgradeSave> upgradesSaveDict = new Dictionary<string, ScUpgradeSave>(); //One save per upgrade in the database, saved as json when the game is saved.
    private List<ScUpgradeSave> inConstructionList = new List<ScUpgradeSave>(); //Upgrades bought that are waiting for their construction days to pass.

    private ScStoreManager storeManager;

    #region Getters
    public Dictionary<string, ScUpgradeSave> GetUpgradesSaveDict()
    {
        return upgradesSaveDict;
    }

    public List<ScUpgradeSave> GetInConstructUpgrdList()
    {
        return inConstructionList;
    }

    /// <summary>
    /// Throws KeyNotFoundException if the upgrade's saveID was not in upgradeDatabase when
    /// SetUpManager ran.
    /// </summary>
    public ScUpgradeSave GetUpgradeSave(ScUpgradeData upgrade)
    {
        return upgradesSaveDict[upgrade.saveID];
    }

    public ScUpgradeSave GetUpgradeSaveByDataID(string upgradeID)
    {
        return upgradesSaveDict[upgradeID];
    }

    public bool IsUpgradeCompleted(ScUpgradeData upgrade)
    {
        return GetUpgradeSave(upgrade).IsUpgraded();
    }

    public bool IsUpgradeInConstruction(ScUpgradeData upgrade)
    {
        return GetUpgradeSave(upgrade).InConstruction();
    }

    public bool HasMasterBedroom()
    {
        return IsUpgradeCompleted(masterBedroomUpgrade);
    }
    #endregion

    #region On Load & Save
    /// <summary>
    /// Must run before loading or buying, because it fills the dictionary and storeManager. Every
    /// database entry has to be a ScUpgradeData, or the cast throws. A repeated saveID makes Add
    /// throw.
    /// </summary>
    public void SetUpManager()
    {
        storeManager = ScGameManager.Instance.GetStoreManager();

        List<ScSaveIDData> allData = upgradeDatabase.GetAllData();
        for (int i = 0; i < allData.Count; i++)
        {
            ScUpgradeData upgrade = (ScUpgradeData)allData[i];
            upgrade.BuildText();
            upgradesSaveDict.Add(upgrade.saveID, new ScUpgradeSave(upgrade));
        }
    }

    //The saves set up for every upgrade stay the same objects (others keep a reference to them), they take the state that was saved.
    public IEnumerator LoadUpgradesSave(ScPlayerSave saveData)
    {
        Dictionary<string, ScUpgradeSave> loadedSaves = saveData.GetUpgradesSaveDict();
        // A fresh list, so constructions from whatever was loaded before do not carry over.
        inConstructionList = new List<ScUpgradeSave>();

        // Only IDs from the database are visited, so saved entries for upgrades no longer in the
        // database are ignored.
        foreach (string upgradeID in upgradesSaveDict.Keys)
        {
            ScUpgradeSave upgradeSave = upgradesSaveDict[upgradeID];

            //An upgrade added to the game after this save was made keeps its new save
            if (loadedSaves.ContainsKey(upgradeID))
            {
                upgradeSave.LoadUpgradeSave(loadedSaves[upgradeID]);

                if (upgradeSave.InConstruction())
                {
                    inConstructionList.Add(upgradeSave);
                }
            }
        }

        // All the work happens in the first step; the yield only lets this run as a coroutine.
        yield return null;
    }
    #endregion

    #region Construction
    //Bought at the store, construction starts and counts down with the days.
    public void PurchaseUpgrade(ScUpgradeData upgradeBought)
    {
        ScUpgradeSave upgradeSave = GetUpgradeSave(upgradeBought);
        upgradeSave.StartConstruction();
        inConstructionList.Add(upgradeSave);

        //An upgrade without construction days is finished when it is bought.
        RemoveCompletedConsruction();
    }

    /// <summary>
    /// Every construction is advanced first and the finished ones are removed afterwards. Example:
    /// 3 days left and 5 days passed gives 0, so it completes in this same call.
    /// </summary>
    public IEnumerator AdvanceDayUpgrades(int daysPassed)
    {
        for (int i = 0; i < inConstructionList.Count; i++)
        {
            AddConstructionDay(inConstructionList[i], daysPassed);
        }

        RemoveCompletedConsruction();

        yield return null;
    }

    public void AddConstructionDay(ScUpgradeSave upgradeSave, int daysPassed)
    {
        upgradeSave.AdvanceConstruction(daysPassed);
    }

    /// <summary>
    /// Finished saves are collected first and removed in a second loop, because removing inside the
    /// first loop would shift indexes and skip entries.
    /// </summary>
    public void RemoveCompletedConsruction()
    {
        List<ScUpgradeSave> completedUpgrades = new List<ScUpgradeSave>();

        for (int i = 0; i < inConstructionList.Count; i++)
        {
            if (inConstructionList[i].IsConstructionFinished())
            {
                completedUpgrades.Add(inConstructionList[i]);
            }
        }

        for (int i = 0; i < completedUpgrades.Count; i++)
        {
            inConstructionList.Remove(completedUpgrades[i]);
            CompleteUpgrade(completedUpgrades[i]);
        }
    }

    /// <summary>
    /// Marks the save upgraded, then activates each store item it unlocks (none if the array is
    /// empty), then unlocks the data itself.
    /// </summary>
    private void CompleteUpgrade(ScUpgradeSave upgradeSave)
    {
        upgradeSave.CompleteUpgrade();

        ScStoreItemData[] storeItemsToUnlock = upgradeSave.upgradeData.GetStoreItemsToUnlock();
        for (int i = 0; i < storeItemsToUnlock.Length; i++)
        {
            storeManager.ActivateStoreItem(storeItemsToUnlock[i]);
        }

        upgradeSave.upgradeData.Unlock();
    }
    #endregion
}
