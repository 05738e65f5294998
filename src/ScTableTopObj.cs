/*
 * Base class for objects placed in a table-top slot. Setup stores the save and the slot, plays the
 * placement animation only for new objects, takes the slot's sort order, and then runs the
 * subclass hook. Secondary interaction and hover are handed on to the owning slot.
 */
using UnityEngine;
using UnityEngine.Rendering;

public abstract class ScTableTopObj : ScInteractable
{
    [Header("TABLE TOP OBJ")]
    [SerializeField] Animator animator = null;
    [SerializeField] SortingGroup sortGroup = null;

    protected ScTableTopSlot tableTopSlot;
    protected ScTableTopSave tableTopSave;

    public abstract void SetUpTableTopType();
    public abstract void RemoveTableTopTypeExtras();

    public void SetUpTableTopObj(ScTableTopSave tableTopSaveToSet, ScTableTopSlot activeSlot, bool newObj)
    {
        tableTopSave = tableTopSaveToSet;
        tableTopSlot = activeSlot;

        // Loaded objects are set up without the placement animation.
        if(newObj == true)
        {
            animator.SetTrigger("isPlaced");
        }

        sortGroup.sortingOrder = activeSlot.GetSortOrder();

        SetUpTableTopType();
    }

    public override void InteractSecondary()
    {
        tableTopSlot.InteractSecondary();
    }

    public override void InteractableHover(bool active)
    {
        tableTopSlot.InteractableHover(active);

    }
}
