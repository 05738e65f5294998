/*
 * Seats the player at a chair point, shows a confirmation text box, and opens the navigation
 * window if the player picks option 2. SitMode moves the player and sets the sitting state once
 * per sit. The option listener on the UI manager is removed in CaptainControls or OnDisable, and
 * the subscribed flag records whether it is registered. Update watches the player controller's
 * motion flag every frame and stands the player at the stand point as soon as it turns true.
 */
using UnityEngine;

public class ScCaptainsChair : ScInteractable
{
    [SerializeField] private Transform playerSitPoint = null;
    [SerializeField] private Transform playerStandPoint = null;
    [SerializeField] private string menuConfirmation = null;
    [SerializeField] private GameObject forgroundChairArm = null;

    private ScPlayerController playerController;
    /// <summary>
    /// True while CaptainControls is registered on OptionSelectedListeners, so OnDisable removes it
    /// only when it was added.
    /// </summary>
    private bool subscribed;
    private bool playerInChair;

    private void OnDisable()
    {
        if (subscribed)
        {
            ScUIManager.Instance.OptionSelectedListeners -= CaptainControls;
            subscribed = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        playerController = ScGameManager.Instance.GetPlayerController();
    }

    private void Update()
    {
        // playerInChair is cleared before GetOutOfChair, so the stand-up runs once per sit.
        if (playerInChair && playerController.isMotion)
        {
            playerInChair = false;
            GetOutOfChair();
        }
    }

    public override void InteractPrimary()
    {
        SitMode(true);
    }

    /// <summary>
    /// With openMenu false the player is seated with no prompt; calling again while seated skips
    /// repositioning but can still open the menu.
    /// </summary>
    public void SitMode(bool openMenu)
    {
        if (!playerInChair)
        {
            playerController.SetPosition(playerSitPoint.position);
            playerController.SetAnimFocusToDirection(1, 0);
            playerController.SetPlayerState(PlayerState.SitCaptain);
            forgroundChairArm.SetActive(true);

            playerInChair = true;
        }

        if (openMenu)
        {
            ScUIManager.Instance.CreateTextBox(menuConfirmation);
            ScUIManager.Instance.OptionSelectedListeners += CaptainControls;
            subscribed = true;
        }
    }

    private void GetOutOfChair()
    {
        playerController.SetPosition(playerStandPoint.position);
        playerController.SetAnimFocusToDirection(1, 0);
        playerController.SetPlayerState(PlayerState.General);
        forgroundChairArm.SetActive(false);
    }

    // Subscribed in SitMode...
    public void CaptainControls(int optionSelected)
    {
        // Unsubscribes on any option, so a later text box's choice does not reach this chair.
        ScUIManager.Instance.OptionSelectedListeners -= CaptainControls;
        subscribed = false;

        if (optionSelected == 2)
        {
            ScUIManager.Instance.OpenWindow(Window.navigation);
        }
    }
}
