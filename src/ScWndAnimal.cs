/*
 * Main animal window holding three tabs: the xenos in the active pod, one animal's status, and a
 * pod picker for moving that animal. The Open methods enable one tab and disable the other two.
 * Opening resets all tabs and refreshes the list, then starts on the status tab if SetAnimalSave
 * preset an animal, and on the list otherwise. Each tab switch re-runs SetFirstSelection to focus
 * the active tab's selection. Going back steps from pods to status to list, then closes.
 */
using UnityEngine;

public class ScWndAnimal : ScWindowBhvr
{
    [Header("WND ANIMALS")]
    [SerializeField] private ScWndAnimalTabXenos animalTabXenos = null;
    [SerializeField] private ScWndAnimalTabStatus animalTabStatus = null;
    [SerializeField] private ScWndAnimalTabPods animalTabPods = null;
    private ScAnimalPodSave activePodSave;
    private ScAnimalSave activeAnimalSave;
    private ScAnimalManager animalManager;
    /// <summary>
    /// The status tab sets this after a confirmed transfer or sale. The next SetFirstSelection call
    /// then closes the window instead of selecting anything.
    /// </summary>
    private bool closeAfterOverlayCloses = false;

    public override void SetUpWindow()
    {
       base.SetUpWindow();
        animalManager = ScGameManager.Instance.GetAnimalManager();
        animalTabXenos.SetUpTabWindow();
        animalTabStatus.SetUpTabWindow();
        animalTabPods.SetUpTabWindow();
    }
    public void SetAnimalSave(ScAnimalSave animalSave)
    {
        activeAnimalSave = animalSave;
    }
    public override void BeforeOpening()
    {
        closeAfterOverlayCloses = false;
        animalTabXenos.ResetTabWindow();
        animalTabStatus.ResetTabWindow();
        animalTabPods.ResetTabWindow();
        // The pod is read before a tab opens because OpenAnimalTabStatus passes it to the status
        // tab.
        activePodSave = animalManager.GetActivePodSave();
        animalTabXenos.SetUpAnimalList();
        if(activeAnimalSave != null)
            OpenAnimalTabStatus();
        else
            OpenAnimalTabXenos();
        base.BeforeOpening();
    }
    public override void SetFirstSelection()
    {
        if (closeAfterOverlayCloses)
        {
            CloseSelf();
            return;
        }
        // Tab switches call this unconditionally, so selection is applied only once windowOpen is
        // set.
        if (windowOpen)
        {
            ScSelectableUI select = defaultFirstSelect;
            if(animalTabXenos.gameObject.activeSelf)
                select = animalTabXenos.GetFirstSelectionTab();
            else if (animalTabStatus.gameObject.activeSelf)
                select = animalTabStatus.GetFirstSelectionTab();
            else
                select = animalTabPods.GetFirstSelectionTab();
            ScInputManager.Instance.SetSelectable(select);
            base.SetFirstSelection();
        }
    }
    public override void GoBackOrClose()
    {
        if(animalTabPods.gameObject.activeSelf)
            OpenAnimalTabStatus();
        else if(animalTabStatus.gameObject.activeSelf)
            OpenAnimalTabXenos();
        else    
            base.GoBackOrClose();
    }
    public void OpenAnimalTabXenos()
    {
        animalTabStatus.gameObject.SetActive(false);
        animalTabPods.gameObject.SetActive(false);
        animalTabXenos.gameObject.SetActive(true);
        SetFirstSelection();
    }
    public void OpenAnimalTabStatus()
    {
        animalTabXenos.gameObject.SetActive(false);
        animalTabPods.gameObject.SetActive(false);
        animalTabStatus.UpdateAnimalStatus(activePodSave, activeAnimalSave);
        animalTabStatus.gameObject.SetActive(true);
        SetFirstSelection();
    }
    public void OpenAnimalTabPods()
    {
        animalTabStatus.gameObject.SetActive(false);
        animalTabXenos.gameObject.SetActive(false);
        animalTabPods.PrepPodBoxes(activePodSave);
        animalTabPods.SetAnimalInFocus(activeAnimalSave);
        animalTabPods.gameObject.SetActive(true);
        SetFirstSelection();
    }
    public void CloseAfterOverlay()
    {
        closeAfterOverlayCloses = true;
    }
    public override void AfterClosing()
    {
        base.AfterClosing();
        // Cleared so the next opening starts on the list unless SetAnimalSave is called again.
        activeAnimalSave = null;
        // The status tab's RenameXeno records the animal and closes this window, so the rename
        // window opens only after closing.
        if(animalTabStatus.GetXenoToRename() != null)
            ScUIManager.Instance.OpenRenameXeno(animalTabStatus.GetXenoToRename());
    }
}
