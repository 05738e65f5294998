/*
 * A virtual keyboard key that registers itself as the layout's current letter when selected. On a
 * primary submit it appends its letter to the layout's input name. SetUpLetter must run before
 * either of these, because keyboardLayout is only assigned there.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;//interface events for the control panel controls

public class ScBtnLetter : ScSelectableUI
{
    [Header("BTN LETTER FIELDS")]
    [SerializeField]
    private string letter;
    //privates
    protected ScOverlayKeyboardLayout keyboardLayout;
    /// <summary>
    /// Stored and read back through GetPageIndex; nothing in this class uses it.
    /// </summary>
    private int pageIndex;//this is set by whatever creates this btn

    public int GetPageIndex() { return pageIndex; }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public void SetUpLetter(ScOverlayKeyboardLayout keyboardVirtualLayout, int indexInArray)
    {
        keyboardLayout = keyboardVirtualLayout;
        pageIndex = indexInArray;
    }

    protected override void SelectUI()
    {
        keyboardLayout.SetCurrentLetterBtn(this);

        base.SelectUI();
    }

    public override void ClickAction()
    {
        // Other submit inputs do nothing, so only the primary action types a letter.
        if (submitAction == SubmitInput.Primary)
        {
            keyboardLayout.AddKeyToInputName(letter);
        }
    }
}
