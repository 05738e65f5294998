/*
 * Asset describing one store listing: its store, department and set, and what it sells. It also
 * holds the purchase limit, the follow-up item, and location rules that PassLocationCheck applies
 * when sets are queried.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "STA/Store/New Store Item")]
public class ScStoreItemData : ScSaveIDData
{
    public Store store;
    public StoreDepartments storeDepartment;
    public ScStoreSetData storeSet;

    public bool ignoreMarkup;

    public bool waitDayToUnlock;

    public ScItemData itemForSale;
    public ScUpgradeData upgradeForSale;

    [Header("IF LIMITED PURCHASE, WILL UNLOCK NEXT ITEM WHEN LIMIT PURCHASED REACHED")]
    public ScStoreItemData unlockNewStoreItem;

    /// <summary>
    /// -1 is the unlimited marker tested throughout ScStoreItemSave.
    /// </summary>
    [Header("USE -1 FOR UNLIMITED PURCHASES")]
    public int limitedPurchase = -1;

    public bool inStoreAtStart = true;

    [Header("REQUIRED FOR PLANET SPECIFIC OBJECTS ONLY")]
    public ScLocationData activeAtLocation;
    public ScLocationData avoidLocation;


    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "storeItem_";
        return saveIDPrefix;
    }

    public bool PassLocationCheck(ScLocationData location)
    {
        // An avoid location overrides everything, so the item then passes everywhere except there.
        // Without one, grey-planet items also pass at the somewhere location. Otherwise an item
        // passes when it has no active location or the location matches.
        if(avoidLocation == null) {
            if(location.GetLocation() == Location.somewhere && activeAtLocation != null && activeAtLocation.GetLocation() == Location.greyPlanet) {
                return true;
            }

            return (activeAtLocation == null || location == activeAtLocation);
        } else {
            return (location != avoidLocation);
        }
    }
}
