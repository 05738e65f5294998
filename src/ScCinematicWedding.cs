/*
 * Stages the wedding cinematic between the player and their spouse and records the marriage. Setup
 * runs in order: resolve the spouse, names and party titles; fill the placeholders in the
 * cinematic text; move the spouse into a fixed NPC slot with its own walk path; then save the
 * player's current outfit and dress the player for the wedding. At the end, both the spouse save
 * and the player stats record the marriage, and the saved outfit is put back.
 */
using System.Linq;
using UnityEngine;

public class ScCinematicWedding : ScCinematicCustomSetup
{
  [SerializeField] private ScCinematicData cineData;
  [SerializeField] private ScCinematicDirector cineDirector;
  [SerializeField] private int spouseIndex;
  [SerializeField] private ScWalkPathCine spouseWalkPath;

  [SerializeField] private string wifeTextKey;
  [SerializeField] private string husbandTextKey;
  [SerializeField] private string debugSpouseID = "npc_7"; 

  [SerializeField] private ScItemDataCustomize femaleWeddingHat;
  [SerializeField] private ScItemDataCustomize maleWeddingHat;
  [SerializeField] private ScItemDataCustomize accessoryNone;

  [SerializeField] private ScItemDataCustomize femaleShirtColor;
  [SerializeField] private ScItemDataCustomize maleShirtColor;

  [SerializeField] private ScItemDataCustomize femalePantColor;
  [SerializeField] private ScItemDataCustomize malePantColor;

  private string playerName;
  private string spouseName;
  private string playerWeddingTitle;
  private string spouseWeddingTitle;

  
  /// <summary>
  /// These hold the outfit pieces worn before the wedding; SetPlayerOutfit fills them and
  /// RevertPlayerOutfit restores them.
  /// </summary>
  ScItemDataCustomize savedHat;
  ScItemDataCustomize savedAccessory;
  ScItemDataCustomize savedShirtColor;
  ScItemDataCustomize savedPantColor;

  private ScNPCData spouseData; 
  private ScNPCSave spouseSave; 
  private ScNPCManager npcManager; 
  private ScPlayerCustomize playerCustomize;
  private ScPlayerCustomizeSave customizeSave;

  public override void CustomCineSetup()
  {
    SetWeddingVariables();
    CustomizeCineText();
    SetSpouseDataInDirector();
    SetPlayerOutfit();
  }

  public void SetWeddingVariables()
  {
    npcManager = ScGameManager.Instance.GetNPCManager();

    ScPlayerStatsSave activeSaveStats = ScPlayerStats.Instance.GetPlayerStatsSave(); 
    playerName = activeSaveStats.GetPlayerName();

    string spouseID = activeSaveStats.GetSpouseID(); 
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
    spouseName = spouseData.GetName();

    //Setting up party titles
    playerWeddingTitle = ScLocalizationManager.Instance.GetText(wifeTextKey).TextSet[0].Text;
    playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager(); 
    customizeSave = playerCustomize.GetPlayerCustomizationSave(); 
    // The player's title starts as the wife text and switches to the husband text unless the
    // player is female.
    if(!customizeSave.IsPlayerFemale())
    {
      playerWeddingTitle = ScLocalizationManager.Instance.GetText(husbandTextKey).TextSet[0].Text;
    }

    // The spouse's title defaults to the husband text and switches to the wife text for the five
    // listed NPC IDs. Only the first text set entry of each key is used.
    spouseWeddingTitle = ScLocalizationManager.Instance.GetText(husbandTextKey).TextSet[0].Text; 
    if(spouseID == "npc_5" || spouseID == "npc_7" || spouseID == "npc_9" || spouseID == "npc_19" || spouseID == "npc_17")
    {
      spouseWeddingTitle = ScLocalizationManager.Instance.GetText(wifeTextKey).TextSet[0].Text;
    }
  }

