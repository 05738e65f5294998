/*
 * Runs the museum's cash register. The museum owner NPC opens and closes it through TryOpen and
 * TryClose, which also swap its sprite. The player's primary interaction either shows the closed
 * message or plays the collection manager's register text as a chain of text boxes. The chain
 * advances by subscribing NextRegisterText to the UI manager's text-completed event. When the list
 * runs out, it unsubscribes and opens the collections window unless every collection is complete,
 * while the active trigger collider follows the current input type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScMuseumRegister : ScInteractable
{
    [SerializeField]
    protected ScNPCData museumOwner;
    [SerializeField]
    private SpriteRenderer cashRegister;
    [SerializeField]
    private BoxCollider2D gamepadRegisterTrigger;
    [SerializeField]
    private PolygonCollider2D mouseRegisterTrigger;
    [SerializeField]
    private Sprite openRegisterSprite;
    [SerializeField]
    private Sprite closedRegisterSprite;


    private const string REGISTER_CLOSED_KEY = "store_register_closed";

    private int registerTextIndex;
    private bool registerOpen;

    private ScCollectionManager collectionManager;

    private List<ScGeneralText> registerText = new List<ScGeneralText>();
    
    /// <summary>
    /// True while NextRegisterText is attached to TextCompletedListeners. Repeated interactions
    /// therefore do not attach it twice, and OnDisable only removes a subscription that exists.
    /// </summary>
    private bool subscribeTextRegister;

    private void OnDisable()
    {
        ScInputManager.Instance.ActiveInputChangeListeners -= SetCashRegisterTriggerZone;
        if(subscribeTextRegister) {
            ScUIManager.Instance.TextCompletedListeners -= NextRegisterText;
            subscribeTextRegister = false;
        }
    }

    private void Start()
    {
        collectionManager = ScGameManager.Instance.GetCollectionManager();
        // Registers with the collection manager so that manager can reach this register.
        collectionManager.SetMuseumRegister(this);
        
        SetCashRegisterSprite();
        ScInputManager.Instance.ActiveInputChangeListeners += SetCashRegisterTriggerZone;

        // Applies the current input type once, since the listener only fires on later changes.
        SetCashRegisterTriggerZone(ScInputManager.Instance.GetActiveInputType());
    }

    public void TryOpen(ScNPCController npcController)
    {
        // Only the NPC whose data is the museum owner can change the register state, and the open
        // check skips redundant sprite updates.
        if(!registerOpen && npcController.GetNPCData() == museumOwner) {
            registerOpen = true;
            SetCashRegisterSprite();
        }
    }

    public void TryClose(ScNPCController npcController)
    {
        if(registerOpen && npcController.GetNPCData() == museumOwner) {
            registerOpen = false;
            SetCashRegisterSprite();
        }
    }

    public void RegisterClosedText()
    {
        ScUIManager.Instance.CreateTextBox(REGISTER_CLOSED_KEY);
    }

    public void SetCashRegisterSprite()
    {
        if(cashRegister) {
            if(registerOpen) {
                cashRegister.sprite = openRegisterSprite;
            } else {
                cashRegister.sprite = closedRegisterSprite;
            }
        }
    }

    public void SetCashRegisterTriggerZone(ActiveInputType activeInputType)
    {
        // Keyboard and mouse use the polygon trigger and every other input type uses the box
        // trigger, so exactly one of them is enabled.
        if(activeInputType == ActiveInputType.keyboardAndMouse) {
            mouseRegisterTrigger.enabled = true;
            gamepadRegisterTrigger.enabled = false;
        } else {
            gamepadRegisterTrigger.enabled = true;
            mouseRegisterTrigger.enabled = false;
        }
    }

    public override void InteractPrimary()
    {
        if(registerOpen) {
            // Starting at -1 makes the first NextRegisterText call show entry 0.
            registerTextIndex = -1;
            registerText = new List<ScGeneralText>();
            registerText = collectionManager.GetRegisterText();
            if(!subscribeTextRegister) {
                ScUIManager.Instance.TextCompletedListeners += NextRegisterText;
                subscribeTextRegister = true;
            }

            NextRegisterText();
        } else {
            ScUIManager.Instance.CreateTextBox(REGISTER_CLOSED_KEY);
        }
    }

    public void NextRegisterText()
    {
        // Example with two entries: the first two calls show index 0 and 1. The third call reaches
        // index 2, fails the count check and ends the chain.
        registerTextIndex++;
        if(registerText.Count > registerTextIndex) {
            ScUIManager.Instance.CreateTextBox(registerText[registerTextIndex], museumOwner);
        } else {
            ScUIManager.Instance.TextCompletedListeners -= NextRegisterText;
            subscribeTextRegister = false;
            if(!collectionManager.AllCollectionsComplete()) {
                OpenMuseumWindow();
            }
        }
    }

    public void OpenMuseumWindow()
    {
        ScUIManager.Instance.OpenWindow(Window.collections);
    }
}
