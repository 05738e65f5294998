/*
 * Window listing the courtship options of the NPC that the NPC manager returns for courting, using
 * a pool of option rows that only grows. Choosing an option stores a cinematic and closes the
 * window. The cinematic is added to the save list only after closing, and BeforeOpening clears it,
 * so a window closed without a choice adds nothing. SetUpWindow must run before BeforeOpening,
 * which uses the NPC manager it caches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCourtshipSelection : ScWindowBhvr
{
    [SerializeField] private GameObject courtshipBoxPrefab;
    [SerializeField] private Transform courtshipBoxParent;
    [SerializeField] private Image courtshipImage;

    private List<ScWndCourtshipBox> courtshipOptionBoxes = new List<ScWndCourtshipBox>();

    // Start Date Vars
    private ScCinematicData courtshipCine;
    private ScCinematicManager cineManager;
    private ScNPCManager npcManager;
    private ScNPCSave npcForCourting;

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        cineManager = ScGameManager.Instance.GetCinematicManager();
        npcManager = ScGameManager.Instance.GetNPCManager();
    }

    public override void BeforeOpening()
    {
        base.BeforeOpening();
        courtshipCine = null;
        npcForCourting = npcManager.GetNPCToCourt();
        ScCourtshipData[] npcCourtshipOptions = npcForCourting.npcData.GetCourtshipOptions();

        // Grows the pool to the option count; rows past the count are hidden by passing null, so
        // reopening for an NPC with fewer options reuses existing rows.
        while(courtshipOptionBoxes.Count < npcCourtshipOptions.Length) {
            CreateDateOptionBox();
        }
        for(int i = 0; i < courtshipOptionBoxes.Count; i++) {
            if(i < npcCourtshipOptions.Length) {
                courtshipOptionBoxes[i].SetUpCourtshipOptions(npcCourtshipOptions[i], this);
            }else {
                courtshipOptionBoxes[i].SetUpCourtshipOptions(null, this);
            }
        }
        if(courtshipOptionBoxes.Count > 0)
            courtshipOptionBoxes[0].RolloverCourtshipOption();
    }

    public override void SetFirstSelection()
    {
        // Rebuilds the layout first so newly created or reactivated rows have positions before
        // navigation selects one.
        LayoutRebuilder.ForceRebuildLayoutImmediate(courtshipBoxParent as RectTransform);
        if(courtshipOptionBoxes.Count > 0) {
            ScInputManager.Instance.SetSelectable(courtshipOptionBoxes[0]);
        }else {
            ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        }
        base.SetFirstSelection();
    }

    public void CreateDateOptionBox() {
        GameObject newDateOB = GameObject.Instantiate(courtshipBoxPrefab);
        newDateOB.transform.SetParent(courtshipBoxParent.transform, false);
        ScWndCourtshipBox newDateOBScript = newDateOB.GetComponent<ScWndCourtshipBox>();

        courtshipOptionBoxes.Add(newDateOBScript);
    }

    public void StartCourtship(ScCourtshipData dateData) {
        // The cinematic chosen depends on how many courtships this NPC already has.
        courtshipCine = dateData.GetCourtshipCineDate(npcForCourting.GetCourtshipCount());
        ScGameManager.Instance.GetUIManager().CloseWindow();
    }

    public void CancelDate() {
        npcManager.CourtshipComplete(); // Wont do anything but insures we stop the NPC
    }

    public void UpdateCourtshipDetails(ScCourtshipData dateData) {
        courtshipImage.sprite = dateData.GetCourtshipSprite();
    }

    public override void AfterClosing()
    {
        if(courtshipCine != null) {
            cineManager.AddCinematicToSaveList(courtshipCine);
        }
    }
}
