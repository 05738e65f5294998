/*
 * Scores friendship day by the cards rolled for each NPC in the scene and shapes the cinematic
 * from that score. Setup first sorts the rolled cards into frog, robot and monkey lists and
 * derives a level string from their total. It then shows the three counts in the friendship cards
 * window and builds the dialogue from that level's text. The level is read again at the end, where
 * reaching lv_4 may add the final reward email.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScCinematicFriendshipDay : ScCinematicCustomSetup
{
  [SerializeField] private ScCinematicData cineData;
  [SerializeField] private ScCinematicDirector cineDirector;

  /// <summary>
  /// A score below cardsLevelOne is lv_0, below cardsLevelTwo is lv_1, and so on; a score at or
  /// above cardsLevelFour is lv_4. The checks run in field order.
  /// </summary>
  [SerializeField] private int cardsLevelOne;  
  [SerializeField] private int cardsLevelTwo; 
  [SerializeField] private int cardsLevelThree; 
  [SerializeField] private int cardsLevelFour; 

  [SerializeField] private ScItemData frogCardData;
  [SerializeField] private ScItemData robotCardData;
  [SerializeField] private ScItemData monkeyCardData;

  [Header("When player hits lv4 reward email once. Check if item is unlock to see if email was given.")]
  [SerializeField] ScEmailData finalEmailReward;

  private List<ScNPCData> frogFriends = new List<ScNPCData>();
  private List<ScNPCData> robotFriends = new List<ScNPCData>();
  private List<ScNPCData> monkeyFriends = new List<ScNPCData>();
  private int friendshipScore; 
  private string friendshipLevel;
  private ScNPCManager npcManager;

  public override void CustomCineSetup()
  {
    SetFriendshipScore(); 
    SetUpPopUpWindow();
    CustomizeCineText();
  }

  public void SetFriendshipScore()
  {
    npcManager = ScGameManager.Instance.GetNPCManager();

    foreach(ScCinematicNPCPaths npcInScene in cineDirector.GetNpcsInScene())
    {
      ScNPCData npcData = npcInScene.GetNPCData();
      ScNPCFriendshipLevel npcFriendLevel = npcManager.GetNPCSave(npcData).GetNPCSaveFriendLevel(); 
      // The card is chosen from the NPC's current friendship level; a null result means no card,
      // and that NPC adds nothing to the score.
      ScItemData cardRolled = npcData.GetFriendshipCardForEvent(npcFriendLevel.GetFriendshipEnum());

      //View each card turned over to display in the friend pop up window so player doesn't feel they missed out. 
      if(cardRolled != null)
      {
        if(cardRolled.saveID == frogCardData.saveID)
        {
          frogFriends.Add(npcData);
        } 
        else if(cardRolled.saveID == robotCardData.saveID)
        {
          robotFriends.Add(npcData); 
        }
        else if(cardRolled.saveID == monkeyCardData.saveID)
        {
          monkeyFriends.Add(npcData);
        }
        else
        {
          // A card matching none of the three kinds is logged and left out of the score.
          Debug.LogWarning("K: You are rolling a friendship card for an npc that is not set-up on the ScCinematicFriendshipDay custom script");
        }
      }
    }

    friendshipScore = frogFriends.Count + robotFriends.Count + monkeyFriends.Count; 

    // With thresholds 2, 4, 6 and 8, a score of 5 fails the first two checks and lands on lv_2.
    if(friendshipScore < cardsLevelOne)
    {
      friendshipLevel = "lv_0"; 
    }
    else if(friendshipScore < cardsLevelTwo)
    {
      friendshipLevel = "lv_1"; 
    }
    else if(friendshipScore < cardsLevelThree)
    {
      friendshipLevel = "lv_2"; 
    }
    else if(friendshipScore < cardsLevelFour)
    {
      friendshipLevel = "lv_3"; 
    }
    else
    {
      friendshipLevel = "lv_4"; 
    }
  }

  private void SetUpPopUpWindow()
  {
    ScWndEvFriendshipCards wnd = (ScWndEvFriendshipCards)ScUIManager.Instance.GetWindowBhvr(Window.evFriendshipCards);
    // Only the size of each list is passed, so the window receives counts per card kind, not the
    // NPCs themselves.
    wnd.SetFriendshipCards(frogFriends.Count, robotFriends.Count, monkeyFriends.Count); 
  }

  public void CustomizeCineText()
  {
    // The ending lines are stored under the cinematic's save ID, an underscore and the level,
    // giving a suffix such as "_lv_2".
    string customFriendshipDayKey = cineData.saveID + "_" + friendshipLevel;
    ScCinematicText openingCineText = ScLocalizationManager.Instance.GetCineText(cineData.saveID);
    ScCinematicText finalCineText = ScLocalizationManager.Instance.GetCineText(customFriendshipDayKey);
    if(openingCineText == null )
    {
      Debug.LogError("K: The friendship day cine is missing intro text: " + cineData.saveID);
    }

    if(finalCineText == null)
    {
      Debug.LogError("K: The friendship day cine is missing text for the following ending level: " + friendshipLevel);
    }

    ScGeneralText[] openingCineDialogue = openingCineText.CineDialogue;
    ScGeneralText[] finalCineDialogue = finalCineText.CineDialogue;
    
    //1. Add intro entries
    //2. add final ending level cards;
    // 3. add outro entry of "You gave your N T camera"

    List<ScGeneralText> combinedCineSaves = new List<ScGeneralText>();
    // The opening text must hold at least three entries: the first two open the scene, and the
    // third closes it after the level lines.
    combinedCineSaves.Add(openingCineDialogue[0]);
    combinedCineSaves.Add(openingCineDialogue[1]);

    for(int i = 0; i < finalCineDialogue.Length; i++)
    {
      combinedCineSaves.Add(finalCineDialogue[i]);
    }
    combinedCineSaves.Add(openingCineDialogue[2]);

    ScGeneralText[] combinedCineData = new ScGeneralText[combinedCineSaves.Count];

    for(int i = 0; i < combinedCineSaves.Count; i++)
    {
      combinedCineData[i] = combinedCineSaves[i];
    }
    ScCinematicText combinedCineText = new ScCinematicText(cineData.saveID, combinedCineData);

    cineDirector.SetCustomCineText(combinedCineText);
  }

  public override void CustomCineEnd()
  {
    if(friendshipLevel.Equals("lv_4"))
    {
      // The reward email is added at most once here. It is added when any attachment's tracked
      // reward count is zero or below, and the method returns right after.
      ScTrackerSave trackerSave = ScTrackerManager.Instance.GetTrackerSave();  
      ScItemAmount[] itemRewards = finalEmailReward.GetEmailAttachments();
      for(int i = 0; i < itemRewards.Length; i++)
      {
        ScItemData rewardedItem = itemRewards[i].GetItemData();
        ScTrackerSingleSave trackerData = trackerSave.GetTrackerSingleSave(rewardedItem); 
        float rewardCount = trackerData.GetTrackerSingleCount(TrackAction.Reward); 

        if(rewardCount <= 0)
        {
          ScGameManager.Instance.GetEmailManager().AddEmail(finalEmailReward); 
          return; 
        }
      }
    }
  }
}
