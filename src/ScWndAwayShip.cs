/*
 * Drives the shuttle travel window: the player picks a destination among the ship, the planet's
 * base camp and exploration checkpoints, sees a preview of it, and the matching scene loads once
 * the window has closed. On opening, the list tab sets the departure pad from the scene category
 * and the explore tab builds its checkpoint boxes. Buttons and boxes then call the Travel methods,
 * which fix the destination pad, pick a scene name and loading screen in SetScene and close the
 * window. AfterClosing changes scene only if SetScene chose one, and returning to the ship first
 * passes through a confirmation message box.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScWndAwayShip : ScWindowBhvr
{
    [Header("WND AWAY SHIP")]
    [SerializeField] private ScWndAwayShipTabList tabShipList;
    [SerializeField] private ScWndAwayShipTabExplore tabShipExplore;
    [SerializeField] private Image destinationImage;
    [SerializeField] private TextMeshProUGUI destinationText;
    [SerializeField] private GameObject beaconImage;
    [SerializeField] private Sprite mainShipIcon;

    /// <summary>
    /// Pads a shuttle can leave from or go to; the pair of departure and destination chooses the
    /// scene and loading screen in SetScene.
    /// </summary>
    private enum ShuttlePad { ship, baseCamp, explore, }

    /// <summary>
    /// Scene chosen by SetScene; cleared on each opening so that closing without choosing anything
    /// loads nothing.
    /// </summary>
    private string nextScene;
    private const string SHIP_DOOR_NAME = "AwayShip";
    private const string RETURN_SHIP_KEY = "confirm_return_ship";

    private ScSceneManager sceneManager;
    private ScLocationManager locManager;
    private ScAudioManager audioManager;
    private ScLocationSave locationSave;
    private SceneCategory sceneType;

    private ShuttlePad shuttleDeparture;
    private ShuttlePad shuttleDestination;

    /// <summary>
    /// Set when the return-to-ship box is confirmed; SetFirstSelection then starts the trip instead
    /// of restoring focus.
    /// </summary>
    private bool returnToShipOnClose;
    private bool subscribeOptions; // subscribed to options selected

    /// <summary>
    /// Drops the message-box listener if the window is disabled while the confirmation is still
    /// pending, so a later answer is not routed here.
    /// </summary>
    private void OnDisable()
    {
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= TravelToShipConfirmation;
            subscribeOptions = false;
        }
    }

    public override void SetUpWindow()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        locManager = ScGameManager.Instance.GetLocationManager();
        audioManager = ScGameManager.Instance.GetAudioManager();

        tabShipList.SetUpTabWindow();
        tabShipExplore.SetUpTabWindow();
        base.SetUpWindow();
    }

    public override void BeforeOpening()
    {
        nextScene = null;
        returnToShipOnClose = false;

        // locationSave must be set before SetUpLocationOptions, because the departure setters it
        // calls redraw the preview from locationSave.
        locationSave = locManager.GetCurLocationSave();
        tabShipList.SetUpLocationOptions();

        // Outside an exploration scene the map level is reset to 0 before the current level is
        // read for the checkpoint boxes.
        if (ScGameManager.Instance.GetSceneController().GetSceneType() != SceneCategory.explorePlanet)
            locManager.SetMapLevel(0);
        int curExploreIndex = locManager.GetCurrentPlanetMapLevel();
        tabShipExplore.SetUpExploreCheckpoints(locationSave, curExploreIndex);

        OpenTabLocationList();
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        if (windowOpen)
        {
            // When the return was confirmed, the trip replaces normal focus handling; SetScene
            // then closes the window.
            if (returnToShipOnClose)
            {
                ExecuteReturnToShip();
            }
            else
            {
                // Focus goes to the first selectable of whichever tab is active, falling back to
                // the window default when neither tab is shown.
                ScSelectableUI selectable = defaultFirstSelect;
                if (this.tabShipList.gameObject.activeSelf)
                {
                    selectable = tabShipList.GetFirstSelectionTab();
                }
                else if (this.tabShipExplore.gameObject.activeSelf)
                {
                    selectable = tabShipExplore.GetFirstSelectionTab();
                }
                ScInputManager.Instance.SetSelectable(selectable);
                base.SetFirstSelection();
            }
        }
    }

    public void OpenTabLocationList()
    {
        tabShipExplore.gameObject.SetActive(false);
        tabShipList.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void OpenTabExplore()
    {
        tabShipList.gameObject.SetActive(false);
        tabShipExplore.gameObject.SetActive(true);
        SetFirstSelection();
    }

    /// <summary>
    /// Each departure setter also previews a default destination: from the ship it shows the base
    /// camp, and from the base camp or an exploration area it shows the ship.
    /// </summary>
    public void SetShuttleDepartureShip()
    {
        shuttleDeparture = ShuttlePad.ship;
        RolloverImageBaseCamp();
    }

    public void SetShuttleDepartureBaseCamp()
    {
        shuttleDeparture = ShuttlePad.baseCamp;
        RolloverImageShip();
    }

    public void SetShuttleDepartureExplore()
    {
        shuttleDeparture = ShuttlePad.explore;
        RolloverImageShip();
    }

    /// <summary>
    /// Subscribes before creating the box so the answer reaches TravelToShipConfirmation;
    /// subscribeOptions records the subscription for OnDisable.
    /// </summary>
    public void TravelToShip()
    {
        ScUIManager.Instance.OptionSelectedListeners += TravelToShipConfirmation;
        subscribeOptions = true;
        ScUIManager.Instance.CreateMessageBox(RETURN_SHIP_KEY);
    }

    /// <summary>
    /// Unsubscribes on any answer so the handler fires once; only option value 2 marks the return,
    /// and other values leave the window as it was.
    /// </summary>
    public void TravelToShipConfirmation(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= TravelToShipConfirmation;
        subscribeOptions = false;
        
        if (optionSelected == 2)
        {
            returnToShipOnClose = true;
        }
    }

    private void ExecuteReturnToShip()
    {
        shuttleDestination = ShuttlePad.ship;
        SetScene();
    }

    public void TravelToBaseCamp()
    {
        shuttleDestination = ShuttlePad.baseCamp;
        SetScene();
    }

    /// <summary>
    /// The map level is set before SetScene because, for an explore destination,
    /// SetPlanetDestination asks locManager for the planet map's next scene.
    /// </summary>
    public void TravelToCheckpoint(int index)
    {
        locManager.SetMapLevel(index);
        shuttleDestination = ShuttlePad.explore;
        SetScene();
    }

    public void RolloverImageShip()
    {
        destinationImage.sprite = mainShipIcon;
        beaconImage.SetActive(false);
        destinationText.text = ScPlayerStats.Instance.GetCustomName(CustomNames.Ship);
    }

    public void RolloverImageBaseCamp()
    {
        destinationImage.sprite = locationSave.GetLocationSprite();
        beaconImage.SetActive(false);
        destinationText.text = locationSave.GetLocationName();
    }

    public void RolloverImageExplore()
    {
        destinationImage.sprite = locationSave.locationData.GetLocationExploreSprite();
        beaconImage.SetActive(true);
        destinationText.text = locationSave.GetLocationName();
    }

    /// <summary>
    /// A ship destination takes priority over any departure and resets the map level to 0.
    /// Otherwise the departure picks the loading screen: leaving the ship uses ShuttleIn plus an
    /// audio reset and a notification, while leaving base camp or exploration uses only
    /// ShuttleExplore. For example, going from exploration to base camp sets the camp scene, map
    /// level 0 and ShuttleExplore.
    /// </summary>
    public void SetScene()
    {
        if (shuttleDestination == ShuttlePad.ship)
        {
            nextScene = SceneName.RoomVehicleBay.ToString();
            locManager.SetMapLevel(0);
            sceneManager.SetLoadingScreen(LoadingScreens.ShuttleOut);
            audioManager.ResetTrackPosition();
            ScNotificationManager.Instance.AddLocationNotification();
        }
        else if (shuttleDeparture == ShuttlePad.ship)
        {
            SetPlanetDestination();
            sceneManager.SetLoadingScreen(LoadingScreens.ShuttleIn);
            audioManager.ResetTrackPosition();
            ScNotificationManager.Instance.AddLocationNotification();
        }
        else if (shuttleDeparture == ShuttlePad.explore || shuttleDeparture == ShuttlePad.baseCamp)
        {
            SetPlanetDestination();
            sceneManager.SetLoadingScreen(LoadingScreens.ShuttleExplore);
        }
        CloseSelf();
    }

    /// <summary>
    /// Base camp uses the location's own scene and map level 0; any other destination takes its
    /// scene from locManager's planet map.
    /// </summary>
    private void SetPlanetDestination()
    {
        if (shuttleDestination == ShuttlePad.baseCamp)
        {
            nextScene = locationSave.locationData.GetSceneName();
            locManager.SetMapLevel(0);
        }
        else
        {
            nextScene = locManager.GetPlanetMapNextScene();
        }
    }

    /// <summary>
    /// Going back from the explore tab returns to the location list; only from the list does it
    /// close the window.
    /// </summary>
    public override void GoBackOrClose()
    {
        if (tabShipExplore.gameObject.activeSelf)
        {
            OpenTabLocationList();
        }
        else
        {
            base.GoBackOrClose();
        }
    }

    public override void AfterClosing()
    {
        if (nextScene != null && nextScene != string.Empty) // Only travel if button was pressed
        {
            sceneManager.SetNewScene(nextScene, SHIP_DOOR_NAME);
        }

        base.AfterClosing();
    }
}