  public void CustomizeCineText()
  {
    ScCinematicText cineDialogue = ScLocalizationManager.Instance.GetCineText(cineData.saveID);
    // Each text set of every dialogue line has its four placeholders replaced, and the result is
    // written back into the same text sets before the object goes to the director.
    foreach(ScGeneralText dialogue in cineDialogue.CineDialogue)
    {
      ScTextSet[] textSets = dialogue.TextSet;
      for(int i = 0; i < textSets.Length; i++)
      {
        string textValue = textSets[i].Text; 

        if(textValue.Contains("$playerName"))
        {
          textValue = textValue.Replace("$playerName", playerName); 
        }

        if(textValue.Contains("$spouseName"))
        {
          textValue = textValue.Replace("$spouseName", spouseName); 
        }

        if(textValue.Contains("$weddingTitlePlayer"))
        {
          textValue = textValue.Replace("$weddingTitlePlayer", playerWeddingTitle);
        }

        if(textValue.Contains("$weddingTitleSpouse"))
        {
          textValue = textValue.Replace("$weddingTitleSpouse", spouseWeddingTitle); 
        }

        textSets[i].Text = textValue;
      }
    }
    cineDirector.SetCustomCineText(cineDialogue);
  }

  public void SetSpouseDataInDirector()
  {
    ScCinematicNPCPaths[] npcsInScene = cineDirector.GetNpcsInScene();

    // The path already showing the spouse swaps places with the one at spouseIndex; for example, a
    // spouse at index 3 with spouseIndex 0 swaps slots 0 and 3.
    for(int i = 0; i < npcsInScene.Length; i++)
    {
      if(npcsInScene[i] .GetNPCData() == spouseData)
      {       
        ScCinematicNPCPaths tempPath = npcsInScene[spouseIndex];
        npcsInScene[spouseIndex] = npcsInScene[i]; 
        npcsInScene[i] = tempPath;
        break;
      }
    }

    // If no path shows the spouse, the slot at spouseIndex keeps its NPC but still gets the spouse
    // walk path.
    npcsInScene[spouseIndex].OverrideWalkPath(spouseWalkPath);
    cineDirector.SetNPCsInScene(npcsInScene);
  }

  public void SetPlayerOutfit()
  {
    // The current pieces are stored before being overwritten, because RevertPlayerOutfit restores
    // them from these fields.
    savedHat = customizeSave.hatData;  
    savedAccessory = customizeSave.accessoryData; 
    savedShirtColor = customizeSave.shirtColorPalette; 
    savedPantColor = customizeSave.pantColorPalette; 

    if(customizeSave.IsPlayerFemale())
    {
      playerCustomize.SaveNewAttachment(CustomParts.Hat, femaleWeddingHat); 
      playerCustomize.SaveNewColorPalette(CustomParts.Shirt, femaleShirtColor); 
      playerCustomize.SaveNewColorPalette(CustomParts.Pant, femalePantColor); 
    }
    else
    {
      playerCustomize.SaveNewAttachment(CustomParts.Hat, maleWeddingHat); 
      playerCustomize.SaveNewColorPalette(CustomParts.Shirt, maleShirtColor); 
      playerCustomize.SaveNewColorPalette(CustomParts.Pant, malePantColor); 
    }

    // For either gender, the accessory is set to accessoryNone.
    playerCustomize.SaveNewAttachment(CustomParts.Accessory, accessoryNone);
  }

  public override void CustomCineEnd()
  {
    // The spouse save and the player stats both record the marriage before the outfit is restored;
    // the restore depends on SetPlayerOutfit having run during setup.
    spouseSave.GetMarried();
    ScPlayerStats.Instance.GetMarried(spouseData.saveID);
    RevertPlayerOutfit(); 
  }

  public void RevertPlayerOutfit()
  {
    playerCustomize.SaveNewAttachment(CustomParts.Hat, savedHat); 
    playerCustomize.SaveNewAttachment(CustomParts.Accessory, savedAccessory); 
    playerCustomize.SaveNewColorPalette(CustomParts.Shirt, savedShirtColor);
    playerCustomize.SaveNewColorPalette(CustomParts.Pant, savedPantColor);
  }
}
