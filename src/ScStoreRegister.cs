/*
 * A store register object. It tracks whether the store owner NPC has opened it and swaps the
 * register sprite to match. It enables the mouse or the gamepad trigger collider for the active
 * input. When used, it shows the closed message or plays the owner's greeting and then opens the
 * store's window. Start registers with the store manager, gets the store's catalog save, hands it
 * to each store table, and sets the alert icon. The greeting reaches the window through a one-shot
 * subscription to the UI manager's text-completed event, which GreetingComplete removes.
 */
using UnityEngine;

public class ScStoreRegister : ScInteractable
{
    //STORE OBJECT REFERENCE
    [SerializeField]
    public Store store;

    //REGISTER WINDOW
    [SerializeField]
    private Window registerWindow;
    [SerializeField]
    private bool registerAlwaysOpen;

    //STORE GENERAL REFERENCES
    [SerializeField]
    protected ScNPCData storeOwner;
    /// <summary>
    /// Text keys passed to CreateTextBox for the sold-out and closed messages.
    /// </summary>
    private const string SOLD_OUT_KEY = "store_sold_out";
    private const string REGISTER_CLOSED_KEY = "store_register_closed";
    /// <summary>
    /// Joined with an underscore and store.ToString() in Start to form the owner's greeting
    /// dialogue key.
    /// </summary>
    private string registerStartKey = "RegisterStart";

    //REGISTER REFERENCES
    [SerializeField] private BoxCollider2D gamepadRegisterTrigger;
    [SerializeField] private PolygonCollider2D mouseRegisterTrigger;
    [SerializeField] private ScStoreTableObj[] storeTables;
    private ScGeneralText registerStart;
    /// <summary>
    /// Changed only by TryOpen and TryClose, and only when the NPC is this store's owner.
    /// </summary>
    private bool registerOpen;
    /// <summary>
    /// True while GreetingComplete is subscribed, so OnDisable can remove the handler if the
    /// greeting never finished.
    /// </summary>
    private bool subscribeText;

    //STORE NOTIFICATIONS
    [Header("OPTIONAL")]
    [SerializeField]
    private GameObject storeNotificationObj;

    //SPRITE REFERENCES FOR STORES
    [SerializeField]
    private SpriteRenderer cashRegister;
    [SerializeField]
    private Sprite openRegisterSprite;
    [SerializeField]
    private Sprite closedRegisterSprite;

    //INTERNAL CATALOG REFERENCE
    [HideInInspector]
    public ScStoreCatelogSave storeCatelog;

    //INTERNAL
    private ScStoreManager storeManager;

    public bool IsRegisterOpen()
    {
        return registerOpen;
    }

    private void OnDisable()
    {
        // The input handler is removed on every disable. Removing a delegate that is not attached
        // has no effect.
        ScInputManager.Instance.ActiveInputChangeListeners -= SetCashRegisterTriggerZone;

        if (subscribeText)
        {
            ScUIManager.Instance.TextCompletedListeners -= GreetingComplete;
            subscribeText = false;
        }
    }

    /// <summary>
    /// The order of these steps matters. storeManager must be set before the alert icon and the
    /// catalog lookup, and storeCatelog must be set before the tables receive it.
    /// </summary>
    private void Start()
    {
        //DATABASE CHECKS
        storeManager = ScGameManager.Instance.GetStoreManager();
        storeManager.SetUpLocalRegister(this);

        //INPUT CHECK
        ScInputManager.Instance.ActiveInputChangeListeners += SetCashRegisterTriggerZone;
        SetCashRegisterTriggerZone(ScInputManager.Instance.GetActiveInputType());

        //REGISTER INFO
        registerStart = storeOwner.GetDialogue(registerStartKey + "_" + store.ToString());

        //NOTIFIACTIONS
        SetAlertIconForStore();
        
        //CATALOGS
        storeCatelog = storeManager.GetStoreCatalogSave(store);
        
        // If storeTables is null, no tables are set up.
        if (storeTables != null)
        {
            for (int i = 0; i < storeTables.Length; i++)
            {
                storeTables[i].SetUpStoreTable(storeCatelog, this);
            }
        }

        //CASH REGISTER
        SetCashRegisterSprite();
    }

