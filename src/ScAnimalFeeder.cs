/*
 * Sets up an animal pod's feeder when the scene starts. It reads the active pod save and shows
 * either the auto feeder or the manual feeder, depending on whether the building has the
 * auto-feeder upgrade. It then copies each saved feed flag onto the matching scene slot. Slots
 * call back into it to record feed in the save and to show a shared text box. AddFeedToSlot relies
 * on Start having assigned podSave.
 */
using UnityEngine;

public class ScAnimalFeeder : MonoBehaviour
{
    [SerializeField] private ScBuildingUpgradeData autoFeederUpgrade;

    [SerializeField] private GameObject autoFeeder;
    [SerializeField] private GameObject manualFeeder;

    [SerializeField] private ScAnimalFeederSlot[] feedSlots;

    [SerializeField] private string feederGenericTextKey;
    
    private ScAnimalPodSave podSave;
    private ScAnimalManager animalManager;
    
    private void Start()
    {
        // During a cinematic the whole setup is skipped, so podSave and animalManager stay unset
        // and both feeder objects keep their scene state.
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            return;
        }
        
        animalManager = ScGameManager.Instance.GetAnimalManager();
        podSave = animalManager.GetActivePodSave();

        ScItemData buildingSave = podSave.GetBuildingItemData();
        
        if (buildingSave.buildData.HasUpgrade(autoFeederUpgrade))
        {
            autoFeeder.SetActive(true);
            manualFeeder.SetActive(false);
        }
        else
        {
            autoFeeder.SetActive(false);
            manualFeeder.SetActive(true);
        }
        
        bool[] currentlyHasFeed = podSave.GetFeedSlots();

        // Slots are matched to save flags by index, so a count mismatch stops before any slot is
        // touched rather than reading past either array.
        if (currentlyHasFeed.Length != feedSlots.Length)
        {
            Debug.LogWarning("K: Pod save feed slots count is: " + currentlyHasFeed.Length + " but the feed slots in the scene do not match the count: " + feedSlots.Length);
            return;
        }

        for (int i = 0; i < feedSlots.Length; i++)
        {
            feedSlots[i].TurnOnFeed(currentlyHasFeed[i]);
        }
    }

    public void AddFeedToSlot(int index)
    {
        podSave.AddFeedToSlot(index);
    }
    
    public void DisplayFeederGenericText()
    {
        ScUIManager.Instance.CreateTextBox(feederGenericTextKey);
    }
}
