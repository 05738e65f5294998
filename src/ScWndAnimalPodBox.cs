/*
 * A selectable entry in the pod picker. The pod the animal already lives in shows a current marker
 * and is disabled. Any other pod shows its free spaces and is disabled when it has none. Selecting
 * asks the status tab to confirm a transfer into this pod and records the box as the pods tab's
 * last selection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndAnimalPodBox : ScSelectableUI
{
    [Header("WND ANIMAL POD BOX")]
    [SerializeField] private TextMeshProUGUI podNameText = null;
    [SerializeField] private Image podImage = null;
    [SerializeField] private GameObject spacesObj = null;
    [SerializeField] private TextMeshProUGUI spacesText = null;
    [SerializeField] private GameObject currentPodObj = null;
    private ScAnimalPodSave podSave = null;
    private ScWndAnimalTabStatus animalTabStatus = null;
    private ScWndAnimalTabPods animalTabPods = null;

    public void SetAnimalStausReference(ScWndAnimalTabStatus animalTabStatusToSet, ScWndAnimalTabPods animalTabPodsToSet)
    {
        animalTabStatus = animalTabStatusToSet;
        animalTabPods = animalTabPodsToSet;
    }
    public void UpdatePodBox(ScAnimalPodSave podSaveForBox, bool currentPod)
    {
        podSave = podSaveForBox;
        podNameText.text = podSave.GetPodName();
        podImage.sprite = podSave.GetBuildingItemData().itemSprite;
        if(currentPod)
        {
            spacesObj.SetActive(false);
            currentPodObj.SetActive(true);
            PodAvailable(false);
        }
        else
        {
            spacesObj.SetActive(true);
            currentPodObj.SetActive(false);
            int spacesAvailable = podSave.GetSpacesAvailable();
            spacesText.text = spacesAvailable.ToString();
            // A pod with 0 free spaces shows 0 and is disabled; for example, one with 3 stays
            // selectable.
            PodAvailable(spacesAvailable > 0);
        }
        gameObject.SetActive(true);
    }
    public void DisablePodBox()
    {
        gameObject.SetActive(false);
    }
    private void PodAvailable(bool isAvail)
    {
        SetDisabledState(!isAvail);
    }
    public override void ClickAction()
    {
        SelectPod();
    }
    public void SelectPod()
    {
        // The transfer call only opens a confirmation message; the move happens later, and only if
        // the player confirms.
        animalTabStatus.TransferToPod(podSave);
        animalTabPods.SetLastPodSelectable(this);
    }
}
