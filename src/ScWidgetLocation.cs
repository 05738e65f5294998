/*
 * Shows a location name plate widget. On opening, the text is filled with the ship's custom name
 * when the active scene is the vehicle bay, and with the current location save's name otherwise.
 * Once the base open step finishes, the plate animation is triggered. A flag is set before opening
 * and cleared when the close animation ends, which lets OnDisable report the widget as closed to
 * the UI manager if it is disabled while shown.
 */
using UnityEngine;
using TMPro;

public class ScWidgetLocation : ScWindowBhvrWidget
{
    [Header("WND LOCATION PLATES")]
    [SerializeField] private Animator locationAnim  = null;
    [SerializeField] private TextMeshProUGUI locationText = null;
    private ScSceneManager sceneManager = null;
    private ScLocationManager locManager = null;
    private bool plateActive = false;

    private void OnDisable()
    {
        // Closure is reported only while the plate is shown, that is, between BeforeOpeningWidget
        // and WindowCloseAnimationFinished.
        if(plateActive)
            ScUIManager.Instance.WindowWidgetIsClosed(wndWidget, true);
    }

    public override void SetUpWindowWidget()
    {
        // BeforeOpeningWidget uses both managers without null checks, so this setup must run
        // before any opening.
        sceneManager = ScGameManager.Instance.GetSceneManager();
        locManager = ScGameManager.Instance.GetLocationManager();
        base.SetUpWindowWidget();
    }
    public override void BeforeOpeningWidget()
    {
        plateActive = true;
        if (sceneManager.GetActiveSceneName() == SceneName.RoomVehicleBay.ToString())
        {
            locationText.text = ScPlayerStats.Instance.GetCustomName(CustomNames.Ship);
        }
        else
        {
            locationText.text = locManager.GetCurLocationSave().GetLocationName();
        }
        base.BeforeOpeningWidget();
    }
    public override void AfterOpeningWidget()
    {
        base.AfterOpeningWidget();
        locationAnim.SetTrigger("isPlaying");
    }
    public override void WindowCloseAnimationFinished()
    {
        plateActive = false;
        base.WindowCloseAnimationFinished();
    }
}
