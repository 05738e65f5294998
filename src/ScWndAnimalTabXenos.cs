/*
 * List tab showing the animals in the active pod, one pooled box each. Boxes are created only when
 * there are more animals than boxes, and surplus boxes are hidden. Each new box receives the main
 * window and this tab, so a click can open the status tab and set this tab's last selection.
 * Resetting the tab also returns the scroll view to its start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScWndAnimalTabXenos : ScWindowBhvrTab
{
    [SerializeField] private ScWndAnimal wndAnimal = null;
    [SerializeField] private Transform animalBoxesParent = null;
    [SerializeField] private GameObject animalBoxPrefab = null;
    [SerializeField] private ScScrollSmart scrollSmart;
    private List<ScWndAnimalBox> animalBoxes = new List<ScWndAnimalBox>();
    private ScAnimalPodSave activePodSave;
    private ScAnimalManager animalManager = null;
    public override void SetUpTabWindow()
    {
        animalManager = ScGameManager.Instance.GetAnimalManager();
        base.SetUpTabWindow();
    }
    public override void ResetTabWindow()
    {
        base.ResetTabWindow();
        scrollSmart.ResetScrollPosition();
    }
    public void SetUpAnimalList()
    {
        activePodSave = animalManager.GetActivePodSave();
        // The array length decides how many boxes are filled; for example, 4 animals with 6 boxes
        // updates four and hides two. Filled boxes still hide themselves for stages before Egg.
        ScAnimalSave[] animalsForDisplay = activePodSave.GetAnimalsInPod();
        while(animalsForDisplay.Length > animalBoxes.Count)
        {
            CreateAnimalBox();
        }
        for(int i = 0; i < animalBoxes.Count; i++)
        {
            if(animalsForDisplay.Length > i)
            {
                animalBoxes[i].UpdateAnimalBox(animalsForDisplay[i]);
            }
            else
            {
                animalBoxes[i].DisableAnimalBox();
            }
        }
    }
    public void CreateAnimalBox()
    {
        GameObject newAnimalBoxObj = Instantiate(animalBoxPrefab, animalBoxesParent, false);
        ScWndAnimalBox newAnimalBox = newAnimalBoxObj.GetComponent<ScWndAnimalBox>();
        newAnimalBox.SetMainWindowReference(wndAnimal, this);
        animalBoxes.Add(newAnimalBox);
    }
    public override ScSelectableUI GetFirstSelectionTab()
    {
        // The layout is forced first so boxes created or shown this frame are positioned before
        // selection.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(animalBoxesParent as RectTransform);
        ScSelectableUI first = defaultFirstSelect;
        // The last clicked box wins, then the first box, then the default selection.
        if(lastSelection != null)
        {
            first = lastSelection;
        }
        else if(animalBoxes.Count > 0)
        {
            first = animalBoxes[0];
        }
        return first;
    }
}
