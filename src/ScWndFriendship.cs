/*
 * Switches the friendship window between a crew list tab and a detail tab for one crew member,
 * keeping one of them active at a time. Opening always starts on a freshly updated list, and going
 * back from the detail tab returns to the list instead of closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScWndFriendship : ScWindowBhvr
{
    [Header("WND FRIENDSHIP")]
    [SerializeField]
    ScWndFriendshipTabList friendTabList; //friend tab that shows all crew box
    [SerializeField]
    ScWndFriendshipTabDetail friendTabDetail;//friend tab that shows details of a specific crew member

    public override void SetUpWindow()
    {
        friendTabList.SetUpTabWindow();
        friendTabDetail.SetUpTabWindow();
        base.SetUpWindow();
    }

    public void SetUpFriendshipWindow()
    {
        friendTabList.GenerateFriendList();
    }

    public override void BeforeOpening()
    {
        friendTabList.ResetTabWindow();
        friendTabDetail.ResetTabWindow();
        friendTabList.UpdateCrewList();
        // The selection call inside it is skipped unless windowOpen is already set.
        OpenFriendTabList();
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        if(windowOpen)
        {
            // Falls back to defaultFirstSelect when neither tab is active.
            ScSelectableUI selectable = defaultFirstSelect;
            if (friendTabList.gameObject.activeSelf)
            {
                selectable = friendTabList.GetFirstSelectionTab();
            }
            else if (friendTabDetail.gameObject.activeSelf)
            {
                selectable = friendTabDetail.GetFirstSelectionTab();
            }
            ScInputManager.Instance.SetSelectable(selectable);

            base.SetFirstSelection();
        }
    }

    public void OpenFriendTabDetails(ScNPCSave npcSave)
    {
        friendTabDetail.UpdateNPCDetails(npcSave);
        // Details are filled before the switch, and the list is hidden first so SetFirstSelection
        // picks the detail tab's selection.
        friendTabList.gameObject.SetActive(false);
        friendTabDetail.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void OpenFriendTabList()
    {
        friendTabDetail.gameObject.SetActive(false);
        friendTabList.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public override void GoBackOrClose()
    {
        
        if (friendTabDetail.gameObject.activeSelf)
        {
            OpenFriendTabList();
        }
        else
        {
            base.GoBackOrClose();
        }
        
    }
    /// <summary>
    /// Coroutine that redoes the selection after the current frame has finished rendering.
    /// </summary>
    public IEnumerator WaitForFrame()
    {
        yield return new WaitForEndOfFrame();
        SetFirstSelection();
    }
}
