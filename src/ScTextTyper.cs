/*
 * Drives one dialogue-style text box through the entries of an ScGeneralText. SetUpTyper resets
 * state and picks the box for the first entry. SetText loads the entry at genTextIndex and opens
 * the box, or uses it directly if it is already open. The box's open and close callbacks,
 * BoxNowOpen and BoxNowClosed, start the text or reopen the box. StartText reveals the text
 * through the AnimateText coroutine or all at once, and TextFinished advances the index.
 * AdvanceText, ChooseOption and AbortTyper are the external entry points, and all of them
 * coordinate through the shared boxOpen, boxIsClosing, endOfText and abortText flags.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

public class ScTextTyper : MonoBehaviour {
    /// <summary>
    /// When the final close completes, BoxNowClosed closes the first of these that is assigned, in
    /// this order.
    /// </summary>
    [SerializeField] private ScWindowBhvr supportWnd;
    [SerializeField] private ScWindowBhvrWidget supportWidget;
    [SerializeField] private ScWindowBhvrOverlay supportOverlay;

    /// <summary>
    /// One field set per BoxType. SetBoxType copies the chosen set into the fields below, and any
    /// unlisted type uses dialogueFields.
    /// </summary>
    [SerializeField] private ScWndTextBoxDialogue dialogueFields;
    [SerializeField] private ScWndTextBox infoFields;
    [SerializeField] private ScWndTextBox rewardFields;
    [SerializeField] private ScWndTextBoxMicrobe microbeFields;
    [SerializeField] private ScWndTextBox cineCenterFields;
    [SerializeField] private ScWndTextBox cineLowerFields;
    [SerializeField] private ScWndTextBox letterFields;
    [SerializeField] private ScWndTextBox messageFields;
    [SerializeField] private ScWndTextBox notifyFields;

    /// <summary>
    /// Optional input catcher shown while text is on screen; every use of it in ClickPanelOn is
    /// null-checked.
    /// </summary>
    [SerializeField] private ScSelectableUI clickPanel;

    [SerializeField] private ScSoundData sfxTypingLoop;
    [SerializeField] private ScSoundData sfxAdvanceArrow;
    [SerializeField] private ScSoundData sfxReward;

    private TextMeshProUGUI textUI;
    private ScSelectableUI[] optionsBoxes;
    private Image[] optionsImageComp;
    private TextMeshProUGUI[] optionsText;
    private GameObject optionsExtraSpace;
    private GameObject arrowAdvance;

    /// <summary>
    /// animateText, canSkip and playContiniously are copied from the current box's fields each time
    /// SetBoxType runs.
    /// </summary>
    private bool animateText = false;
    private char previousChar = ' ';
    private bool canSkip;
    private bool playContiniously;

    private Coroutine coroutineTextAnimate;

    private ScGeneralText genText;
    /// <summary>
    /// Points at the entry to show next. TextFinished increments it, and ChooseOption steps it back
    /// by one before replaying a response so that increment lands on the same next entry.
    /// </summary>
    private int genTextIndex = 0;
    private BoxType currentBoxType;
    private ScWndTextBox currentBoxFields;

    private ScTextSet activeTextSet;
    private string activeText;
    private ScNPCData npc;
    private ScItemData rewardItem;

    private ScPlayerController playerController;

    private int charCount;
    private bool isTyping = false;
    private bool textFinished = false;
    private bool hasOptions = false;
    /// <summary>
    /// boxOpen is true only between BoxNowOpen and the next TurnOffBox; boxIsClosing covers the
    /// time from TurnOffBox until BoxNowClosed.
    /// </summary>
    private bool boxOpen = false;
    private bool boxIsClosing = false;
    private bool endOfText = false; // This was done this way because the close box anim could be interupted by textsetting or advancetext.
    private bool abortText = false;

    public bool IsTextFinished() {
        return endOfText;
    }


    public bool TextHasOptions() {
        return hasOptions;
    }


    public ScWndTextBoxMicrobe GetWndTextBoxMicrobe() {
        return microbeFields;
    }


    /// <summary>
    /// genText must be assigned before SetBoxType, which reads genText.TextSet[genTextIndex], and
    /// SetBoxType must run before textUI is used, because it swaps textUI to the chosen box.
    /// TextSet therefore needs at least one entry.
    /// </summary>
    public void SetUpTyper(ScGeneralText generalText, ScNPCData npcOptional) {
        abortText = false;
        if (clickPanel != null) {
            clickPanel.gameObject.SetActive(false);
        }
        if(playerController == null) {
            playerController = ScGameManager.Instance.GetPlayerController();
        }
        genTextIndex = 0;
        genText = generalText;

        endOfText = false;
        SetBoxType();

        AdvanceArrowOn(false);
        SetUpNPCFields(npcOptional);
        textUI.text = string.Empty;
        SetText();
    }


    void SetUpNPCFields(ScNPCData npcOptional) {
        if(npcOptional != null && dialogueFields != null) {
            dialogueFields.SetUpNPCFieldsTextBox(npcOptional);
        }
    }


	/// <summary>
	/// Once the index passes the last entry this ends the sequence instead of loading text.
	/// </summary>
	public void SetText() {
        textFinished = false;
        if(genTextIndex < genText.TextSet.Length) {
            TurnOffOptions();
            activeTextSet = genText.TextSet[genTextIndex];
            activeText = activeTextSet.Text;
            // Closing the old box before SetBoxType matters, because TurnOffBox acts on the
            // current fields. boxIsClosing is then true, so the new box is not opened below;
            // BoxNowClosed opens it instead.
            if(currentBoxType != activeTextSet.BoxType) {
                TurnOffBox();
                SetBoxType();
            }
            else {
                if(currentBoxType == BoxType.Dialogue) {
                    // update the npc's expression right away.
                    SetNPCImage(activeTextSet.Expression);
                }
            }
            ConfigureSmartText();
            textUI.text = activeText;
            // Zero visible characters lets AnimateText reveal the text one character at a time.
            if (animateText) {
                // animate the text
                textUI.maxVisibleCharacters = 0;
            }
            else {
                // or don't animate the text;
                textUI.maxVisibleCharacters = activeText.Length;
            }
            // Only OptionOne decides whether the entry has choices; PrepOptions then fills
            // whichever of the four are present.
            if(activeTextSet.OptionOne != null) {
                hasOptions = true;
                PrepOptions();
            }
            else {
                hasOptions = false;
            }
            // Three cases: an open box starts the text now; a closed idle box is opened and
            // BoxNowOpen starts it; a closing box is reopened by BoxNowClosed.
            if (boxOpen) {
                StartText();
            }
            else {
                if (!boxIsClosing) {
                    // set the window type to open and active.
                    TurnOnBox();
                }
            }
        }
        else {
            EndOfText();
        }
    }


    /// <summary>
    /// endOfText is set before TurnOffBox so that BoxNowClosed closes the support window instead of
    /// reopening the box.
    /// </summary>
    void EndOfText() {
        ClickPanelOn(false);
        AdvanceArrowOn(false);
        endOfText = true;
        TurnOffBox();
    }


    public void TurnOffBox() {
        boxOpen = false;
        boxIsClosing = true;
        currentBoxFields.TurnOffBox();

    }


    public void TurnOnBox() {
        currentBoxFields.TurnOnBox();
    }


    public void BoxNowOpen() {
        // After AbortTyper the box's open callback no longer starts text.
        if(!abortText) {
            boxOpen = true;
            StartText();
        }
    }


    public void BoxNowClosed() {
        boxIsClosing = false;
        // If the sequence has not ended, the close was a box-type switch, so the new box is given
        // the expression and opened.
        if(endOfText) {
            if (supportWnd) {
                supportWnd.CloseSelf();
            }
            else if(supportWidget) {
                supportWidget.CloseSelfWidget();
            }
            else if(supportOverlay) {
                supportOverlay.CloseSelfOverlay();
            }
        }
        else {
            SetNPCImage(activeTextSet.Expression);
            TurnOnBox();
        }
    }

    
    public void AbortTyper() {
        abortText = true;
        isTyping = false;
        if(coroutineTextAnimate != null) {
            StopCoroutine(coroutineTextAnimate);
            sfxTypingLoop.StopSound();
            coroutineTextAnimate = null;
        }
        // Moving the index past the end makes any later SetText go straight to EndOfText.
        genTextIndex = genText.TextSet.Length;
        EndOfText();
    }

    public void SetBoxType() {
        // The type is read from genText at the current index rather than from activeTextSet, so
        // this works in SetUpTyper before any entry is loaded.
        currentBoxType = genText.TextSet[genTextIndex].BoxType;
        switch (currentBoxType) {
            case BoxType.Info:
                currentBoxFields = infoFields;
                break;

            case BoxType.Reward:
                currentBoxFields = rewardFields;
                break;

            case BoxType.RewardMicrobe:
                currentBoxFields = microbeFields;
                break;

            case BoxType.Notification:
                currentBoxFields = notifyFields;
                break;

            case BoxType.Message:
                currentBoxFields = messageFields;
                break;

            case BoxType.CineCenter:
                currentBoxFields = cineCenterFields;
                break;

            case BoxType.CineLower:
                currentBoxFields = cineLowerFields;
                break;

            case BoxType.Letter:
                currentBoxFields = letterFields;
                break;

            default:
                currentBoxFields = dialogueFields;
                break;
        }


        // Now set all the specific variables.
        textUI = currentBoxFields.textUI;
        optionsBoxes = currentBoxFields.optionsBoxes;
        optionsImageComp = currentBoxFields.optionsImageComp;
        optionsExtraSpace = currentBoxFields.optionsExtraSpaceObj;
        optionsText = currentBoxFields.optionsText;
        // Hides the new box's option slots and clears hasOptions before PrepOptions can run for
        // the entry.
        TurnOffOptions();
        arrowAdvance = currentBoxFields.arrowAdvance;
        animateText = currentBoxFields.animateText;
        canSkip = currentBoxFields.canSkip;
        playContiniously = currentBoxFields.playContiniously;
    }


    void StartText()
    {
        if (boxOpen && !abortText) {
            // Reward items are granted when the box starts its text, before the text is read.
            if(currentBoxType == BoxType.Reward || currentBoxType == BoxType.RewardMicrobe) {
                ActivateRewardItem();
            }
            if (animateText) {
                ClickPanelOn(true);
                coroutineTextAnimate = StartCoroutine(AnimateText());
            }
            else {
                // display is instant so we're already finished.
                ClickPanelOn(true);
                DisplayText();
            }
        }
    }


    void SetNPCImage(NPCPortrait expression) {
        if(dialogueFields != null) {
            dialogueFields.SetNPCImage(expression);
        }
    }


    void ConfigureSmartText() {
        // For reward boxes the placeholders are filled from the reward. For example, Amount 1500
        // turns "$amount" into "1,500" through the "#,###" format. rewardItem is kept here for
        // ActivateRewardItem.
        activeText = ScUIManager.Instance.ReplaceSmartNames(activeText);
        if (currentBoxType == BoxType.Reward || currentBoxType == BoxType.RewardMicrobe) {
            if(activeTextSet.ItemReward != null) {
                rewardItem = ScItemDatabase.Instance.GetItemData(activeTextSet.ItemReward.ItemID);
                string itemName = rewardItem.itemName;
                int amount = activeTextSet.ItemReward.Amount;
                string modText = activeText;
                if (modText.Contains ("$itemName")) {
                    modText = modText.Replace ("$itemName", itemName);
                }
                if (modText.Contains ("$amount")) {
                    modText = modText.Replace ("$amount", amount.ToString("#,###"));
                }
                activeText = modText;
                textUI.text = activeText;
            }
        }
    }


    void ActivateRewardItem() {
        sfxReward.PlaySound();
        // ItemReward must match what ConfigureSmartText saw, since rewardItem was looked up there.
        if(activeTextSet.ItemReward != null) {
            int amount = activeTextSet.ItemReward.Amount;
            TrackAction trackAction = activeTextSet.ItemReward.TrackAction;
            playerController.TurnOnRewardIcon(rewardItem.itemSprite);
            if(amount > 0) {
                // The call with false decides the route: only when it returns true is the same
                // call repeated with true, and otherwise the items go to overflow.
                if(ScInventoryManager.Instance.AddItemToInventory(rewardItem, amount, trackAction, false)) {
                    ScInventoryManager.Instance.AddItemToInventory(rewardItem, amount, trackAction, true);
                }
                else {
                    ScInventoryManager.Instance.AddItemsToOverflow(rewardItem, amount, trackAction, false);
                }
            }
            // Clearing rewardItem here means the lookup in ConfigureSmartText must run again
            // before another grant.
            rewardItem = null;
        }
    }


	public IEnumerator AnimateText() {
        AdvanceArrowOn(false);
        isTyping = true;
        // Forcing a mesh update makes textInfo.characterCount reflect the text just assigned.
        textUI.ForceMeshUpdate (true, false);
        charCount = textUI.textInfo.characterCount;
        previousChar = ' ';
        for (int i = 0; i < charCount; i++) {
            // isTyping is cleared by AdvanceText when skipping. The next loop step then stops the
            // sound, shows everything and exits.
            if (isTyping) {
                SoundOn(textUI.text[i]);
                textUI.maxVisibleCharacters = i + 1;
                previousChar = textUI.text [i];
                // At 0.03 seconds per character, a 100-character line takes about 3 seconds.
                yield return new WaitForSeconds (0.03f);
            }
            else {
                sfxTypingLoop.StopSound();
                textUI.maxVisibleCharacters = activeText.Length + 1;
                break;
            }
        }
        TextFinished();
    }


    public void SoundOn(char nextChar) {
        // The typing loop stops on two spaces in a row and restarts on the next character that is
        // not part of such a run.
        if(nextChar == ' ' && previousChar == ' ') {
            if(sfxTypingLoop.IsPlaying()) {
                sfxTypingLoop.StopSound();
            }
        }
        else {
            if(!sfxTypingLoop.IsPlaying()) {
                sfxTypingLoop.PlaySound();
            }
        }
    }


    void DisplayText() {
        TextFinished();
    }


    public void AdvanceText() {
        // A press while typing with canSkip only skips the reveal; a later press once the text is
        // finished moves to the next entry.
        if(isTyping && canSkip) {
            isTyping = false;
        }
        else if(textFinished) {
            if(currentBoxType == BoxType.Reward || currentBoxType == BoxType.RewardMicrobe) {
                // since we can't actually turn off rewards as they kind of already been awarded.
                playerController.TurnOffReward();
            }
            // The reward icon is turned off before moving on, because the items were already added
            // in ActivateRewardItem.
            SetText();
        }
    }


    void TextFinished() {
        coroutineTextAnimate = null;
        // Advancing here, not in SetText, lets the next SetText load the following entry.
        genTextIndex++;
        sfxTypingLoop.StopSound();
        if (hasOptions) {
            ClickPanelOn(false);
            DisplayOptions();
        }
        // The advance arrow appears only when there are no options; with options the click panel
        // is hidden and choices are shown instead.
        AdvanceArrowOn(!hasOptions);
        isTyping = false;
        textFinished = true;
        // Boxes set to play continuously chain straight into the next entry without waiting for
        // AdvanceText.
        if (playContiniously) {
            SetText();
        }
    }


    public void AdvanceArrowOn(bool arrowOn) {
        if(arrowAdvance != null) {
            if(arrowOn) {
                sfxAdvanceArrow.PlaySound();
            }
            arrowAdvance.SetActive(arrowOn);
        }
    }


    public void ClickPanelOn(bool clickOn) {
        if(clickPanel != null) {
            clickPanel.gameObject.SetActive(clickOn);
            if(clickOn) {
                ChangeSelection();
            }
        }
    }


    /// <summary>
    /// Slots 0 to 3 are made active but their image and text stay disabled until DisplayOptions,
    /// after the text finishes. The extra-space object is tied only to option one.
    /// </summary>
    public void PrepOptions() {
        // First we'll start by disabling them.
        if(activeTextSet.OptionOne != null) {
            string optionText = activeTextSet.OptionOne.OptionText;
            optionText = ScUIManager.Instance.ReplaceSmartNames(optionText);
            optionsText [0].text = optionText;
            optionsBoxes[0].gameObject.SetActive(true);
            optionsImageComp[0].enabled = false;
            optionsText[0].enabled = false;
            if(optionsExtraSpace != null) {
                optionsExtraSpace.SetActive(true);
            }
        }
        if (activeTextSet.OptionTwo != null) {
            string optionText = activeTextSet.OptionTwo.OptionText;
            optionText = ScUIManager.Instance.ReplaceSmartNames(optionText);
            optionsText [1].text = optionText;
            optionsBoxes[1].gameObject.SetActive(true);
            optionsImageComp[1].enabled = false;
            optionsText[1].enabled = false;
        }
        if (activeTextSet.OptionThree != null) {
            string optionText = activeTextSet.OptionThree.OptionText;
            optionText = ScUIManager.Instance.ReplaceSmartNames(optionText);
            optionsText [2].text = optionText;
            optionsBoxes[2].gameObject.SetActive(true);
            optionsImageComp[2].enabled = false;
            optionsText[2].enabled = false;
        }
        if (activeTextSet.OptionFour != null) {
            string optionText = activeTextSet.OptionFour.OptionText;
            optionText = ScUIManager.Instance.ReplaceSmartNames(optionText);
            optionsText [3].text = optionText;
            optionsBoxes[3].gameObject.SetActive(true);
            optionsImageComp[3].enabled = false;
            optionsText[3].enabled = false;
        }
    }


    void DisplayOptions() {
        if(activeTextSet.OptionOne != null) {
            optionsImageComp[0].enabled = true;
            optionsText[0].enabled = true;
            // Focus goes to option one, which is enabled whenever this block runs.
            ChangeSelection();
        }
        if(activeTextSet.OptionTwo != null) {
            optionsImageComp[1].enabled = true;
            optionsText[1].enabled = true;
        }
        if(activeTextSet.OptionThree != null) {
            optionsImageComp[2].enabled = true;
            optionsText[2].enabled = true;
        }
        if(activeTextSet.OptionFour != null) {
            optionsImageComp[3].enabled = true;
            optionsText[3].enabled = true;
        }
    }


    public void ChooseOption(int optionNumber) {
        // A null Response means the choice has no reply, so SetText moves on to the next entry; a
        // reply replays in this box with the chosen expression.
        if(optionNumber == 1) {
            activeText = activeTextSet.OptionOne.Response;
            if(activeText != null) {
                SetNPCImage(activeTextSet.OptionOne.ResponseExpression);
            }
        }
        else if(optionNumber == 2) {
            activeText = activeTextSet.OptionTwo.Response;
            if (activeText != null) {
                SetNPCImage(activeTextSet.OptionTwo.ResponseExpression);
            }
        }
        else if(optionNumber == 3) {
            activeText = activeTextSet.OptionThree.Response;
            if (activeText != null) {
                SetNPCImage(activeTextSet.OptionThree.ResponseExpression);
            }
        }
        else if(optionNumber == 4) {
            activeText = activeTextSet.OptionFour.Response;
            if (activeText != null) {
                SetNPCImage(activeTextSet.OptionFour.ResponseExpression);
            }
        }
        // The UI manager is told which option was picked before any reply is shown.
        ScUIManager.Instance.OptionPicked(optionNumber);
        if (activeText != null) {
            TurnOffOptions();
            ClickPanelOn(true);
            // Example: entry 2 finishes, so the index is 3. Stepping back to 2 means the reply's
            // TextFinished returns it to 3, and the next SetText shows entry 3.
            genTextIndex--;
            ConfigureSmartText();
            textUI.text = activeText;
            if (animateText) {
                StartCoroutine("AnimateText");
                sfxTypingLoop.PlaySound();
            }
            else {
                DisplayText();
            }
        }
        else {
            SetText();
        }
    }

    public void TurnOffOptions() {
        hasOptions = false;
        // The three option arrays come from the same box and are read with the same index, so they
        // are expected to be the same length.
        for(int i = 0; i < optionsBoxes.Length; i++) {
            optionsBoxes[i].gameObject.SetActive(false);
            optionsImageComp[i].enabled = false;
        }
        if(optionsExtraSpace != null) {
            optionsExtraSpace.SetActive(false);
        }
    }

    public void ChangeSelection() {
        // Option one takes input focus while it is shown; otherwise the active click panel gets
        // it.
        if(optionsImageComp[0].enabled) {
            ScInputManager.Instance.SetSelectable(optionsBoxes[0]);
        }
        else if(clickPanel.gameObject.activeSelf) {
            ScInputManager.Instance.SetSelectable(clickPanel);
        }
    }
}
