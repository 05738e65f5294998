/*
 * A consumable item asset that adds only how it is consumed. During item setup it points the
 * inherited consumeData reference at itself.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item Consumable")]
public class ScItemDataConsumable : ScItemData
{
    [Header("CONSUMABLE ONLY")]
    [SerializeField] ItemConsumeType consumeType;

    public ItemConsumeType GetItemConsumeType()
    {
        return consumeType;
    }

    protected override void SetUpItemDataClass()
    {
        consumeData = this;
        base.SetUpItemDataClass();
    }
}
