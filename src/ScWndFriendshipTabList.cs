using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FriendshipTabList is the code that deals with all list behaviour in the friendship window.
/// The basic overview of this set of classes is as follows in order of hierarchy:
/// ScWndFriendship -> ScWndFriendshipWindow -> ScWndFriendshipTabList
///                        |                         ^
///                        v                         |
///               ScWndFriendShipTabCenter  -> ScWndFriendshipTabPeak
/// ScWndFriendShip is the overarching window manager.
/// ScWndFriendshipWindow is for all windows that are opened from the friendship window.
/// ScWndFriendshipTabList is specifically for the list of NPCs that the user can open the other windows from.
/// ScWndFrienshipTabCenter is for the center star item, which displays the star required for that level.
/// ScWndFriendshipTabPeak is for the unique peak infodump, and reward receiving.
/// </summary>
public class ScWndFriendshipTabList : ScWindowBhvrTab
{
    [SerializeField]
    private ScWndFriendship wndFriendship;
    [SerializeField]
    private Transform friendBoxesParent;
    [SerializeField]
    private GameObject friendBoxPrefab;
    [SerializeField]
    private ScScrollSmart scrollSmart;
    /// <summary>
    /// How to sort the friends
    /// </summary>
    private enum FriendSort
    {
        AtoZ,
        ZtoA,
        FriendshipHigh,
        FriendshipLow
    }
    
    List<ScWndFriendshipBox> friendBoxes = new List<ScWndFriendshipBox>();
    List<ScNPCSave> friends = new List<ScNPCSave>();
    /// <summary>
    /// Toggle state for the alphabetical button: 1 means the next press sorts Z to A, and 0 means A
    /// to Z. At -1 no case in SortFriendsAlphabetical matches, so the button does nothing until
    /// SortFriends has run once.
    /// </summary>
    int sortAToZ = -1;
    /// <summary>
    /// Same scheme for the relationship button: 1 means the next press sorts lowest first, and 0
    /// means highest first.
    /// </summary>
    int sortRelations = -1;
    FriendSort lastSort;
    private ScNPCManager npcManager;

