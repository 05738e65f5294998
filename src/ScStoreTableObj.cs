/*
 * A table in a store that fills its item display slots with the item saves the store manager
 * returns for this table's store set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScStoreTableObj : MonoBehaviour
{
    //TABLE SET REF
    [SerializeField] private ScStoreSetData storeSetForTable;
    [SerializeField] private ScStoreItemObj[] storeItemObjs;

    //INTERNAL REFERENCE
    private ScStoreManager storeManager;

    public void SetUpStoreTable(ScStoreCatelogSave storeCatelogSave, ScStoreRegister storeRegister)
    {
        //QUERY FOR EACH CATELOG
        storeManager = ScGameManager.Instance.GetStoreManager();

        List<ScStoreItemSave> storeItems = storeManager.QueryStoreSetList(storeCatelogSave, storeSetForTable);

        // Slots past the returned count receive null. For example, 4 slots and 2 items fill slots
        // 0 and 1 and pass null to slots 2 and 3. Items beyond the number of slots are not placed.
        for (int i = 0; i < storeItemObjs.Length; i++)
        {
            if (i < storeItems.Count)
            {
                //SUCCESSFUL SET UP
                storeItemObjs[i].SetUpItem(storeItems[i], storeRegister);
            }
            else
            {
                storeItemObjs[i].SetUpItem(null, storeRegister);
            }
        }
    }
}
