/*
 * Drives a paged on-screen keyboard that edits a text field and keeps the keyboard's selection in
 * step as pages change. SetUpKeyboardLayout must run first: it gives every page letter and every
 * permanent button a back reference and an index. RefreshLayout then sets the title and text,
 * resets to the first page, and picks a selection. Page switches wrap around, show only the
 * current page, and move the selection to the letter with the same index on the new page. If that
 * letter is a permanent button, the selection stays on it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ScOverlayKeyboardLayout : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI inputFieldTitle;
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private ScSelectableUI defaultFirstSelectable;
    [SerializeField] private ScOverlayKeyboardLayoutPage[] pageLayouts;
    [SerializeField] private ScBtnLetter[] permanentBtns;
    //SELECTED BUTTON ON THE CURRENT PAGE
    private ScBtnLetter currentLetter;
    /// <summary>
    /// Selectable chosen for the shown page. SetFirstSelectionInLayout hands it to the input
    /// manager, falling back to defaultFirstSelectable when it is null or inactive.
    /// </summary>
    private ScSelectableUI newSelectable;
    private ScOverlayKeyboard keyboardOverlay;
    //CURRENT DISPALYED PAGE INDEX
    private int pageIndex;

    /// <summary>
    /// Page letters are indexed within their own page, and permanent buttons within permanentBtns,
    /// so the two index ranges overlap.
    /// </summary>
    public void SetUpKeyboardLayout(ScOverlayKeyboard keyboardOv)
    {
        keyboardOverlay = keyboardOv;

        for (int i = 0; i < pageLayouts.Length; i++)
        {
            pageLayouts[i].SetUpAllLetters(this);
        }

        for (int i = 0; i < permanentBtns.Length; i++)
        {
            permanentBtns[i].SetUpLetter(this,i);
        }
    }

    public void RefreshLayout(string inputFieldSubject, string currentInput)
    {
        inputFieldTitle.text = inputFieldSubject;
        inputField.text = currentInput;

        // Starting at -1 makes the forward switch land on page 0. Clearing currentLetter makes
        // that page's default letter the selection.
        pageIndex = -1;
        currentLetter = null;

        SwitchKeyboardPageForward();
        // Repeated here because SwitchKeyboardPage skips selection work while this object is
        // inactive.
        UpdateSelectableForLayoutPage();
    }

    //SETTING THE FIRST WHEN ENTERIGN THE UI OVERLAY IN THE WND OVERLAY CONTROLLER
    public void SetFirstSelectionInLayout()
    {
        if (newSelectable == null || !newSelectable.gameObject.activeSelf)
        {
            newSelectable = defaultFirstSelectable;
        }

        ScInputManager.Instance.SetSelectable(newSelectable);

    }

    private void UpdateSelectableForLayoutPage()
    {
        // Example: with the letter at index 5 selected, switching pages selects index 5 on the new
        // page. If that page has only 3 letters, its defaultFirstSelectableIndex is used instead.
        newSelectable = null;

        //WHEN THERE IS NO CURRENT SELECTED LETTER...
        if (currentLetter == null)
        {
            //GETTING THE DEFAULT LETTER IN THAT PAGE 
            newSelectable = pageLayouts[pageIndex].GetMatchingBtnLetterByIndex(-1);
            return;
        }

        //CHECK TO SEE IF LETTER IS A PERMANENT LETTER
        for (int i = 0; i < permanentBtns.Length; i++)
        {
            // Permanent buttons belong to no page, so they stay selected across page switches.
            if (permanentBtns[i] == currentLetter)
            {
                newSelectable = currentLetter;
                return;
            }
        }

        //GETTING THE INDEX OF THE CURRENT SELECTED LETTER
        int pgIndex = currentLetter.GetPageIndex();

        //USING THE CURRENT INDEX TO GET THE MATCHING LETTER FROM THE OTHER PAGE 
        newSelectable = pageLayouts[pageIndex].GetMatchingBtnLetterByIndex(pgIndex);
    }

    public void AddKeyToInputName(string key)
    {
        // The limit is checked against the length before appending, and the key is dropped once
        // the limit is reached.
        if (inputField.text.Length < inputField.characterLimit)
        {
            inputField.text = inputField.text + key;
        }
    }

    public void DeleteLastKey()
    {
        string itemValue = inputField.text; 

        // Empty text is written back unchanged.
        if(itemValue.Length > 0)
        {
            itemValue = itemValue.Substring(0, itemValue.Length - 1);
        }

        inputField.text = itemValue;
    }

    public void SetCurrentLetterBtn(ScBtnLetter btnLetterSelected)
    {
        currentLetter = btnLetterSelected;
    }

    public void SwitchKeyboardPageForward()
    {
        pageIndex++;

        // With 3 pages, index 2 steps to 3 and wraps to 0.
        if(pageIndex > pageLayouts.Length - 1)
        {
            pageIndex = 0;
        }

        SwitchKeyboardPage();
    }

    public void SwitchKeyboardPageBack()
    {
        pageIndex--;

        // From index 0 this wraps to the last page.
        if(pageIndex < 0)
        {
            pageIndex = pageLayouts.Length - 1;
        }

        SwitchKeyboardPage();
    }

    private void SwitchKeyboardPage()
    {
        if (gameObject.activeSelf)
        {
            // Runs before SetFirstSelectionInLayout so that the newly matched letter is the one
            // handed over.
            UpdateSelectableForLayoutPage();
        }

        for (int i = 0; i < pageLayouts.Length; i++)
        {
            pageLayouts[i].GetPageObj().SetActive(i == pageIndex);
        }

        if (gameObject.activeSelf)
        {
            SetFirstSelectionInLayout();
        }

    }

    public string GetInputFieldText()
    {
         return inputField.text;
    }

    public void SaveInputField()
    {
        // Needs keyboardOverlay from SetUpKeyboardLayout.
        keyboardOverlay.SaveInput(inputField.text);
    }

}

[Serializable]
public class ScOverlayKeyboardLayoutPage
{
    [SerializeField] private GameObject layoutPageObj;
    [SerializeField] private int defaultFirstSelectableIndex;
    [Header("WHEN PAGES ARE SWITCHED THE INDEX OF THE SELECTED LETTER WILL BE SAVED AND THAT INDEX WILL BE USED TO SET THE NEXT SELECTABLE IN THE NEXT PAGE")]
    [SerializeField] private ScBtnLetter[] lettersInPage;

    //SETTING UP THE KEYBOARD LAYOUT
    public void SetUpAllLetters(ScOverlayKeyboardLayout keyboardLayout)
    {

        for (int i = 0; i < lettersInPage.Length; i++)
        {
            lettersInPage[i].SetUpLetter(keyboardLayout,i);
        }
    }

    public GameObject GetPageObj()
    {
        return layoutPageObj;
    }

    /// <summary>
    /// Returns null for an empty page, which the caller then replaces with defaultFirstSelectable.
    /// An index of -1 or an out-of-range index yields defaultFirstSelectableIndex, which must be
    /// valid for a non-empty page.
    /// </summary>
    public ScBtnLetter GetMatchingBtnLetterByIndex(int indexToGet)
    {
        //RETURN NULL IF THERE ARE NO LETTERS IN THE PAGE 
        if (lettersInPage.Length == 0)
        {
            return null;
        }

        //RETURNING THE LETTER AT THE MATCHING INDEX
        if(indexToGet > -1 && indexToGet < lettersInPage.Length)
        {
            return lettersInPage[indexToGet];
        }

        //RETURN THE BTN INDEX SET
        return lettersInPage[defaultFirstSelectableIndex];
    }

}
