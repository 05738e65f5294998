/*
 * Builds the engagement cinematic around the player's spouse. Setup resolves the spouse from the
 * player stats save, puts the spouse-specific dialogue ahead of the standard lines, and swaps the
 * spouse's data into one NPC path of the director. The first step fills spouseID and spouseData,
 * which the later two steps read. At the end the spouse save is marked engaged, and one engagement
 * ring is taken from the inventory if one is present.
 */
using UnityEngine;

public class ScCinematicEngagement : ScCinematicCustomSetup
{
  [SerializeField] private ScCinematicData cineData;
  [SerializeField] private ScCinematicDirector cineDirector;
  [SerializeField] private int spouseIndex;
  [SerializeField] private ScItemData engagementRingData;
  [SerializeField] private string debugSpouseID = "npc_7"; 

  private string spouseID;
  private ScNPCData spouseData;
  private ScNPCSave spouseSave;
  private ScNPCManager npcManager;

  public override void CustomCineSetup()
  {
    SetEngagementVariables();
    CustomizeCineText();
    SetSpouseDataInDirector();
  }

  public void SetEngagementVariables()
  {
    npcManager = ScGameManager.Instance.GetNPCManager();
    ScPlayerStatsSave activePlayerSaveStats = ScPlayerStats.Instance.GetPlayerStatsSave(); 
    spouseID = activePlayerSaveStats.GetSpouseID();

    // With no spouse on record, the debug ID is used instead, and that NPC is unlocked and added
    // to the crew if not already on it.
    if(spouseID == string.Empty)
    {
      Debug.LogWarning("K: The player does not have a spouse, defaulting to the debug spouse id for debugging only: " + debugSpouseID);
      spouseID = debugSpouseID;
      spouseData = npcManager.GetNPCDataRef(spouseID);
      spouseSave = npcManager.GetNPCSave(spouseData); 
      if(!spouseSave.OnCrew())
      {
        npcManager.UnlockNPC(spouseSave); 
        npcManager.AddNPCToCrew(spouseSave, false); 
      }
    }
    else
    {
      spouseData = npcManager.GetNPCDataRef(spouseID);
      spouseSave = npcManager.GetNPCSave(spouseData);
    }
  }

  public void CustomizeCineText()
  {
    // The spouse lines are stored under the cinematic's save ID, an underscore and the spouse ID.
    string combinedCineKey = cineData.saveID + "_" + spouseID;
    ScCinematicText standardCineText = ScLocalizationManager.Instance.GetCineText(cineData.saveID);
    ScCinematicText spouseCineText = ScLocalizationManager.Instance.GetCineText(combinedCineKey);
    ScGeneralText[] standardCineSave = standardCineText.CineDialogue;
    ScGeneralText[] spouseCineSave = spouseCineText.CineDialogue;
    // Spouse lines come first, then the standard ones. For 3 spouse and 5 standard entries the
    // result holds 8, with spouse lines at 0 to 2 and standard lines at 3 to 7.
    ScGeneralText[] combinedCineSaves = new ScGeneralText[spouseCineSave.Length + standardCineSave.Length];
    int combinedSavesIndex = 0;

    for(int i = 0; i < spouseCineSave.Length; i++)
    {    
      combinedCineSaves[combinedSavesIndex] = spouseCineSave[i];
      combinedSavesIndex++;
    }

    for(int i = 0; i < standardCineSave.Length; i++)
    {
      combinedCineSaves[combinedSavesIndex] = standardCineSave[i];
      combinedSavesIndex++;
    }

    ScCinematicText combinedSpouseCineText = new ScCinematicText("customEngagement", combinedCineSaves);

    cineDirector.SetCustomCineText(combinedSpouseCineText);
  }

  public void SetSpouseDataInDirector()
  {
    ScCinematicNPCPaths[] npcsInScene = cineDirector.GetNpcsInScene();
    // spouseIndex picks which scene path plays the spouse, so it must lie within the array.
    npcsInScene[spouseIndex].OverrideNPCData(spouseData); 
    cineDirector.SetNPCsInScene(npcsInScene);
  }

  public override void CustomCineEnd()
  {
    spouseSave.GetEngaged();

    if(ScInventoryManager.Instance.GetSaveItem(engagementRingData) != null)
    {
      ScInventoryManager.Instance.RemoveItemsByData(engagementRingData, 1);
    }
  }
}
