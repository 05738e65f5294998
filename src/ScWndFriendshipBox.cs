using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Selectable list entry for one NPC. It is instantiated at runtime, so SetFriendBoxReferences must
/// be called before UpdateCrewData or ClickAction.
/// </summary>
public class ScWndFriendshipBox : ScSelectableUI
{
    [SerializeField]
    Image npcImage; //The NPC portrait
    [SerializeField]
    TextMeshProUGUI npcNameText; //name of the NPC
    [SerializeField]
    TextMeshProUGUI npcTitle; //title of the NPC
    [SerializeField]
    TextMeshProUGUI npcFriendshipLevel; //friendship level of the level

    [SerializeField]
    GameObject bestFriendIcon; //show best friend icon
    [SerializeField]
    GameObject romanticIcon; //show romantic icon
    [SerializeField]
    GameObject talkToFull; //the max the player can talk to the character that day
    [SerializeField]
    GameObject[] giftsActive; //gifts the player has given this week, fills from front back

    [SerializeField]
    Image friendshipBarFill; //this is the image for the bar filling

    [SerializeField]
    ScNPCSave npcSave; //the npc save. Should exist in npc manager

    ScWndFriendship wndFriendship; //Reference to the friend window for the list
    ScWndFriendshipTabList friendTabList; //Reference to the friend tab list object for storing what is selected
    ScNPCManager npcManager; //reference to the npc manager for values

    //Setting up the friend box. It is instantiated so we have to have the values set around UI spawning
    public void SetFriendBoxReferences(ScNPCManager npcManage, ScWndFriendship wndFriend, ScWndFriendshipTabList tabList)
    {
        npcManager = npcManage;
        wndFriendship = wndFriend;
        friendTabList = tabList;
    }

    //updates the crew box for the friendship list
    public void UpdateFriendshipBox(ScNPCSave save)
    {
        npcSave = save;
        npcImage.sprite = save.npcData.GetPortrait(NPCPortrait.PhotoCrop);
        // Exactly one of the two icons shows: romantic when single, best friend otherwise.
        bool isSingle = npcSave.npcData.IsSingle() ;
        bestFriendIcon.SetActive(!isSingle);
        romanticIcon.SetActive(isSingle);

        UpdateCrewData();
    }

    public void UpdateCrewData()
    {
        //only show if it is a member of the crew
        gameObject.SetActive(npcSave.OnCrew());
        npcNameText.text = npcSave.npcData.GetName();
        npcTitle.text = npcSave.npcData.GetTitle();
        npcFriendshipLevel.text = npcSave.GetNPCSaveFriendLevel().GetFriendshipTitleText();

        // Needs npcManager from SetFriendBoxReferences.
        friendshipBarFill.fillAmount = (npcSave.GetFriendshipPts() / npcManager.GetMaxFriendshipPoints());

        // Marks the day's talk as used once at least one casual dialogue has happened.
        talkToFull.SetActive(npcSave.GetCasualDialogueCount() >= 1);

        // giftsActive needs at least two entries. For example, 1 gift this week turns on only the
        // first.
        int giftsDone = npcSave.GetGiftWkCount();
        giftsActive[0].SetActive(giftsDone > 0);
        giftsActive[1].SetActive(giftsDone > 1);
    }

    //Disables the npc box
    public void DisableFriendBox()
    {
        gameObject.SetActive(false);
    }

    public override void ClickAction()
    {
        // Records this box as the last selection before the list tab is hidden.
        friendTabList.SetLastSelection(this);
        wndFriendship.OpenFriendTabDetails(npcSave);
    }
}
