/*
 * Display slot for one museum item. At start it asks the collection manager whether the item has
 * been donated, then shows either the item's sprite or an empty placeholder. Interacting with a
 * donated item shows its museum text, or the manager's fallback text when none exists.
 */
using UnityEngine;

public class ScMuseumItemObj : ScInteractable
{
    [SerializeField]
    private ScCollectionMiniData miniCollection;
    [SerializeField]
    private ScItemData itemData;
    [SerializeField]
    private SpriteRenderer bodySpriteRenderer;
    [SerializeField]
    private BoxCollider2D interactCollider;
    [SerializeField]
    private GameObject emptyPlace;
    [SerializeField]
    private Animator anim;

    private bool isUnlocked;
    private ScCollectionManager collectionManager;


    #region On Load

    public void Start()
    {
        // With no itemData set, isUnlocked stays false and the slot shows as empty.
        if (itemData != null)
        {
            collectionManager = ScGameManager.Instance.GetCollectionManager();
            isUnlocked = collectionManager.ItemHasBeenDonated(miniCollection.saveID, itemData);
        }

        SetUpMuseumItem();
    }

    public void SetUpMuseumItem()
    {
        if (isUnlocked)
        {
            bodySpriteRenderer.sprite = itemData.itemSprite;
            bodySpriteRenderer.gameObject.SetActive(true);
            emptyPlace.SetActive(false);
        }
        else
        {
            // Disabling the collider stops interaction with an empty slot, and the animator is
            // turned off while the sprite is hidden.
            interactCollider.enabled = false;
            bodySpriteRenderer.gameObject.SetActive(false);
            anim.enabled = false;
            emptyPlace.SetActive(true);
        }
    }
    #endregion

    #region On Interact

    public override void InteractPrimary()
    {
        if (isUnlocked)
        {
            // Get the dialog for the item...
            ScGeneralText itemDialog = miniCollection.GetMuseumItemText(itemData);

            // If there is none, show the "unknown" dialog instead.
            if (itemDialog == null)
            {
                itemDialog = collectionManager.GetHermySingleItemDetailsUnknown();
            }

            // Show dialog.
            ScUIManager.Instance.CreateTextBoxWithNPCLookup(itemDialog, "npc_12");
        }
    }
}
#endregion
