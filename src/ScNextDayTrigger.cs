/*
 * An interactable that asks for confirmation before ending the day, and ends one day when option 2
 * is chosen.
 */
using UnityEngine;

public class ScNextDayTrigger : ScInteractable
{
    [SerializeField] string endDayKey;
    bool subscribedToInfoPopUp;

    /// <summary>
    /// Drops the listener if the object is disabled while the prompt is open.
    /// </summary>
    private void OnDisable()
    {
        if (subscribedToInfoPopUp)
        {
            ScUIManager.Instance.OptionSelectedListeners -= OptionSelected;
        }
    }

    public override void InteractPrimary()
    {
        EndDayConfirmation();
    }

    void EndDayConfirmation()
    {
        ScUIManager.Instance.CreateTextBox(endDayKey);
        ScUIManager.Instance.OptionSelectedListeners += OptionSelected;
        subscribedToInfoPopUp = true;
    }

    public void OptionSelected (int optionChosen)
    {
        if (optionChosen == 2)
        {
            ScGameManager.Instance.GetEndOfDayManager().EndCurrentDay(1);
        }
        // Any chosen option unsubscribes, so the handler runs once per prompt.
        ScUIManager.Instance.OptionSelectedListeners -= OptionSelected;
        subscribedToInfoPopUp = false;
    }
}
