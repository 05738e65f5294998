/*
 * Serializable inspector list of the items a collection needs, returned as the stored array.
 */
using UnityEngine;

[System.Serializable]
public class ScCollectionItems
{
    [SerializeField] private ScItemData[] itemsForCollection = null;
    public ScItemData[] GetItemToCollect() {  return itemsForCollection; }
}
