using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This is the main hologram window.
/// </summary>
public class ScWndHoloSim: ScWindowBhvr
{
    [SerializeField] private GameObject programBoxPrefab; //holds the prefab for the programboxes on the left-side of the window. 
    [SerializeField] private Transform programBoxParent = default; //holds the parent transform to which we parent new instances for windowbox.
    [SerializeField] private Image holoImage = default; //holds the image of the "program".
    [SerializeField] private ScSoundData sfxRunProgram = default;

    List<ScWndHoloSimBox> holoSimOptions = new List<ScWndHoloSimBox>(); //holds all of the holosim program items.

    private ScHoloSimSave holoSave;
    /// <summary>
    /// Spawn point name passed along with the target scene when a program runs.
    /// </summary>
    private string holoConsoleDoorName = "HoloSimSpawnPoint";
    private string sceneTarget = string.Empty;
    private ScSceneManager sceneManager;
    private ScHoloSimManager holoSimManager;

    /// <summary>
    /// Set up the window by adding all of its holo sim programs that will gradually appear.
    /// </summary>
    public override void SetUpWindow()
    {
        base.SetUpWindow();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        holoSimManager = ScGameManager.Instance.GetHoloSimManager();

        var allItems = holoSimManager.GetHoloSimulationPrograms();
        // One box per program, in the order the manager returns them. Boxes are created once and
        // reused on every opening.
        for (int i = 0; i < allItems.Count; i++)
        {
            var newWndBoxGO = Instantiate(programBoxPrefab);
            newWndBoxGO.transform.SetParent(programBoxParent.transform, false);   //parent to the correct parent, make sure to set false so uses local positioning
            var holoBoxWindow = newWndBoxGO.GetComponent<ScWndHoloSimBox>();
            holoBoxWindow.SetUpProgramBox(this, allItems[i]);  
            holoSimOptions.Add(holoBoxWindow);
        }
    }

    /// <summary>
    /// This refreshes the window as needed.
    /// </summary>
    public override void BeforeOpening()
    {
        holoSave = holoSimManager.GetHoloSimSave();
        // Cleared so that closing the window without running a program loads nothing in
        // AfterClosing.
        sceneTarget = string.Empty;
        var actualScene = sceneManager.GetActiveSceneName();
        // Walks backwards, and UpdateHoloSimDetails runs for each enabled entry. The image
        // therefore ends on the lowest-index enabled program, the same one SetFirstSelection
        // picks.
        for (var i = holoSimOptions.Count - 1; i >= 0; i--)
        {
            // An entry is shown only if its program is unlocked and its scene, as a string,
            // differs from the active scene name.
            var holoData = holoSimOptions[i].GetProgramData();

            //If the device isn't unlocked, disable the entry
            //If the device is the current location, disable the entry

            if (holoSave.IsHoloSimProgramUnlocked(holoData.saveID) &&
                actualScene != holoData.holoSimData.GetProgramScene().ToString())
            {
                holoSimOptions[i].HoloSimProgramActive(true, holoSave.IsHoloSimProgramNew(holoData.saveID));
                UpdateHoloSimDetails(holoData);
            }
            else 
            {
                holoSimOptions[i].HoloSimProgramActive(false, false);
            }
        }
        base.BeforeOpening();
    }

    /// <summary>
    /// This sets up the first selection in the holosim window.
    /// </summary>
    public override void SetFirstSelection()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(programBoxParent as RectTransform); //force rebuild cus bad ts is fine.
        
        //Set first default selection to the first active board as starter.
        for (var i = 0; i < holoSimOptions.Count; i++)
        {
            // If no entry is active, nothing is selected here.
            if (!holoSimOptions[i].gameObject.activeSelf) continue;
            ScInputManager.Instance.SetSelectable(holoSimOptions[i]);
            break;
        }

        base.SetFirstSelection();
    }

    /// <summary>
    /// This is called in the ScWndHoloSimBox, because that's what selects the item.
    /// </summary>
    /// <param name="holoData"></param>
    public void RunProgram(ScItemData holoData)
    {
        // The scene only loads in AfterClosing, so closing the window is what triggers it.
        sceneTarget = holoData.holoSimData.GetProgramScene().ToString();
        ScGameManager.Instance.GetUIManager().CloseWindow();
    }
    
    /// <summary>
    /// This is for updating a program as new.
    /// </summary>
    /// <param name="holoData"></param>
    public void UpdateHoloSimDetails(ScItemData holoData)
    {
        holoImage.sprite = holoData.holoSimData.GetProgramSprite();
    }

    /// <summary>
    /// This is for when a user selects something with a star on it, so the star can disappear and the user can see the NEW status.
    /// </summary>
    /// <param name="holoProgItem"></param>
    public void UserSeen(ScItemData holoProgItem)
    {
        holoSave.MarkHoloSimProgramAsSeen(holoProgItem.saveID);
    }

    /// <summary>
    /// Currently, this sends us to the scene that we need to go to, loads it, then gets rid of the loading screen.
    /// </summary>
    public override void AfterClosing()
    {
        base.AfterClosing();
        // An empty target means the window was closed without running a program.
        if (sceneTarget != string.Empty)
        {
            sfxRunProgram.PlaySound();
            sceneManager.SetLoadingScreen(LoadingScreens.HoloSim);
            sceneManager.SetNewScene(sceneTarget, holoConsoleDoorName);
        }
    }
}
