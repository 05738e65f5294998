/*
 * Scene object showing one store item. SetUpItem links it to its saved item and register and picks
 * a sprite by department. Interaction first checks that the register is open. A missing item,
 * whether never set or cleared by SoldOutState, then yields the sold-out text; otherwise the
 * single-item buy window opens.
 */
using UnityEngine;


public class ScStoreItemObj : ScInteractable
{
    [SerializeField]
    private SpriteRenderer bodySpriteRenderer;
    [SerializeField]
    private bool useSoldOutSign;
    [SerializeField]
    private GameObject soldOutSign;
    [SerializeField]
    private Animator anim;

    private ScStoreRegister storeRegister;

    private ScStoreItemSave storeItem;


    public void SetUpItem(ScStoreItemSave storeItemToSet, ScStoreRegister storeRegisterToSet)
    {
        storeItem = storeItemToSet;
        storeRegister = storeRegisterToSet;

        // A null save means this slot has nothing to sell and starts sold out.
        if(storeItem == null) {
            SoldOutState();
            return;
        }

        soldOutSign.SetActive(false);

        // Upgrades use the upgrade image, customization items use their side sprite, and every
        // other department uses the item sprite.
        switch(storeItemToSet.storeItemData.storeDepartment) {
            case StoreDepartments.Upgrades:
                bodySpriteRenderer.sprite = storeItem.storeItemData.upgradeForSale.GetUpgradeImage();
                break;
            case StoreDepartments.Customization:
                bodySpriteRenderer.sprite = storeItem.storeItemData.itemForSale.customData.GetSideSprite();
                break;
            default:
                bodySpriteRenderer.sprite = storeItem.storeItemData.itemForSale.itemSprite;
                break;
        }
    }

    public override void InteractPrimary()
    {
        if(storeRegister.IsRegisterOpen()) {
            if(storeItem == null) {
                storeRegister.ItemSoldOutText();
            } else {
                ScUIManager.Instance.OpenStoreBuySingleItem(storeItem, this);
            }
        } else {
            storeRegister.RegisterClosedText();
        }
    }

    public void StoreItemPurchased()
    {
        // Switches to sold out only once the save reports the item unavailable, for example after
        // its purchase limit is reached.
        if(!storeItem.IsStoreItemAvailable()) {
            SoldOutState();
        }
    }

    public void SoldOutState()
    {
        bodySpriteRenderer.gameObject.SetActive(false);
        soldOutSign.SetActive(useSoldOutSign);
        anim.enabled = false;
        // Clearing the reference sends later interactions to the sold-out text.
        storeItem = null;
    }
}
