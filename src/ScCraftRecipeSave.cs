/*
 * Save entry for one craft recipe, holding its craft ID, its unlock state and a flag for recipes
 * unlocked but not yet seen. It also keeps a link to the item asset, which is marked NonSerialized
 * and set through SetCraftData.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ScCraftRecipeSave
{
    //RECIPE DATA
    private string craftID;
    private bool crftUnlocked;
    private bool newRecipe;

    //ACCESSORS 
    public string GetCraftID()
    {
        return craftID;
    }

    public bool IsRecipeUnlocked()
    {
        return crftUnlocked;
    }

    public bool NewRecipe()
    {
        return newRecipe;
    }

    //NOT SAVED TO FILE
    [System.NonSerialized]
    public ScItemData craftItem;

    [JsonConstructor]
    private ScCraftRecipeSave()
    {
    }

    public ScCraftRecipeSave(ScItemData newCraft)
    {
        craftID = newCraft.saveID;
        // A new entry starts unlocked only if the item's craft data says so, and newRecipe starts
        // false either way.
        crftUnlocked = newCraft.craftData.UnlockAtStart();

        SetCraftData(newCraft);
    }

    public void SetCraftData(ScItemData craftDataToSet)
    {
        craftItem = craftDataToSet;
    }

    public void UnlockRecipe()
    {
        crftUnlocked = true;
        // Unlocking raises newRecipe, and only UserSeen clears it again.
        newRecipe = true;
    }

    public void UserSeen()
    {
        newRecipe = false;
    }
}
