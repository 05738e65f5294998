/*
 * Lets the player recall the spaceboard to this station. Start subscribes a one-shot setup to the
 * scene manager's before-curtain-up event. Setup registers the station with the tracker and
 * enables the recall trigger only while the board is away. Interacting opens a text box, and
 * choosing option 2 either resets and repositions the board object already in this scene or resets
 * the board and spawns a new one. Flags record which listeners are attached so OnDisable removes
 * only those.
 */
using UnityEngine;

public class ScSpaceboardStation : ScInteractable
{
    [SerializeField]    private BoxCollider2D triggerRecallBox;
    [SerializeField]    private ScObjectSpawner objectSpawner;
    [SerializeField]    private GameObject vfxPoof;
    [SerializeField]    private ScSoundData sfxRecallBoard;
    [SerializeField]    private AudioSource localRecallBoard;
    [SerializeField]    private string recallKey;

    private ScSceneManager sceneManager;
    private ScPlayerController playerController;
    private ScSpaceboardTracker spaceboardTracker;
    private bool subscribeToOptions;
    private bool subscribeCurtainUp;

    /// <summary>
    /// Also clears the tracker's station reference, so the tracker stops enabling this disabled
    /// station's trigger.
    /// </summary>
    private void OnDisable()
    {
        if (subscribeToOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= RecallConfirm;
            subscribeToOptions = false;
        }

        if (subscribeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= SetUpStation;
            subscribeCurtainUp = false;
        }

        if (spaceboardTracker != null)
        {
            spaceboardTracker.SetSpaceboardStationObj(null);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        sceneManager.BeforeCurtainUpListeners += SetUpStation;
        subscribeCurtainUp = true;
    }

    public void SetUpStation()
    {
        // Unsubscribing here makes setup run once even if the event fires again.
        sceneManager.BeforeCurtainUpListeners -= SetUpStation;
        subscribeCurtainUp = false;

        playerController = ScGameManager.Instance.GetPlayerController();
        spaceboardTracker = playerController.GetSpaceboardTracker();
        spaceboardTracker.SetSpaceboardStationObj(this);
        RecallTriggerZone(!playerController.IsSpaceboardAtStation());

        sfxRecallBoard.SetUpLocalSound(localRecallBoard);
    }

    public void RecallTriggerZone(bool enable)
    {
        triggerRecallBox.enabled = enable;
    }

    public override void InteractPrimary()
    {
        AskToRecall();
    }

    private void AskToRecall()
    {
        // The listener is attached only while the question is open; RecallConfirm detaches it
        // before acting, so one answer is handled.
        ScUIManager.Instance.OptionSelectedListeners += RecallConfirm;
        subscribeToOptions = true;
        ScUIManager.Instance.CreateTextBox(recallKey);
    }

    public void RecallConfirm(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= RecallConfirm;       
        subscribeToOptions = false;

        if (optionSelected == 2)
        {
            RecallSpacebord();
        }
    }

    private void RecallSpacebord()
    {
        vfxPoof.SetActive(true);
        localRecallBoard.Play();

        // In the same scene the existing board object is set up again from the tracker; otherwise
        // a new board object is spawned for this scene.
        if (spaceboardTracker.GetCurrentScene() == (ScGameManager.Instance.GetSceneManager().GetActiveSceneName()))            
        {
            playerController.ResetSpaceboard();
            ScSpaceboard spaceboard = spaceboardTracker.GetSpaceboardObj();
            if (spaceboard != null)
            {
                spaceboard.SetUpSpaceboard(spaceboardTracker);
            }
            else
            {
                Debug.LogWarning("K: You are recalling a spaceboard that is in the current scene but the spaceboard object can not be found to move it.");
            }
        }
        else
        {
            playerController.ResetSpaceboard();
            objectSpawner.CreateSpaceboardObj(playerController.GetSpaceboardTracker());
        }

        // The board is now at the station, so the trigger stays off until the player boards again.
        RecallTriggerZone(false);
    }
}
