/*
 * Holds the list of recipe save entries and two station alert flags, one for the kitchen and one
 * shared by all other craft types. The public constructor adds one entry per given item, and
 * lookups scan the list in order by craft ID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScCraftSave
{
    private bool workbenchAlert;
    private bool kitchenAlert;
    //ACCESSORS

    public bool GetWorkbenchAlert()
    {
        return workbenchAlert;
    }

    public bool GetKitchenAlert()
    {
        return kitchenAlert;
    }

    public List<ScCraftRecipeSave> GetCraftRecipesSave()
    {
        return craftRecipesSaves;
    }

    //CRAFT RECIPES
    List<ScCraftRecipeSave> craftRecipesSaves = new List<ScCraftRecipeSave>();

    [JsonConstructor]
    private ScCraftSave()
    {
    }

    public ScCraftSave(List<ScItemData> recipesToAdd)
    {
        for (int i = 0; i < recipesToAdd.Count; i++)
        {
            AddCraftRecipeSave(recipesToAdd[i]);
        }
    }

    public void AddCraftRecipeSave(ScItemData craftDataToAdd)
    {
        // There is no duplicate check, so adding an item whose ID is already present creates a
        // second entry.
        ScCraftRecipeSave newCraftSave = new ScCraftRecipeSave(craftDataToAdd);
        craftRecipesSaves.Add(newCraftSave);
    }

    public ScCraftRecipeSave GetCraftRecipeSave(string craftIDToFind)
    {
        // A linear scan that returns the first match, so a later entry with the same ID is never
        // returned. Returns null when nothing matches.
        for (int i = 0; i < craftRecipesSaves.Count; i++)
        {
            if(craftRecipesSaves[i].GetCraftID() == craftIDToFind)
            {
                return craftRecipesSaves[i];
            }
        }

        return null;
    }

    public void SetNewCraftAlert(CraftType craftType, bool on)
    {
        // Every type other than Kitchen writes the workbench flag.
        if(craftType == CraftType.Kitchen)
        {
            kitchenAlert = on;
        }
        else
        {
            workbenchAlert = on;
        }
    }
}
