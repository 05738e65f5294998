/*
 * Overlay whose own setup only fills its message text from the localization manager using the
 * configured key, before the base overlay setup runs; first selection is left to the base class.
 */
using UnityEngine;
using TMPro;

//for when you click on the rebind button in ScWndSettingsRebindBox


public class ScWndSettingsRebindOverlay : ScWindowBhvrOverlay
{
    [Header("WND REBIND OVERLAY")]
    [SerializeField] private TextMeshProUGUI    rebindMessageText;
    [SerializeField] private string             rebindMessageKey;



    public override void SetUpWindowOverlay()
    {
        rebindMessageText.text = ScLocalizationManager.Instance.GetUIText(rebindMessageKey).InterfaceText;

        base.SetUpWindowOverlay();
    }

    public override void SetFirstSelectionOverlay()
    {
        base.SetFirstSelectionOverlay();
    }
}
