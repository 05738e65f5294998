/*
 * A craft recipe item asset. It holds the kind of crafting, the item the recipe makes, the
 * material amounts it takes and whether the recipe is known from the start.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item Craft Recipe")]
public class ScItemDataCraft : ScItemData
{
    [Header("CRAFT RECIPE ONLY")]
    [SerializeField] CraftType craftType;
    [SerializeField] ScItemData itemCreated;
    [SerializeField] ScItemAmount[] craftMaterials;
    [SerializeField] bool unlockAtStart;

    public CraftType GetCraftType()
    {
        return craftType;
    }

    public ScItemData GetItemCreated()
    {
        return itemCreated;
    }

    public ScItemAmount[] GetCraftMaterials()
    {
        // Returns the serialized array itself rather than a copy, so changes to its elements
        // change the recipe asset.
        return craftMaterials;
    }

    public bool UnlockAtStart()
    {
        return unlockAtStart;
    }

    protected override void SetUpItemDataClass()
    {
        craftData = this;
        base.SetUpItemDataClass();
    }
}
