/*
 * One selectable entry in the xeno list, showing an animal's portrait, name, species and
 * friendship bar. Eggs get a fixed portrait, localized texts and an empty bar, while any stage
 * ordered before Egg hides the box. Clicking records the box as the list's last selection, hands
 * its save to the main window and switches that window to the status tab.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndAnimalBox : ScSelectableUI
{
    [SerializeField] private Image animalImage = null;
    [SerializeField] private TextMeshProUGUI animalNameText = null;
    [SerializeField] private TextMeshProUGUI animalSpeciesText = null;
    [SerializeField] private Image friendshipBarFill = null;
    [SerializeField] private Sprite eggPortrait = null;
    [SerializeField] private string eggNameKey = string.Empty;
    [SerializeField] private string eggSpeciesKey = string.Empty;
    private ScAnimalSave animalSave;
    private ScWndAnimal wndAnimal = null;
    private ScWndAnimalTabXenos animalTabList = null;

    public void SetMainWindowReference(ScWndAnimal wndAnimalMain, ScWndAnimalTabXenos animalTabListToSet)
    {
        wndAnimal = wndAnimalMain;
        animalTabList = animalTabListToSet;
    }
    public void UpdateAnimalBox(ScAnimalSave save)
    {
        animalSave = save;
        // Stages are compared by enum order: Egg shows placeholders, later stages show the animal,
        // and any earlier value hides the box.
        if(animalSave.GetAnimalLifeStage() == AnimalLifeStage.Egg)
        {
            animalImage.sprite = eggPortrait;
            animalNameText.text = ScLocalizationManager.Instance.GetUIText(eggNameKey).InterfaceText;
            animalSpeciesText.text = ScLocalizationManager.Instance.GetUIText(eggSpeciesKey).InterfaceText;
            friendshipBarFill.fillAmount = 0.0f;
            gameObject.SetActive(true);
        }
        else if (animalSave.GetAnimalLifeStage() > AnimalLifeStage.Egg)
        {
            animalImage.sprite = animalSave.GetAnimalPortaitByStage(); 
            animalNameText.text = animalSave.GetAnimalName();
            animalSpeciesText.text = animalSave.animalData.GetSpeciesNameText();
            // Unity clamps fillAmount to the range 0 to 1, so friendship above the species maximum
            // shows a full bar.
            friendshipBarFill.fillAmount = animalSave.GetFriendshipPoints() / animalSave.animalData.GetMaxFriendshipPoints();
            gameObject.SetActive(true);
        }
        else
        {
            DisableAnimalBox();
        }
    }
    public void DisableAnimalBox()
    {
        gameObject.SetActive(false);
    }
    public override void ClickAction()
    {
        // Recorded first so that returning to the list tab reselects this box.
        animalTabList.SetLastSelection(this);
        wndAnimal.SetAnimalSave(animalSave);
        wndAnimal.OpenAnimalTabStatus();
    }
}
