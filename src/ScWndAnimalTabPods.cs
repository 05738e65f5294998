/*
 * Pod picker tab. It lists every animal pod from the buildables manager in pooled boxes, marks the
 * animal's current pod, and shows the focused animal's portrait and species description. Boxes are
 * created only when there are more pods than boxes; they are never destroyed, and surplus boxes
 * are hidden. The first selection is the last picked box, then the first box, then the default.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndAnimalTabPods : ScWindowBhvrTab
{
    [SerializeField] private ScWndAnimalTabStatus animalTabStatus = null;
    [SerializeField] private Image animalImage = null;
    [SerializeField] private TMPro.TextMeshProUGUI animalSpecies = null;
    [SerializeField] private Transform podBoxesParent = null;
    [SerializeField] private GameObject podBoxPrefab = null;
    /// <summary>
    /// Pooled boxes are reused across openings in list order.
    /// </summary>
    private List<ScWndAnimalPodBox> podBoxes = new List<ScWndAnimalPodBox>();
    private ScBuildablesManager buildManager = null;

    public override void SetUpTabWindow()
    {
        buildManager = ScGameManager.Instance.GetBuildablesManager();
        base.SetUpTabWindow();
    }
    public override void ResetTabWindow()
    {
        base.ResetTabWindow();
        lastSelection = null;
    }
    public void PrepPodBoxes(ScAnimalPodSave currentPod)
    {
        Dictionary<string, ScAnimalPodSave> podDictionary = buildManager.GetAllAnimalPods();
        List<ScAnimalPodSave> newPodList = new List<ScAnimalPodSave>();
        // Box order follows the dictionary's value enumeration, not any sort.
        foreach(ScAnimalPodSave pod in podDictionary.Values)
        {
            newPodList.Add(pod);
        }
        
        // For example, 5 pods with 3 boxes creates 2 new boxes, while 2 pods with 3 boxes later
        // hides the third.
        while(newPodList.Count > podBoxes.Count)
        {
            CreatePodBox();
        }
        for(int p = 0; p < podBoxes.Count; p++)
        {
            if(newPodList.Count > p)
            {
                // Pods are matched by ID, not by reference, so currentPod must be non-null
                // whenever at least one pod exists.
                bool currentPodCheck = newPodList[p].GetAnimalPodID() == currentPod.GetAnimalPodID();
                podBoxes[p].UpdatePodBox(newPodList[p], currentPodCheck);
            }
            else
            {
                podBoxes[p].DisablePodBox();
            }
        }
    }
    public void CreatePodBox()
    {
        GameObject newPodObj = Instantiate(podBoxPrefab, podBoxesParent, false);
        ScWndAnimalPodBox newPod = newPodObj.GetComponent<ScWndAnimalPodBox>();
        // Each new box gets the status tab and this tab, so its click can request the transfer and
        // set lastSelection here.
        newPod.SetAnimalStausReference(animalTabStatus, this);
        podBoxes.Add(newPod);
    }
    public void SetAnimalInFocus(ScAnimalSave focusAnimal)
    {
        animalImage.sprite = focusAnimal.GetAnimalPortaitByStage();
        animalSpecies.text = focusAnimal.animalData.GetSpeciesDescriptionText();
    }
    public override ScSelectableUI GetFirstSelectionTab()
    {
        // The layout is rebuilt first so boxes created or re-enabled this frame have positions
        // before one is selected.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(podBoxesParent as RectTransform);
        if(lastSelection == null)
        {
            if(podBoxes.Count > 0)
                return podBoxes[0];
            else 
                return defaultFirstSelect;
        }
        else
            return lastSelection;
    }
    public void SetLastPodSelectable(ScSelectableUI podUIBox)
    {
        lastSelection = podUIBox;
    }
}
