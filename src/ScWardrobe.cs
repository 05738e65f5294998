/*
 * Wardrobe building that opens the customization window on primary interaction, optionally after a
 * confirmation text box. When a confirmation key is set, it subscribes to the UI manager's
 * option-selected event before showing the box. The handler unsubscribes first and then acts on
 * the choice. subscribeOptions lets DisableBuilding remove a subscription that is still pending.
 */
using UnityEngine;

public class ScWardrobe : ScBuilding
{
    [SerializeField] private string confirmOpenKey;
    private bool subscribeOptions;


    public override void DisableBuilding()
    {
        // shut-down event subscriptions
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= OpenMenuConfirmation;
            subscribeOptions = false;
        }
    }

    public override void SetUpBuildingType()
    {
        // trigger the "build" anim
        animator.SetTrigger("isPlaced");
    }

    // Interactables
    public override void InteractPrimary()
    {
        InteractWithWardrobe();
    }

    public override void InteractSecondary()
    {
        StartTearDown();
    }

    private void InteractWithWardrobe()
    {
        if (confirmOpenKey != string.Empty)
        {
            ScUIManager.Instance.OptionSelectedListeners += OpenMenuConfirmation;
            subscribeOptions = true;
            ScUIManager.Instance.CreateTextBox(confirmOpenKey);
        }
        else
        {
            OpenWindow();
        }
    }

    public void OpenMenuConfirmation(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= OpenMenuConfirmation;
        subscribeOptions = false;

        // Only option 2 opens the window; any other choice just ends the confirmation.
        if (optionSelected == 2)
        {
            OpenWindow();
        }
    }

    private void OpenWindow()
    {
        ScUIManager.Instance.OpenWindow(Window.customization);
    }

    public override bool CanTearDown()
    {
        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {
    }
}
