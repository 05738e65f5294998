/*
 * Runs the second New Year's Eve cinematic with one chosen suitor and a bonus choice. Setup picks
 * the suitor, builds the dialogue from shared intro and outro lines placed around the suitor's own
 * lines, puts the suitor into one NPC path of the director, and then subscribes to option
 * selection. The first selected option queues a quarterly stat bonus and unsubscribes. Disabling
 * the component unsubscribes if no option was picked. Suitor selection must come first, because
 * both the text key and the path override read suitorData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScCinematicNewYearsEve02 : ScCinematicCustomSetup
{
  [SerializeField] private ScCinematicData cineData;
  [SerializeField] private ScCinematicDirector cineDirector;
  [SerializeField] private int suitorPathIndex;
  [SerializeField] private ScNPCData[] npcsThatCanArrive;
  [SerializeField] private string debugSuitorID = string.Empty;
  [SerializeField] private ScStatReward statBonusCrew;
  [SerializeField] private ScStatReward statBonusShip;
  [SerializeField] private ScStatReward statBonusProduction;
  [SerializeField] private ScStatReward statBonusMicrobes;

  private ScNPCData suitorData;
  private ScNPCManager npcManager;
  /// <summary>
  /// Tracks whether ListenForBonusSelection is attached, so that it is removed at most once.
  /// </summary>
  private bool subscribeTextOptions = false;

  private void OnDisable()
  {
    if(subscribeTextOptions)
    {
      ScUIManager.Instance.OptionSelectedListeners -= ListenForBonusSelection;
      subscribeTextOptions = false; 
    }
  }

  public override void CustomCineSetup()
  {
    SetDateableVariables();
    CustomizeCineText();
    SetSuitorDataInDirector();

    ScUIManager.Instance.OptionSelectedListeners += ListenForBonusSelection;
    subscribeTextOptions = true;
  }

  public void SetDateableVariables()
  {

    npcManager = ScGameManager.Instance.GetNPCManager();

    // A non-empty debug ID skips the stat-based choice; that NPC is unlocked and added to the crew
    // if needed.
    if(debugSuitorID != string.Empty)
    {
      SetSuitorDebug(); 
      return; 
    }

    SetSuitorBasedOnStats();
  }

  public void SetSuitorDebug()
  {
    Debug.LogWarning("K: Setting the suitor from the debug option not based on stats, make sure to clear the debug field when finished testing. " + debugSuitorID);
    suitorData = npcManager.GetNPCDataRef(debugSuitorID);
    ScNPCSave suitorSave = npcManager.GetNPCSave(suitorData); 
    if(!suitorSave.OnCrew())
    {
      npcManager.UnlockNPC(suitorSave); 
      npcManager.AddNPCToCrew(suitorSave, false);
    }
  }

  public void SetSuitorBasedOnStats()
  {
    List<ScNPCSave> successfulDates = new List<ScNPCSave>();
    // Only listed NPCs who are currently on the crew are candidates.
    for(int i = 0; i < npcsThatCanArrive.Length; i++)
    {
      if(npcManager.GetNPCSave(npcsThatCanArrive[i]).OnCrew())
      {
        successfulDates.Add(npcManager.GetNPCSave(npcsThatCanArrive[i])); 
      }
    }
    
    string engagedID = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.Engaged).saveID; 
    string marriedID = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.Married).saveID; 

    // An engaged or married candidate wins outright; if there are several, the last one in list
    // order is kept.
    for(int i = 0; i < successfulDates.Count; i++)
    {
      string currentFriendLevelID = successfulDates[i].GetFriendLvID(); 
      if(currentFriendLevelID == engagedID || currentFriendLevelID == marriedID)
      {
        suitorData = successfulDates[i].npcData; 
      }
    }

    // Otherwise the highest friendship points win, courtship count breaks ties, and a random pick
    // breaks any tie left. Example: A has 50 points and 2 courtships, B has 50 and 3, C has 40.
    // Sorted, the order is B, A, C; C is dropped for fewer points, A is dropped for fewer
    // courtships, and B is chosen.
    if(suitorData == null)
    {
      // Order Suitors
      List<ScNPCSave> suitorsOrdered =
            (successfulDates.OrderByDescending(friendPts => friendPts.GetFriendshipPts())
             .ThenByDescending(courtships => courtships.GetCourtshipCount())).ToList();

      // This needs at least one candidate; after sorting, index 0 holds the highest points.
      float maxOrderScore = suitorsOrdered[0].GetFriendshipPts(); 
      // Walking backward keeps the lower indices valid during removal, and stopping above 0 always
      // keeps the top entry.
      for(int i = suitorsOrdered.Count - 1; i > 0; i--)
      {
        if(suitorsOrdered[i].GetFriendshipPts() < maxOrderScore)
        {
          suitorsOrdered.Remove(suitorsOrdered[i]);
        }
      }

      if(suitorsOrdered.Count > 1)
      {
        int maxGroupCourtships = suitorsOrdered[0].GetCourtshipCount();
        for(int i = suitorsOrdered.Count - 1; i > 0; i--)
        {
          if(suitorsOrdered[i].GetCourtshipCount() < maxGroupCourtships)
          {
            suitorsOrdered.Remove(suitorsOrdered[i]);
          }
        }
      }

      if(suitorsOrdered.Count > 1)
      {
        // The integer form of Random.Range excludes the upper bound, so any index in the tied
        // group can be drawn.
        int chosenSuitor = Random.Range(0, suitorsOrdered.Count);
        suitorData = suitorsOrdered[chosenSuitor].npcData;
      }
      else
      {
        suitorData = suitorsOrdered[0].npcData;
      }
    }
  }

  public void CustomizeCineText()
  {
    // The suitor's lines are stored under the cinematic's save ID, an underscore and the suitor's
    // save ID.
    string cinematicKey = cineData.saveID + "_" + suitorData.saveID;
    ScCinematicText openingCineText = ScLocalizationManager.Instance.GetCineText(cineData.saveID);
    ScCinematicText dynamicCineText = ScLocalizationManager.Instance.GetCineText(cinematicKey);
    if(openingCineText == null)
    {
      Debug.LogError("K: The new years eve 02 cine is missing intro text: " + cineData.saveID);
    }

    if(dynamicCineText == null)
    {
      Debug.LogError("K: The new years eve 02 cine is missing text for the following NPC and date number: " + suitorData.saveID);
    }
    
    ScGeneralText[] openingSaves = openingCineText.CineDialogue;
    ScGeneralText[] dynamicTextSaves = dynamicCineText.CineDialogue;

    List<ScGeneralText> combinedCineSaves = new List<ScGeneralText>();

    //Put intro entries in array
    for(int i = 0; i < openingSaves.Length; i++)
    {
      // Entries keyed "Intro" open the night and entries keyed "Outro" close it after the suitor
      // lines; entries with any other key are dropped.
      if(openingSaves[i].Key == "Intro")
      {
        combinedCineSaves.Add(openingSaves[i]);
      }
    }

    //Put the cine for person we are going on a date with
    for(int i = 0; i < dynamicTextSaves.Length; i++)
    {
      combinedCineSaves.Add(dynamicTextSaves[i]);
    }

    //Finish off the night
    for(int i = 0; i < openingSaves.Length; i++)
    {
      if(openingSaves[i].Key == "Outro")
      {
        combinedCineSaves.Add(openingSaves[i]);
      }
    }

    ScGeneralText[] combinedCineData = new ScGeneralText[combinedCineSaves.Count];
    for(int i = 0; i < combinedCineData.Length; i++)
    {
      combinedCineData[i] = combinedCineSaves[i];
    }
    ScCinematicText combinedCineText = new ScCinematicText(cineData.saveID, combinedCineData);

    cineDirector.SetCustomCineText(combinedCineText);
  }

  public void SetSuitorDataInDirector()
  {
    ScCinematicNPCPaths[] npcsInScene = cineDirector.GetNpcsInScene();
    npcsInScene[suitorPathIndex].OverrideNPCData(suitorData); 
    cineDirector.SetNPCsInScene(npcsInScene);
  }

  public void ListenForBonusSelection(int optionSelected)
  {
    // Unsubscribing first means only the first selection after setup grants a bonus.
    ScUIManager.Instance.OptionSelectedListeners -= ListenForBonusSelection;
    subscribeTextOptions = false; 
    // Options 1 to 4 map to the crew, ship, production and microbes bonuses; any other value
    // grants nothing but still ends the listening.
    switch(optionSelected)
    {
      case 1: //Crew
        ScPlayerStats.Instance.AdjustStatQuarterlyQueue(statBonusCrew.GetStatToAdjust(), statBonusCrew.GetAmountToAdjust()); 
      break;
      case 2: //Ship
        ScPlayerStats.Instance.AdjustStatQuarterlyQueue(statBonusShip.GetStatToAdjust(), statBonusShip.GetAmountToAdjust()); 
      break;
      case 3: //Production
        ScPlayerStats.Instance.AdjustStatQuarterlyQueue(statBonusProduction.GetStatToAdjust(), statBonusProduction.GetAmountToAdjust()); 
      break;
      case 4: //Microbes
        ScPlayerStats.Instance.AdjustStatQuarterlyQueue(statBonusMicrobes.GetStatToAdjust(), statBonusMicrobes.GetAmountToAdjust());
      break;
      default:
      break;
    }
  }

  public override void CustomCineEnd()
  {
    return;
  }
}