    /// <summary>
    /// Does nothing if the register is already open or the NPC's data is not this store's owner.
    /// Otherwise it opens the register and updates the sprite.
    /// </summary>
    public void TryOpen(ScNPCController npcController)
    {
        if (!registerOpen)
        {
            if (npcController.GetNPCData() == storeOwner)
            {
                registerOpen = true;
                SetCashRegisterSprite();
            }
        }
    }

    /// <summary>
    /// The mirror of TryOpen: only the owner can close an open register.
    /// </summary>
    public void TryClose(ScNPCController npcController)
    {
        if (registerOpen)
        {
            if (npcController.GetNPCData() == storeOwner)
            {
                registerOpen = false;
                SetCashRegisterSprite();
            }
        }
    }

    public void RegisterClosedText()
    {
        ScUIManager.Instance.CreateTextBox(REGISTER_CLOSED_KEY);
    }

    public void ItemSoldOutText()
    {
        ScUIManager.Instance.CreateTextBox(SOLD_OUT_KEY);
    }

    public void SetAlertIconForStore()
    {
        // The icon is optional. Its state comes from the store manager's alert flag for this
        // store.
        if (storeNotificationObj != null)
        {
            storeNotificationObj.SetActive(storeManager.IsStoreAlert(store));
        }
    }

    public void SetCashRegisterSprite()
    {
        // cashRegister is optional. Unity's implicit bool check also treats a destroyed renderer
        // as missing.
        if (cashRegister)
        {
            if (registerOpen)
            {
                cashRegister.sprite = openRegisterSprite;
            }
            else
            {
                cashRegister.sprite = closedRegisterSprite;
            }
        }
    }

    public void SetCashRegisterTriggerZone(ActiveInputType activeInputType)
    {
        // Exactly one trigger is enabled: the polygon for keyboard and mouse, and the box for
        // every other input type.
        if (activeInputType == ActiveInputType.keyboardAndMouse)
        {
            mouseRegisterTrigger.enabled = true;
            gamepadRegisterTrigger.enabled = false;
        }
        else
        {
            gamepadRegisterTrigger.enabled = true;
            mouseRegisterTrigger.enabled = false;
        }
    }

    public override void InteractPrimary()
    {
        // The window waits for the greeting text to complete. A closed register shows only the
        // closed message and never opens the window.
        if (registerOpen || registerAlwaysOpen)
        {
            ScUIManager.Instance.CreateTextBox(registerStart, storeOwner);
            ScUIManager.Instance.TextCompletedListeners += GreetingComplete;
            subscribeText = true;
        }
        else
        {
            ScUIManager.Instance.CreateTextBox(REGISTER_CLOSED_KEY);
        }
    }

    public void GreetingComplete()
    {
        // Unsubscribes first, so text boxes that complete later do not reopen the window.
        ScUIManager.Instance.TextCompletedListeners -= GreetingComplete;
        subscribeText = false;
        OpenRegisterWindow();
    }

    public void OpenRegisterWindow()
    {
        // storeBuy and upgrades open their lists filtered to this store, and any other window
        // value opens directly.
        switch (registerWindow)
        {
            case Window.storeBuy:
                ScUIManager.Instance.OpenStoreBuyList(store);
                break;
            case Window.upgrades:
                ScUIManager.Instance.OpenStoreUpgradesBuyList(store);
                break;
            default:
                ScUIManager.Instance.OpenWindow(registerWindow);
                break;
        }

        // Opening the window clears the catalog's store alert and then refreshes the icon.
        if (storeCatelog != null)
        {
            storeCatelog.SetStoreAlert(false);
        }

        SetAlertIconForStore();
    }
}
