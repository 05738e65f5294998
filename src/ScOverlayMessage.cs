/*
 * Shows a message through a text typer and lets the overlay close only once the typer reports the
 * text finished.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScOverlayMessage : ScWindowBhvrOverlay
{
    [Header("WND MESSAGE")]
    [SerializeField] private ScTextTyper messageTyper;

    //MESSAGE BOX
    public void CreateMessageBox(ScGeneralText message)
    {
        messageTyper.SetUpTyper(message, null);
        ScUIManager.Instance.SetActiveTyper(messageTyper);
    }

    public override void SetFirstSelectionOverlay()
    {
        messageTyper.ChangeSelection();
        base.SetFirstSelectionOverlay();
    }

    /// <summary>
    /// A close request on unfinished text without options advances it once. If the text has
    /// options, nothing is advanced, and the window stays open until the text is finished.
    /// </summary>
    public override bool CanCloseWindowOverlay()
    {
        //IF THE TEXT ISN'T FINISH ADVANCE IT THEN RETURN
        if (!messageTyper.IsTextFinished() && !messageTyper.TextHasOptions())
        {
            messageTyper.AdvanceText();
        }

        return messageTyper.IsTextFinished();
    }
}
