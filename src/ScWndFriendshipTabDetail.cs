using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Detail tab for one NPC. Favorite and observation boxes are pooled and grow as needed, and
/// surplus boxes are turned off.
/// </summary>
public class ScWndFriendshipTabDetail : ScWindowBhvrTab
{

    [SerializeField]
    Image npcImage; //The NPC portrait
    [SerializeField]
    TextMeshProUGUI npcName;
    [SerializeField]
    TextMeshProUGUI npcTitle;
    [SerializeField]
    TextMeshProUGUI npcRelationship;

    [SerializeField]
    TextMeshProUGUI friendshipLevel;
    [SerializeField]
    Image friendshipFill; //the friend level fill amount

    [SerializeField]
    Image housingImage; //image of cabin, generic or their own
    [SerializeField]
    GameObject roomKeyEmpty; //no access silhouette
    [SerializeField]
    GameObject roomKeyFull; //an actually room key
    [SerializeField]
    GameObject[] deckObjects; //shows the deck the npc is located on
    [SerializeField]
    GameObject talkToFull; //the max the player can talk to the character that day
    [SerializeField]
    GameObject bestFriendIcon; //show best friend icon/button for them
    [SerializeField]
    GameObject romanticIcon; //show romantic icon/button for them
    [SerializeField]
    GameObject[] giftsActive; //gifts the player has given this week, fills from front back
    [SerializeField]
    GameObject favItemBoxPrefab; //the prefab for each item box
    [SerializeField]
    GameObject favItemContent; //the parent to instantiate the items under
    [SerializeField]
    GridLayoutGroup favItemGridLayout; //the grid layout for the favorites

    List<ScItemBox> favItemBoxes = new List<ScItemBox>(); //all the item boxes

    [SerializeField]
    ScWndFriendshipObservBox[] observBoxesPreBuilt; //the ones already inside the prefab
    [SerializeField]
    GameObject observationBoxPrefab; //The prfaeb for each box of observation
    [SerializeField]
    GameObject observationContent; //The parent to instantiate the box under
    List<ScWndFriendshipObservBox> observationBoxes = new List<ScWndFriendshipObservBox>(); //all the item boxes
    [SerializeField]
    ScWndFriendshipLocOverlay locatorOverlay; //locator overlay

    ScNPCSave npcSave; //the current npc being show
    ScNPCManager npcManager; //reference to the npc manager for values
    ScNPCFriendshipLevel roomAccessLevel;

