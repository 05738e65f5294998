/*
 * Popup window that announces an unlock with a main sprite, one highlighted sub-image and four
 * text fields from ScUnlockText. The selectable panel is hidden from before opening until the open
 * animation ends, and hidden again on closing. Closing also tells the notification manager the
 * popup is done.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndUnlockPopUp : ScWindowBhvr
{
    [Header("UNLOCK POPUP FIELDS")]
    [SerializeField] Image mainImage;
    [SerializeField] TextMeshProUGUI headerText, titleText, subTitleText, bodyText;
    [SerializeField] GameObject selectablePanel;
    [SerializeField] GameObject[] subSpriteImages;

    public void SetUnlockPopUp(Sprite mainSprite, ScUnlockText popupText)
    {
        mainImage.sprite = mainSprite;
        int indexChosen = popupText.UnlockSubImage;
        // An out-of-range index is logged and falls back to 0. Example: index 5 with three images
        // shows image 0. With an empty array nothing is activated.
        if (indexChosen < 0 || indexChosen >= subSpriteImages.Length)
        {
            Debug.LogWarning("K: You are requesting a sub-image for the unlock text box that does not have a corresponding image set up in the array: " + indexChosen);
            indexChosen = 0;
        }
        for (int i = 0; i < subSpriteImages.Length; i++)
        {
            subSpriteImages[i].SetActive(i == indexChosen);
        }

        headerText.text = popupText.UnlockHeader;
        titleText.text = popupText.UnlockTitle;
        subTitleText.text = popupText.UnlockSubTitle;
        bodyText.text = popupText.UnlockBody;
    }

    public override void BeforeOpening()
    {
        base.BeforeOpening();
        selectablePanel.SetActive(false);
    }

    public override void SetFirstSelection()
    {
        // Always selects defaultFirstSelect and does not call the base method.
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
    }

    public override void WindowOpenAnimationFinished()
    {
        selectablePanel.SetActive(true);
        base.WindowOpenAnimationFinished();
    }


    public override void BeforeClosing()
    {
        base.BeforeClosing();
        selectablePanel.SetActive(false);
        ScNotificationManager.Instance.UnlockPopUpComplete();
    }
}
