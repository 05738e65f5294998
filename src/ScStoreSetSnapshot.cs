/*
 * Serializable pairing of store set data with a list of item saves, which starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class ScStoreSetSnapshot
{
    public ScStoreSetData storeSetData;
    public List<ScStoreItemSave> storeItemsSnapshot = new List<ScStoreItemSave>();
}
