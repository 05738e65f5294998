/*
 * Fills an overlay window with the game version and a localized build type name taken from the
 * debug manager. For a Demo build it also shows an extra localized note about the demo's length,
 * and for any other build it hides that note.
 */
using UnityEngine;
using TMPro;

public class ScOverlayGameInfo : ScWindowBhvrOverlay
{
    [SerializeField] private TextMeshProUGUI versionNumberText, buildTypeText;
    [SerializeField] private GameObject extraNoteBox;
    [SerializeField] private TextMeshProUGUI extraNoteText;
    [SerializeField] private string keyNoteDemoLength;

    public override void SetUpWindowOverlay()
    {
        base.SetUpWindowOverlay();

        ScDebugManager dbgManager = ScGameManager.Instance.GetDebugManager();

        versionNumberText.text = dbgManager.GetGameVersionNumber();

        BuildType currentBuildType = dbgManager.GetBuildType();
        // The localization key is built from the enum name. For example, BuildType.Demo gives
        // "buildtype_Demo".
        string buildTypeKey = "buildtype_" + currentBuildType.ToString();
        buildTypeText.text = ScLocalizationManager.Instance.GetUIText(buildTypeKey).InterfaceText;

        DisplayExtraNote(currentBuildType);
    }

    public override void SetFirstSelectionOverlay()
    {
        // Unlike the keyboard overlay, it does not call the base method; it hands
        // defaultFirstSelect straight to the input manager.
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
    }

    public void DisplayExtraNote(BuildType buildType)
    {
        if(buildType == BuildType.Demo)
        {
            //Show the demo length text
            extraNoteText.text = ScLocalizationManager.Instance.GetUIText(keyNoteDemoLength).InterfaceText;
            extraNoteText.gameObject.SetActive(true);

            // The text object and its box are toggled together, so the note never shows without
            // its background.
            extraNoteBox.SetActive(true);
        }
        else
        {
            //Hide the text box
            extraNoteText.gameObject.SetActive(false);
            extraNoteBox.SetActive(false);
        }
    }

}
