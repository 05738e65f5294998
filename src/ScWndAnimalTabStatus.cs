/*
 * Status tab for one animal. It fills portrait, name, species, friendship, pod, sell value and
 * attitude, and for eggs uses placeholders and disables the buttons. Move opens the pods tab.
 * Rename stores the animal and closes the main window, which opens the rename window afterwards.
 * Sell and transfer subscribe a handler to the UI manager's option event and open a confirmation
 * box. Each handler unsubscribes itself when it runs, and two flags let OnDisable drop any handler
 * still waiting. On option 2 the animal is copied or sold, the window is flagged to close, and the
 * animal's save is reset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndAnimalTabStatus : ScWindowBhvrTab
{
    [SerializeField] private Image animalImage = null;
    [SerializeField] private TextMeshProUGUI animalName = null;
    [SerializeField] private TextMeshProUGUI animalSpecies = null;
    [SerializeField] private TextMeshProUGUI speciesDescription = null;
    [SerializeField] private Image friendshipFill = null;
    [SerializeField] private Image housingImage = null;
    [SerializeField] private TextMeshProUGUI podName = null;
    [SerializeField] private TextMeshProUGUI creditValue = null;
    [SerializeField] private TextMeshProUGUI attitudeStatus = null;
    [SerializeField] private ScWndAnimal wndAnimal = null;
    [SerializeField] private ScSelectableUI btnRename = null;
    [SerializeField] private ScSelectableUI btnSell = null;
    [SerializeField] private ScSelectableUI btnMove = null;
    [SerializeField] private string transferConfirmKey = string.Empty;
    [SerializeField] private string sellAnimalConfirmKey = string.Empty;
    [SerializeField] private Sprite eggPortrait = null;
    [SerializeField] private string eggNameKey = string.Empty;
    [SerializeField] private string eggSpeciesKey = string.Empty;
    [SerializeField] private string eggStatusKey = string.Empty;
    private ScAnimalSave animalSave;
    private ScAnimalPodSave podSave;
    /// <summary>
    /// The pod chosen in the pods tab, held until the transfer confirmation answers.
    /// </summary>
    private ScAnimalPodSave transferPodSave;
    /// <summary>
    /// The main window reads this after it closes.
    /// </summary>
    private ScAnimalSave renameXeno;
    /// <summary>
    /// This flag and the one below are true while the matching handler is subscribed, so OnDisable
    /// can remove only what was added.
    /// </summary>
    private bool subscribeTransferOptions = false;
    private bool subscribeSellOptions = false;


    public ScAnimalSave GetXenoToRename()
    {
        return renameXeno;
    }
    private void OnDisable()
    {
        if(subscribeTransferOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmTransfer;
            subscribeTransferOptions = false;
        }
        if(subscribeSellOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmSell;
            subscribeSellOptions = false;
        }
    }
    public override void ResetTabWindow()
    {
        base.ResetTabWindow();
        lastSelection = null;
        // Cleared so a rename requested in an earlier opening is not repeated when the window next
        // closes.
        renameXeno = null;
    }
    
    public void UpdateAnimalStatus(ScAnimalPodSave podSaveToSet, ScAnimalSave animalSaveToSet)
    {
        podSave = podSaveToSet;
        animalSave = animalSaveToSet;
        // Only Egg is tested here; every other stage, including any ordered before Egg, gets the
        // full animal view.
        if(animalSave.GetAnimalLifeStage() == AnimalLifeStage.Egg)
        {
            UpdateActiveEgg();
        }
        else
        {
            UpdateActiveAnimal();
        }
    }
    private void UpdateActiveEgg()
    {
        animalImage.sprite = eggPortrait;
        animalName.text = ScLocalizationManager.Instance.GetUIText(eggNameKey).InterfaceText;
        animalSpecies.text = ScLocalizationManager.Instance.GetUIText(eggSpeciesKey).InterfaceText;
        speciesDescription.text = string.Empty;
        friendshipFill.fillAmount = 0.0f;
        housingImage.sprite = podSave.GetBuildingItemData().itemSprite;
        podName.text = podSave.GetPodName();
        attitudeStatus.text = ScLocalizationManager.Instance.GetUIText(eggStatusKey).InterfaceText;
        // Eggs show a zero sell value and all three buttons disabled, so they cannot be moved,
        // sold or renamed.
        creditValue.text = 0.ToString();
        btnMove.SetDisabledState(true);
        btnSell.SetDisabledState(true);
        btnRename.SetDisabledState(true);
    }
    private void UpdateActiveAnimal()
    {
        animalImage.sprite = animalSave.GetAnimalPortaitByStage();
        animalName.text = animalSave.GetAnimalName();
        animalSpecies.text = animalSave.animalData.GetSpeciesNameText();
        speciesDescription.text = animalSave.animalData.GetSpeciesDescriptionText();
        friendshipFill.fillAmount = animalSave.GetFriendshipPoints() / animalSave.animalData.GetMaxFriendshipPoints();
        housingImage.sprite = podSave.GetBuildingItemData().itemSprite;
        podName.text = podSave.GetPodName();
        // Any attitude other than Sad or Stressed shows the happy text.
        switch(animalSave.GetAttitudeStatus())
        {
            case AnimalStatus.Sad:
                attitudeStatus.text = ScLocalizationManager.Instance.GetUIText("xeno_status_sad").InterfaceText;
                break;
            case AnimalStatus.Stressed:
                attitudeStatus.text = ScLocalizationManager.Instance.GetUIText("xeno_status_stressed").InterfaceText;
                break;
            default:
                attitudeStatus.text = ScLocalizationManager.Instance.GetUIText("xeno_status_happy").InterfaceText;
                break;            
        }
        creditValue.text = animalSave.GetAnimalSellValue().ToString();
        btnMove.SetDisabledState(false);
        btnSell.SetDisabledState(false);
        btnRename.SetDisabledState(false);
    }
    
    public override ScSelectableUI GetFirstSelectionTab()
    {
        if(lastSelection == null)
        {
            return defaultFirstSelect;
        }
        else
        {
            return lastSelection;
        }
    }
    public void MovePods()
    {
        wndAnimal.OpenAnimalTabPods();
        // OpenAnimalTabPods has already made its selection, so this only affects the return to
        // this tab, where Move is reselected.
        lastSelection = btnMove;
    }
    public void RenameXeno()
    {
        renameXeno = animalSave;
        // The main window's AfterClosing reads renameXeno and opens the rename window.
        wndAnimal.CloseSelf();
    }
    public void SellAnimal()
    {
        // The handler stays subscribed until the next option event, which ConfirmSell answers by
        // unsubscribing itself.
        ScUIManager.Instance.OptionSelectedListeners += ConfirmSell;
        subscribeSellOptions = true;
        lastSelection = btnSell;
        ScUIManager.Instance.CreateMessageBox(sellAnimalConfirmKey);
    }
    public void TransferToPod(ScAnimalPodSave newPodSave)
    {
        ScUIManager.Instance.OptionSelectedListeners += ConfirmTransfer;
        subscribeTransferOptions = true;
        transferPodSave = newPodSave;
        ScUIManager.Instance.CreateMessageBox(transferConfirmKey);
    }
    public void ConfirmTransfer(int optionSelected)
    {
        // Unsubscribing comes first, so any answer, confirming or not, ends the wait.
        ScUIManager.Instance.OptionSelectedListeners -= ConfirmTransfer;
        subscribeTransferOptions = false;
        // Option 2 is the only value treated as confirmation; any other answer keeps the animal
        // where it is.
        if (optionSelected == 2)
        {
            // The window is flagged before the reset, so the next SetFirstSelection closes it
            // rather than selecting a tab showing the reset animal.
            wndAnimal.CloseAfterOverlay();
            // The copy is taken from animalSave before ResetAnimalSave runs on it.
            transferPodSave.CopyAnimal(animalSave);
            RemoveAnimalFromCurrentPod();
        }
    }
    public void ConfirmSell(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= ConfirmSell;
        subscribeSellOptions = false;
        if (optionSelected == 2)
        {
            wndAnimal.CloseAfterOverlay();
            // The credits use the sell value read before the save is reset.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, animalSave.GetAnimalSellValue());
            RemoveAnimalFromCurrentPod();
        }
    }
    public void RemoveAnimalFromCurrentPod()
    {
        // The animal's scene object, if one exists, is destroyed along with the reset of its save.
        if(animalSave.animalBhvr != null)
        {
            Destroy(animalSave.animalBhvr.gameObject);
        }
        animalSave.ResetAnimalSave();
    }
}