    public override void SetUpTabWindow()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();
        locatorOverlay.SetUpWindowOverlay();
        // Room access is granted at the Friend level or above.
        roomAccessLevel = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.Friend);
        // Prebuilt boxes go into the pool first, so they are used before any are instantiated.
        // This method should run once, or the same boxes are added twice.
        for(int i=0; i<observBoxesPreBuilt.Length; i++)
        {
            observationBoxes.Add(observBoxesPreBuilt[i]);
        }
        base.SetUpTabWindow();
    }

    //Updates the details that are on the tab detail screen
    public void UpdateNPCDetails(ScNPCSave npcSaveToSet)
    {
        npcSave = npcSaveToSet;
        npcImage.sprite = npcSave.npcData.GetPortrait(NPCPortrait.Photo);
        npcName.text = npcSave.npcData.GetName();
        npcTitle.text = npcSave.npcData.GetTitle();
        npcRelationship.text = npcSave.npcData.GetRelationship();
        // Same rule as the list box: one casual dialogue fills the day.
        talkToFull.SetActive(npcSave.GetCasualDialogueCount() >= 1);
        friendshipLevel.text = npcSave.GetNPCSaveFriendLevel().GetFriendshipTitleText();
        friendshipFill.fillAmount = (npcSave.GetFriendshipPts() / npcManager.GetMaxFriendshipPoints());
        bool isSingle = npcSave.npcData.IsSingle();
        bestFriendIcon.SetActive(!isSingle);
        romanticIcon.SetActive(isSingle);


        int giftsDone = npcSave.GetGiftWkCount();
        // giftsActive needs at least two entries.
        giftsActive[0].SetActive(giftsDone > 0);
        giftsActive[1].SetActive(giftsDone > 1);

        //Shows if accessible and if have access key or not
        housingImage.sprite = npcSave.npcData.GetHouseSprite();
        // The empty key shows whenever the room is locked. The full key is added once the NPC
        // reaches roomAccessLevel.
        if(npcSave.npcData.HasLockedRoom())
        {
            roomKeyEmpty.SetActive(true);
            roomKeyFull.SetActive(npcManager.IsNpcAtOrAboveFriendLv(npcSave, roomAccessLevel));
        }
        else
        {
            roomKeyEmpty.SetActive(false);
        }

        //Show the deck the npc is on
        int deckNumber = npcSave.npcData.GetDeckLocated();
        for (int i = 0; i < deckObjects.Length; i++)
        {
            // Only the deck at deckNumber is shown. A value outside the array hides all of them.
            deckObjects[i].SetActive(i == deckNumber);
        }

        SetUpFavoriteItems();
        SetUpObservations();
    }

    //sets the favorite items from the save
    public void SetUpFavoriteItems()
    {
        List<string> favorites = npcSave.GetUnlockedFavorites();
        int itemTotal = npcSave.npcData.GetItemFavoritesCount();
        //set up the grid
        if(itemTotal < 9)
        {
            favItemGridLayout.childAlignment = TextAnchor.UpperCenter;
        }
        else
        {
            favItemGridLayout.childAlignment = TextAnchor.UpperLeft;
        }

        //setting up enough boxes
        while(itemTotal > favItemBoxes.Count)
        {
            CreateFavoriteBox();
        }

        for(int i=0; i<favItemBoxes.Count; i++)
        {
            if(i < itemTotal)
            {
                ScItemData itemData = npcSave.npcData.GetFavoriteItem(i);
                // A favorite is shown only once its itemGroupID is in the unlocked list. Otherwise
                // its box is hidden.
                if(favorites.Contains(itemData.itemGroupID))
                {
                    favItemBoxes[i].SetUpItemBox(itemData, 1);
                    favItemBoxes[i].gameObject.SetActive(true);
                }
                else
                {
                    favItemBoxes[i].gameObject.SetActive(false);
                }
                
            }
            else
            {
                favItemBoxes[i].gameObject.SetActive(false);
            }
        }
    }

    //Create a favorite box object
    void CreateFavoriteBox()
    {
        GameObject favoriteObj = GameObject.Instantiate(favItemBoxPrefab, favItemContent.transform);
        ScItemBox favoriteBox = favoriteObj.GetComponent<ScItemBox>();
        favItemBoxes.Add(favoriteBox);
    }

    //sets up the observations from the save
    public void SetUpObservations()
    {
        int observationBoxTotal = npcSave.npcData.GetObservationCount();
        // Only the shortfall is created, so the pool never shrinks.
        while(observationBoxTotal> observationBoxes.Count)
        {
            CreateObservationBox();
        }

        for (int i=0; i<observationBoxes.Count; i++)
        {
            if(i < observationBoxTotal)
            {
                // Every observation slot up to the NPC's count is shown, with locked ones
                // displaying the lock markup.
                if(npcSave.IsObservationUnlocked(i))
                {
                    observationBoxes[i].UnlockObservation(npcSave.npcData.GetObservation(i));
                }
                else
                {
                    observationBoxes[i].LockObservation();
                }
            }
            else
            {
                observationBoxes[i].TurnOffObservationBox();
            }
        }
    }

    //Create a observation box object
    void CreateObservationBox()
    {
        GameObject observationObj = GameObject.Instantiate(observationBoxPrefab, observationContent.transform);
        ScWndFriendshipObservBox observationBox = observationObj.GetComponent<ScWndFriendshipObservBox>();
        observationBoxes.Add(observationBox);
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        // Needs at least one observation box, prebuilt or created, or this throws.
        return observationBoxes[0];
    }

    public void OpenCrewLocator()
    {
        // The overlay is filled before it opens. npcSave must already be set by UpdateNPCDetails.
        locatorOverlay.LocateCrewMember(npcSave, npcManager);
        ScUIManager.Instance.OpenWindowOverlay(locatorOverlay);
    }
}