    /// <summary>
    /// Set up this window one time at the beginning.
    /// </summary>
    public override void SetUpTabWindow()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();
        // The first reset of the tab sorts A to Z.
        lastSort = FriendSort.AtoZ;
        base.SetUpTabWindow();
    }
    
    /// <summary>
    /// Reset this window, which is called when this tab is pressed.
    /// </summary>
    public override void ResetTabWindow()
    {
        scrollSmart.ResetScrollPosition();
        // Reapplies the last sort so the order survives reopening the tab. This also re-arms both
        // toggle fields.
        SortFriends(lastSort);
        base.ResetTabWindow();
    }
    
    /// <summary>
    /// Generate the list of friends, which will put them all in the friends list for you to sort.
    /// </summary>
    public void GenerateFriendList()
    {
        var saveDict = npcManager.GetNPCSaveDict();
        // Only NPCs whose data can accept gifts are listed.
        friends = new List<ScNPCSave>();
        foreach (var npcSave in saveDict.Values)
        {
            if (npcSave.npcData.CanAcceptGifts())
            {
                friends.Add(npcSave);
            }
        }

        // Boxes are only ever added, never destroyed, so there are always at least as many boxes
        // as friends. Spare boxes are disabled in AssignNpcSaveToFriendBoxes.
        while (friends.Count > friendBoxes.Count)
        {
            CreateFriendBox();
        }
        
        // Boxes are filled in dictionary order here. The chosen order only applies once a sort
        // runs.
        AssignNpcSaveToFriendBoxes();
    }

    /// <summary>
    /// Create a friendship box that will list a single entry in the friends list.
    /// </summary>
    public void CreateFriendBox()
    {
        var friendGO = Instantiate(friendBoxPrefab);
        // Passing false keeps the prefab's local position and scale under the layout parent
        // instead of preserving its world position.
        friendGO.transform.SetParent(friendBoxesParent.transform, false);
        var friendBox = friendGO.GetComponent<ScWndFriendshipBox>();
        friendBox.SetFriendBoxReferences(npcManager, wndFriendship, this);
        friendBoxes.Add(friendBox);
    }
    
    /// <summary>
    /// Because this window has to generate the window itself, we pick the first object based on last selection, or
    /// if we do not have a last selection, default to the first friendship box that is active.
    /// </summary>
    /// <returns></returns>
    public override ScSelectableUI GetFirstSelectionTab()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(friendBoxesParent as RectTransform); // force rebuild because it sometimes errors on sort when the friendship window is open.
        var newSelection = defaultFirstSelect;
        if (lastSelection != null)
        {
            newSelection = lastSelection;
        }
        else
        {
            // If no box is active, for example when there are no friends, defaultFirstSelect is
            // returned.
            for (var i = 0; i < friendBoxes.Count; i++)
            {
                if (!friendBoxes[i].gameObject.activeSelf) continue;
                newSelection = friendBoxes[i];
                break;
            }
        }
        return newSelection;
    }
    
    /// <summary>
    /// Update the friends centers for when the npc changes.
    /// This lets us not have to resort the entire list.
    /// </summary>
    public void UpdateCrewList()
    {
        for (var i = 0; i < friendBoxes.Count; i++)
        {
            // Refreshes each box in place, so the current order is kept.
            friendBoxes[i].UpdateCrewData();
        }
    }

    /// <summary>
    /// Sort friends alphabetically, which toggles to reverse alphabetical
    /// </summary>
    public void SortFriendsAlphabetical()
    {
        switch (sortAToZ)
        {
            case 0:
                SortFriends(FriendSort.AtoZ);
                break;
            case 1:
                SortFriends(FriendSort.ZtoA);
                break;
        }
    }
    
    /// <summary>
    /// Sort friends based on friendship level and then points.
    /// </summary>
    public void SortFriendsRelationshipStatus()
    {
        switch (sortRelations)
        {
            case 0:
                SortFriends(FriendSort.FriendshipHigh);
                break;
            case 1:
                SortFriends(FriendSort.FriendshipLow);
                break;
        }
    }

    private void SortFriends(FriendSort sortBy)
    {
        lastSort = sortBy;
        switch (sortBy)
        {
            // Each case sets the toggles so the next press of the same button reverses the order,
            // and the other button restarts from its first order. Example: after AtoZ, sortAToZ is
            // 1 (next is ZtoA) and sortRelations is 0 (next is FriendshipHigh).
            case FriendSort.AtoZ:
                SortFriendsAZ();
                sortAToZ = 1;
                sortRelations = 0;
                break;
            case FriendSort.ZtoA:
                SortFriendsZA();
                sortAToZ = 0;
                sortRelations = 0;
                break;
            case FriendSort.FriendshipHigh:
                SortFriendsHigh();
                sortAToZ = 0;
                sortRelations = 1;
                break;
            case FriendSort.FriendshipLow:
                SortFriendsLow();
                sortAToZ = 0;
                sortRelations = 0;
                break;
        }
    }

    private void SortFriendsAZ()
    {
        friends = friends.OrderBy(
            npcSave => npcSave.npcData.GetName()).ToList();
        AssignNpcSaveToFriendBoxes();
    }

    private void SortFriendsZA()
    {
        friends = friends.OrderByDescending(
            npcSave => npcSave.npcData.GetName()).ToList();
        AssignNpcSaveToFriendBoxes();
    }

    void SortFriendsHigh()
    {
        // Sorts by level index descending, then points descending. The name, always A to Z, breaks
        // remaining ties so equal entries keep a fixed order.
        friends = friends.OrderByDescending(
            npcSave => npcSave.GetNPCSaveFriendLevel().GetFriendshipIndex())
            .ThenByDescending(npcSave => npcSave.GetFriendshipPts())
            // NPCS can have any number of friend points, but peaks need to be filled before you can move on.
            // We should never have a case where the 3rd friend level has 1 or more points. The cap should be 30
            .ThenBy(npcSave => npcSave.npcData.GetName()).ToList();
        AssignNpcSaveToFriendBoxes();
    }
    
    void SortFriendsLow()
    {
        // Mirror of SortFriendsHigh with level and points ascending. The name tie-break is still A
        // to Z.
        friends = friends.OrderBy(
                npcSave => npcSave.GetNPCSaveFriendLevel().GetFriendshipIndex())
            .ThenBy(npcSave => npcSave.GetFriendshipPts()).
            ThenBy(npcSave => npcSave.npcData.GetName()).ToList();
        AssignNpcSaveToFriendBoxes();
    }
    
    /// <summary>
    /// Take the sorted list and assign the correct npc save to the friend boxes, linking it up correctly.
    /// </summary>
    void AssignNpcSaveToFriendBoxes()
    {
        for (var i = 0; i < friendBoxes.Count; i++)
        {
            // Box i shows friends[i]. Example: with 5 boxes and 3 friends, boxes 0 to 2 show
            // friends 0 to 2, and boxes 3 and 4 are disabled.
            if (friends.Count > i)
            {
                friendBoxes[i].UpdateFriendshipBox(friends[i]);
            }
            else
            {
                friendBoxes[i].DisableFriendBox(); //we are going to disable to make it simpler to handle in other ways
            }
        }
    }
}
