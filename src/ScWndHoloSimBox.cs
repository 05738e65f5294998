using UnityEngine;
using TMPro;
/// <summary>
/// This controls each box that is shown on the left side of the HoloSim. It has the name of the HoloSim program.
/// </summary>
public class ScWndHoloSimBox : ScSelectableUI
{
    [SerializeField] private TextMeshProUGUI programNameText = default; //this is the object that will hold the name of the HoloSim program.
    [SerializeField] private GameObject newSubtopicIcon = default;

    ScItemData holoSimItem; //holds the data for which holosim program this is.
    ScWndHoloSim wndHoloMain; //holds the reference to the main holo sim window.
    ScHoloSimManager holoSimManager;

    /// <summary>
    /// Returns the HoloSim program that this box is referring to.
    /// </summary>
    /// <returns></returns>
    public ScItemData GetProgramData()
    {
        return holoSimItem;
    }

    /// <summary>
    /// This sets up what this HoloSim should do.
    /// </summary>
    /// <param name="holoMainWindow"></param>
    /// <param name="holoData"></param>
    public void SetUpProgramBox(ScWndHoloSim holoMainWindow, ScItemData holoData)
    {
        // Must run before HoloSimProgramActive, which reads the program data.
        holoSimManager = ScGameManager.Instance.GetHoloSimManager();
        holoSimItem = holoData;
        wndHoloMain = holoMainWindow;
    }

    /// <summary>
    /// This toggles whether or not this program is available, and whether it is shown as new.
    /// </summary>
    /// <param name="isActive"></param>
    public void HoloSimProgramActive(bool isActive, bool isNew)
    {
        // The name is set even when hiding the box, so it is current whenever the box is shown
        // again.
        programNameText.text = holoSimItem.holoSimData.GetProgramName();
        gameObject.SetActive(isActive);
        newSubtopicIcon.SetActive(isNew);

        // New boxes register with the main window so that HasBeenSeen is called once the user sees
        // them.
        if (isNew)
            wndHoloMain.AddToNotifyWhenSeenList(this);
    }

    /// <summary>
    /// This displays a holosim program data on the left with a description for the user.
    /// </summary>
    protected override void SelectUI()
    {
        // The preview image changes on selection, before the base selection behaviour runs.
        wndHoloMain.UpdateHoloSimDetails(holoSimItem);
        base.SelectUI();
    }

    /// <summary>
    /// This sends the user to load the HoloSim program.
    /// </summary>
    public override void ClickAction()
    {
        wndHoloMain.RunProgram(holoSimItem);
    }

    /// <summary>
    /// If being seen, destroy.
    /// </summary>
    public override void HasBeenSeen()
    {
        base.HasBeenSeen();
        // The icon check makes the save update happen at most once each time the box is marked
        // new.
        if (newSubtopicIcon.activeSelf)
        {
            newSubtopicIcon.SetActive(false); //destroy the new notification when a user has seen the HoloSim program.
            wndHoloMain.UserSeen(holoSimItem);
        }
    }
}
