/*
 * Store set asset holding a sort order, display flags, a UI text key, random roll settings and the
 * store items the set contains.
 */
using UnityEngine;
using Newtonsoft.Json;

[CreateAssetMenu(menuName = "STA/Store/New Store Set")]
public class ScStoreSetData : ScriptableObject
{
    //SERIALIZED VALUES
    [SerializeField] public int sortOrder;
    [SerializeField] bool includeInStoreList;
    [SerializeField] bool displayIfEmpty;

    //UI STRING KEY
    [SerializeField]
    public string stringKeyValue;

    //ROLL VALUES
    [SerializeField] public bool rndRollActive;
    [SerializeField] public int rndRollAmount;

    //STORE ITEM DATA
    [SerializeField] private ScStoreItemData[] storeItemsInSet;

    //ACCESORS
    public bool IncludeInStoreList()
    {
        return includeInStoreList;
    }

    public bool DisplaySetIfEmpty()
    {
        return displayIfEmpty;
    }

    public ScStoreItemData[] GetStoreItemsInSet()
    {
        return storeItemsInSet;
    }

    public string GetLocalizedUIString()
    {

        // Resolves stringKeyValue through the localization manager on every call. ScStoreSetSave
        // also uses the same key as the set's save key.
        return ScLocalizationManager.Instance.GetUIText(stringKeyValue).InterfaceText;
    }
}
