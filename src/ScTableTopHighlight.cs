/*
 * Shows a box and a preview of the equipped item over a hovered table-top slot. It listens for
 * equip changes from ScPlayerEquippedManager from Start until OnDisable. From each change it
 * caches whether the equipped item may go on tables, along with the item's saveID.
 * TableItemHighlight compares those cached values with the slot's item to choose enabled or
 * disabled sprites and colours.
 */
using UnityEngine;

public class ScTableTopHighlight : MonoBehaviour
{
    [SerializeField] private SpriteRenderer tableTopBox;
    [SerializeField] private SpriteRenderer tableTopSupport;
    [SerializeField] private Sprite tableTopEnabled;
    [SerializeField] private Sprite tableTopDisabled;

    [SerializeField] private Color supportBoxEnabled;
    [SerializeField] private Color supportBoxDisabled;

    private bool equipItemPass;
    /// <summary>
    /// Empty means nothing is equipped; hovering compares this with the slot's item ID.
    /// </summary>
    private string equipItemId = string.Empty;

    private bool subscribeToEquip;

    private void OnDisable()
    {
        if (subscribeToEquip)
        {
            ScPlayerEquippedManager.Instance.EquipChangeListeners -= SetUpTableTopHighlight;
            subscribeToEquip = false;
        }
    }

    private void Start()
    {
        if (!subscribeToEquip)
        {
            ScPlayerEquippedManager.Instance.EquipChangeListeners += SetUpTableTopHighlight;
            subscribeToEquip = true;
        }
        // Applies the current equip state at once instead of waiting for the first change event.
        SetUpTableTopHighlight(ScPlayerEquippedManager.Instance.GetEquipItem());
    }

    public void SetUpTableTopHighlight(ScItemSave equipItem)
    {
        if (equipItem == null || equipItem.item == null)
        {
            tableTopSupport.sprite = null;
            // Empty hands count as allowed, so hovering can still show the enabled box.
            equipItemPass = true;
            equipItemId = string.Empty;
        }
        else
        {
            if (equipItem.item.isTool)
            {
                // Tools get no preview sprite; any other item shows its own sprite on the support.
                tableTopSupport.sprite = null;
            }
            else
            {
                tableTopSupport.sprite = equipItem.item.itemSprite;
            }
            equipItemPass = equipItem.item.canPutOnTables;
            equipItemId = equipItem.item.saveID;
        }
    }

    public void TableItemHighlight(bool active, ScTableTopSlot decorTableItem, string tableItemId)
    {
        if (active)
        {
            transform.position = decorTableItem.transform.position;
            if (!equipItemPass)
            {
                TableTopBoxEnabled(false);
                TableTopSupportColor(false);
            }
            else
            {
                // An allowed item shows fully enabled over an empty slot or a slot holding the
                // same item. Empty hands over an occupied slot enable the box but tint the support
                // as disabled. A different item over an occupied slot shows both as disabled.
                if (tableItemId == string.Empty || equipItemId == tableItemId)
                {
                    TableTopBoxEnabled(true);
                    TableTopSupportColor(true);
                }
                else if (equipItemId == string.Empty)
                {
                    TableTopBoxEnabled(true);
                    TableTopSupportColor(false);
                }
                else
                {
                    TableTopBoxEnabled(false);
                    TableTopSupportColor(false);
                }
            }
            tableTopBox.gameObject.SetActive(true);
            return;
        }

        // Turning the highlight off only hides the box; the position and sprites stay for the next
        // hover.
        tableTopBox.gameObject.SetActive(false);
    }

    private void TableTopBoxEnabled(bool enabled)
    {
        if (enabled)
        {
            tableTopBox.sprite = tableTopEnabled;
        }
        else
        {
            tableTopBox.sprite = tableTopDisabled;
        }
    }

    private void TableTopSupportColor(bool enabled)
    {
        if(enabled)
        {
            tableTopSupport.color = supportBoxEnabled;
        }
        else
        {
            tableTopSupport.color = supportBoxDisabled;
        }
    }
}
