/*
 * Door that opens the away-ship window instead of loading a scene directly. It is triggered by
 * interaction, or by the player entering its zone while no scene is loading. It listens for
 * input-type changes to switch between a mouse click area and a gamepad click area, subscribing in
 * Start and unsubscribing in OnDisable. In the vehicle bay, a current location of Hermitage shows
 * a special failure text instead of the window.
 */
using UnityEngine;

public class ScDoorAwayShip : ScDoor
{
    [Header("AWAY SHIP OPTIONS")]
    [SerializeField] private BoxCollider2D gamepadClickArea = null;
    [SerializeField] private BoxCollider2D mouseClickArea = null;
    [SerializeField] private ScNPCTextSpecial shipFailSpecialText = null;

    private ScLocationManager locManager;

    protected override void OnDisable()
    {
        base.OnDisable();
        ScInputManager.Instance.ActiveInputChangeListeners -= SetShipTriggerZone;
    }

    protected override void Start()
    {
        base.Start();
        ScInputManager.Instance.ActiveInputChangeListeners += SetShipTriggerZone;
        // Applies the current input type at start rather than waiting for a change event.
        SetShipTriggerZone(ScInputManager.Instance.GetActiveInputType());
    }

    /// <summary>
    /// Used by listener and on Start.
    /// </summary>
    /// <param name="inputType"></param>
    public void SetShipTriggerZone(ActiveInputType inputType)
    {
        if (inputType == ActiveInputType.keyboardAndMouse)
        {
            mouseClickArea.enabled = true;
            gamepadClickArea.enabled = false;
        }
        else // For Keyboard and Gamepad
        {
            gamepadClickArea.enabled = true;
            mouseClickArea.enabled = false;
        }
    }

    public override void InteractPrimary()
    {
        // Only the door lock is checked here; the scene, friendship and timed checks in
        // CanDoorOpen are not applied.
        if (!IsDoorUnlocked()) // Door Locked status
        {
            return;
        }

        // The location manager is fetched on the first interaction and reused afterwards.
        if (locManager == null)
        {
            locManager = ScGameManager.Instance.GetLocationManager();
        }

        // doorName is taken from the object name.
        doorName = gameObject.name;

        if (sceneManager.GetActiveSceneName() == SceneName.RoomVehicleBay.ToString())
        {
            if (locManager.GetCurLocationSave().locationData.GetLocation() == Location.Hermitage)
            {
                ScUIManager.Instance.CreateTextBox(shipFailSpecialText.GetDialogue(), shipFailSpecialText.GetNPCData());
            }
            else
            {
                ScUIManager.Instance.OpenWindow(Window.awayShip);
            }
        }
        else
        {
            ScUIManager.Instance.OpenWindow(Window.awayShip);
        }
    }

    public override void ObjectEnterDoorZone(GameObject collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Entering the zone while a scene is loading does nothing.
            if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading))
            {
                InteractPrimary();
            }
        }
    }
}
