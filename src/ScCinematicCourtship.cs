using System.Collections.Generic;
using UnityEngine;

public class ScCinematicCourtship : ScCinematicCustomSetup
{
    [SerializeField] private ScCinematicData cineData;
    [SerializeField] private ScCinematicDirector cineDirector;
    [SerializeField] private int npcIndex;
    [SerializeField] private ScItemData dateInvitationData;
    [SerializeField] string debugNpcID = "npc_7";
    [SerializeField] int debugCourtshipCount = 1;

    string npcID;
    bool inDebugMode;
    ScNPCSave npcToCourtSave;
    ScNPCManager npcManager;

    public override void CustomCineSetup()
    {
        SetCourtshipVariables();
        CustomizeCineText();
        SetNPCToCourt();
    }

    /// <summary>
    /// No courtship target means no date invitation was given. The debug NPC is then made the
    /// target and added to the crew, so the director does not skip it as locked.
    /// </summary>
    public void SetCourtshipVariables()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();
        npcToCourtSave = npcManager.GetNPCToCourt();

        if(npcToCourtSave == null)
        {
            Debug.LogWarning("K: The player did not give out a date invitation, defaulting to the debug spouse id for debugging only: " + debugNpcID);
            inDebugMode = true;
            npcID = debugNpcID;
            ScNPCData npcData = npcManager.GetNPCDataRef(npcID);
            npcToCourtSave = npcManager.GetNPCSave(npcData);
            npcManager.SetNPCToCourt(npcToCourtSave);
            if(!npcToCourtSave.OnCrew())
            {
                npcManager.UnlockNPC(npcToCourtSave);
                npcManager.AddNPCToCrew(npcToCourtSave,false);
            }
        } else
        {
            npcID = npcToCourtSave.npcData.saveID;
        }
    }

    /// <summary>
    /// Replaces the director's default text with three parts in order: the intro entries of the
    /// general cine, then the NPC's date dialogue, then the outro entries. General entries with any
    /// other key are dropped.
    /// </summary>
    public void CustomizeCineText()
    {
        // The date is the courtship count plus one, held to 1..3. Counts 0, 2 and 5 give dates 1,
        // 3 and 3, and NPC id "x" with count 1 gives the key "x_2".
        int date = npcToCourtSave.GetCourtshipCount();
        if (inDebugMode)
        {
            // The +1 below makes the debug date equal debugCourtshipCount.
            date = debugCourtshipCount - 1;
        }
        //we don't care if this is 0 or 4, though that should not happen
        date = Mathf.Clamp(date + 1, 1, 3);

        //create the string key for finding the appropriate date cine
        string cineKey = npcID + "_" + date;

        //get both sets of text
        ScCinematicText generalCineText = ScLocalizationManager.Instance.GetCineText(cineData.saveID);
        ScCinematicText personalCineText = ScLocalizationManager.Instance.GetCineText(cineKey);

        //must have one, but the details get customized
        if(generalCineText == null)
        {
            Debug.LogError("K: This courtship cine is missing intro and outro text: " + cineData.saveID);
        }
        if (personalCineText == null)
        {
            Debug.LogError("K: This courtship cine is missing text for the following NPC and date number: "+ npcID+"_"+date);
        }

        //get the string from the general cine
        ScGeneralText[] generalText = generalCineText.CineDialogue;

        //create an array to store the more detailed text sets
        ScGeneralText[] newTextToCustomize = new ScGeneralText[generalText.Length];

        //create new ScTextSets to alter the tags to match the npc
        for (int i=0; i<generalText.Length; i++)
        {
            ScGeneralText newGenText = new ScGeneralText(generalText[i].Key, generalText[i].EquipItemUp, generalText[i].TextSet, true);
            for (int y = 0; y < newGenText.TextSet.Length; y++)
            {
                string textLine = newGenText.TextSet[y].Text;
                if (textLine.Contains("$npcName"))
                {
                    // Every "$npcName" tag becomes the courted NPC's name.
                    textLine = textLine.Replace("$npcName", npcToCourtSave.npcData.GetName());
                }
                newGenText.TextSet[y].Text = textLine;
            }
            newTextToCustomize[i] = newGenText;
        }

        //get the text from the detailed cinematic
        ScGeneralText[] detailedDialogue = personalCineText.CineDialogue;

        //create a list to hold the new texts 
        List<ScGeneralText> combinedTextSet = new List<ScGeneralText>();

        //add the intro texts to this list first
        for(int i=0; i<newTextToCustomize.Length; i++)
        {
            if(newTextToCustomize[i].Key== "Intro")
            {
                combinedTextSet.Add(newTextToCustomize[i]);
            }
        }

        //add the detailed text to the list
        for (int i = 0; i < detailedDialogue.Length; i++)
        {
            combinedTextSet.Add(detailedDialogue[i]);
        }

        //add the outro texts
        for (int i = 0; i < newTextToCustomize.Length; i++)
        {
            if (newTextToCustomize[i].Key == "Outro")
            {
                combinedTextSet.Add(newTextToCustomize[i]);
            }
        }

        //create an array to store all the text
        ScGeneralText[] combinedTextArray = new ScGeneralText[combinedTextSet.Count];
        for(int i=0; i<combinedTextArray.Length;i++)
        {
            combinedTextArray[i] = combinedTextSet[i];
        }

        //create a new cinematic
        ScCinematicText newCineText = new ScCinematicText(cineData.saveID, combinedTextArray);
        // The director loads its own text in Start before calling the custom setup, so this
        // replaces it.
        cineDirector.SetCustomCineText(newCineText);
    }

    public void SetNPCToCourt()
    {
        ScCinematicNPCPaths[] paths = cineDirector.GetNpcsInScene();
        // npcIndex must be a valid index into the director's paths. The entry's NPC is swapped for
        // the courted one before the director spawns the NPCs.
        paths[npcIndex].OverrideNPCData(npcToCourtSave.npcData);
        cineDirector.SetNPCsInScene(paths);
    }

    public override void CustomCineEnd()
    {
        npcManager.CourtshipComplete();
        //remove flower item if they have one
        ScItemSave flower = ScInventoryManager.Instance.GetSaveItem(dateInvitationData, false, null);
        // Removes one invitation only when the inventory holds one; in debug mode there may be
        // none.
        if (flower != null)
        {
            ScInventoryManager.Instance.RemoveItemsByData(dateInvitationData, 1, true, null);
        }
    }
}
