/*
 * Board window that lists microbe groups, one box per group, each box showing progress toward a
 * counter reward. SetUpMicrobeBoard grows a pool of boxes from a prefab and binds each box to its
 * group's save, and every opening refreshes them. Claiming a reward stores it and closes the
 * window; the reward is awarded only in AfterClosing. The claimed box's details stay remembered,
 * so the next opening reselects that box and keeps the scroll position.
 */
using System.Collections.Generic;
using UnityEngine;
using UI;

public class ScWndMicrobeBoard : ScWindowBhvr
{
    [SerializeField] private Transform microbeBoxesParent;
    [SerializeField] private GameObject microbeBoxPrefab;
    [SerializeField] private Sprite goodMicrobeIcon, badMicrobeIcon, neutralMicrobeIcon, wildMicrobeIcon;
    [SerializeField] private ScScrollSmart scrollSmart;

    /// <summary>
    /// Pool of boxes; boxes are added but never removed.
    /// </summary>
    List<ScWndMicrobeBoardBox> microbeBoxes = new List<ScWndMicrobeBoardBox>();

    /// <summary>
    /// Reward waiting to be awarded once the window has closed; cleared on each opening.
    /// </summary>
    ScMicrobeCounterData rewardWhenClosed;

    /// <summary>
    /// Selection restored on the next opening; null means start from the top.
    /// </summary>
    ScSelectableUI lastSelectionPersist;

    ScMicrobeManager microbeManager;

    public void SetUpMicrobeBoard(List<ScItemData> microbeGroupList)
    {
        microbeManager = ScGameManager.Instance.GetMicrobeManager();
        // Creates boxes until there is at least one per group.
        while (microbeGroupList.Count > microbeBoxes.Count)
        {
            CreateMicrobeBox();
        }

        for(int i = 0; i < microbeBoxes.Count; i++)
        {
            // Each box gets the group save looked up by the item's group ID.
            microbeBoxes[i].SetMicrobeInBox(microbeManager.GetMicrobeSingleSave(microbeGroupList[i].itemGroupID));
        }
    }

    public void CreateMicrobeBox()
    {
        GameObject newMicrobeBox = Object.Instantiate(microbeBoxPrefab);
        // With worldPositionStays false, the box takes the parent's layout instead of keeping its
        // world position.
        newMicrobeBox.transform.SetParent(microbeBoxesParent, false);
        ScWndMicrobeBoardBox microbeBox = newMicrobeBox.GetComponent<ScWndMicrobeBoardBox>();
        // The back reference is set before SetMicrobeInBox, which passes it on to the box details.
        microbeBox.SetMicrobeBoxReferences(this);
        microbeBoxes.Add(microbeBox);
    }

    public Sprite GetHiddenMicrobeIcon(MicrobeType microbeType)
    {
        switch (microbeType)
        {
            case MicrobeType.Good:
                return goodMicrobeIcon;

            case MicrobeType.Bad:
                 return badMicrobeIcon;

            case MicrobeType.Neutral:
                return neutralMicrobeIcon;

            case MicrobeType.Wild:
                return wildMicrobeIcon;
            // Unknown types fall back to the good icon.
            default:
                return goodMicrobeIcon;
        }
    }


    public override void BeforeOpening()
    {
        base.BeforeOpening();
        rewardWhenClosed = null;

        // Scroll resets only when there is no remembered selection, so after a claim the list
        // stays where it was.
        if (lastSelectionPersist == null)
        {
            scrollSmart.ResetScrollPosition();

        }

        RefreshMicrobeBoxes();
    }

    void RefreshMicrobeBoxes()
    {
        for(int i = 0; i < microbeBoxes.Count; i++)
        {
            microbeBoxes[i].RefreshMicrobeStats();
        }
    }

    public void SetLastSelectionPersist(ScSelectableUI lastSelect)
    {
        lastSelectionPersist = lastSelect;
    }

    public override void SetFirstSelection()
    {
        // Order of preference: remembered selection, then the first box's details, then the window
        // default.
        ScSelectableUI selectionToBe = defaultFirstSelect;
        if(lastSelectionPersist != null)
        {
            selectionToBe = lastSelectionPersist;
        }
        else if(microbeBoxes.Count > 0)
        {
            selectionToBe = microbeBoxes[0].GetMicrobeBoxDetails();
        }
        ScInputManager.Instance.SetSelectable(selectionToBe);
        base.SetFirstSelection();
    }

    public ScMicrobeCounterData GetMicrobeCounterData(string rewardID)
    {
        // An empty ID means there is no reward, so it returns null.
        if (rewardID != string.Empty)
        {
            return microbeManager.GetMicrobeCounterReward(rewardID);
        }
        return null;
    }


    public void ClaimMicrobeReward(ScMicrobeCounterData rewardData)
    {
        // The reward is only stored here; it is awarded in AfterClosing once CloseSelf completes.
        rewardWhenClosed = rewardData;
        CloseSelf();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        // After a reward, lastSelectionPersist is kept for the next opening; a plain close clears
        // it.
        if(rewardWhenClosed != null)
        {
            microbeManager.AwardMicrobeCounterReward(rewardWhenClosed);
            rewardWhenClosed = null;
        }
        else
        {
            lastSelectionPersist = null;
        }      
    }
}
