/*
 * Fills the saved item slots of a pre-built storage bin with a configured starting set, but only
 * when storage data is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScPreBuiltState : MonoBehaviour
{
    [Header("Storage Bin")]
    [SerializeField] private ScItemData storageData;
    [SerializeField] private ScItemAmount[] itemsInBinAtStart;

    private ScBuildablesManager buildablesManager;

    private string buildingId;

    public void SetUpPreBuiltState(string buildingId)
    {
        if(storageData != null)
        {
            buildablesManager = ScGameManager.Instance.GetBuildablesManager();

            List<ScItemSave> tempList = buildablesManager.GetStorageBinItemList(buildingId, storageData).GetStorageBinList();

            // Slot i receives entry i of itemsInBinAtStart, so the bin's list must hold at least
            // as many slots as that array has entries.
            for (int i = 0; i < itemsInBinAtStart.Length; i++)
            {
                tempList[i].UpdateItem(itemsInBinAtStart[i].GetItemData(), itemsInBinAtStart[i].GetAmount());
            }
        }
    }
}
