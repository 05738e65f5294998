/*
 * Fills each table-top slot from the saved table items, matching them by saved table index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScTableTopLayout : MonoBehaviour
{
    [SerializeField] private ScTableTopSlot[] tableItems;

    public void SetUpTableTopItems(List<ScTableTopSave> itemsOnTable, ScDecorTableSave tableSave)
    {
        if(itemsOnTable.Count > tableItems.Length)
        {
            Debug.LogWarning($"K: More items are saved on the table than there are slots for. Need to drop the additional items.");
        }

        for(int i = 0; i < tableItems.Length; ++i)
        {
            // A save whose index has no slot is never placed. A slot with no save gets null and is
            // reset.
            tableItems[i].SetUpTableTopSlot(i, GetMatchingItemSave(i, itemsOnTable));
        }
    }

    public ScTableTopSave GetMatchingItemSave(int curIndex, List<ScTableTopSave> itemsOnTable)
    {
        // Linear search, so when two saves share an index the first one wins.
        for(int i = 0; i < itemsOnTable.Count; ++i)
        {
            if (curIndex == itemsOnTable[i].GetTableIndex())
            {
                return itemsOnTable[i];
            }
        }

        return null;
    }

    public ScTableTopSlot[] GetAllTableItems()
    {
        return tableItems;
    }
}
