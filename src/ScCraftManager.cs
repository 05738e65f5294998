/*
 * Builds and keeps the craft recipe save, wires it to the craft window, and raises station alerts
 * and notifications when a recipe unlocks. SetUpManager collects every Craft-type item from the
 * item database, creates a fresh save with one recipe entry per item and hands it to the window.
 * LoadSave instead adopts the save held by the player save, re-links each recipe to its item asset
 * and adds entries for items the save lacks. It walks allCrafts, so SetUpManager must run first.
 * UnlockCraft and the alert methods all read and change the one shared craftSave.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScCraftManager : MonoBehaviour, IManager
{
    //NOTIFICATION KEYS
    [SerializeField] private string notifyNewCraftKey;
    [SerializeField] private string notifyNewRecipeKey;

    //CRAFT WINDOW REFERENCE
    [SerializeField] private ScWndCraft craftWnd;

    //CRAFT SAVE
    private ScCraftSave craftSave;
    private List<ScItemData> allCrafts = new List<ScItemData>();

    //GETTER
    public ScCraftSave GetCraftSave()
    {
        return craftSave;
    }

    /// <summary>
    /// The database must be built before the save is created, because the save's constructor adds
    /// one recipe entry per item in allCrafts.
    /// </summary>
    public void SetUpManager()
    {
        BuildCraftDatabase();
        craftSave = new ScCraftSave(allCrafts);
        craftWnd.SetUpCraftUI(craftSave);
    }

    private void BuildCraftDatabase()
    {
        allCrafts = ScItemDatabase.Instance.GetItemListByType(ItemType.Craft);
    }

    public IEnumerator LoadSave(ScPlayerSave playerSave)
    {
        // Replaces the fresh save made in SetUpManager. If allCrafts is still empty, nothing is
        // re-linked or added.
        craftSave = playerSave.GetCraftSave();

        for (int i = 0; i < allCrafts.Count; i++)
        {
            // Recipes are matched by saveID. Save entries whose ID has no matching item in
            // allCrafts are kept, but this loop does not re-link them.
            ScCraftRecipeSave recipeFound = craftSave.GetCraftRecipeSave(allCrafts[i].saveID);
            
            if(recipeFound != null)
            {
                recipeFound.SetCraftData(allCrafts[i]);
            }
            else
            {
                // Recipe added after this save was made
                craftSave.AddCraftRecipeSave(allCrafts[i]);
            }
        }

        craftWnd.SetUpCraftUI(craftSave);

        // All work happens before this single yield, so when run as a coroutine the load is
        // finished before the first frame wait.
        yield return null;
    }

    public void UnlockCraft(ScItemData craftItem, bool addAlert)
    {
        // Only recipes already in the save can be unlocked. An item that was not a Craft-type item
        // when the save was built only produces the warning below.
        ScCraftRecipeSave recipeTounlock = craftSave.GetCraftRecipeSave(craftItem.saveID);
        
        if(recipeTounlock != null)
        {
            if (!recipeTounlock.IsRecipeUnlocked())
            {
                // Unlocking also marks the recipe as new, and it stays new until UserSeen is
                // called on it.
                recipeTounlock.UnlockRecipe();
                craftWnd.UpdateRecipeBox(recipeTounlock);

                if (addAlert)
                {
                    // Any craft type other than Kitchen sets the shared workbench flag, because
                    // that is how SetNewCraftAlert splits the types.
                    SetCraftStationAlert(craftItem.craftData.GetCraftType(), true);

                    // Kitchen recipes use the recipe notification key, and every other craft type
                    // uses the craft key.
                    if (craftItem.craftData.GetCraftType() == CraftType.Kitchen)
                    {
                        ScNotificationManager.Instance.AddNotificationWithItemByItem(notifyNewRecipeKey, craftItem, false);
                    }
                    else
                    {
                        ScNotificationManager.Instance.AddNotificationWithItemByItem(notifyNewCraftKey, craftItem, false);
                    }
                }
            }
            else
            {
                Debug.LogWarning("You are trying to unlock a recipe that is already unlocked: " + craftItem.name);
            }
        }
        else
        {
            Debug.LogWarning("You are trying to unlock a recipe that is not part of the craft recipe saves. Make sure to add it to the craft manager recipe array in the persitant scene.");
        }
    }

    /// <summary>
    /// Only Kitchen has its own flag. Every other type, Machine included, reads the shared
    /// workbench flag.
    /// </summary>
    public bool IsCraftStationAlert(CraftType craftType)
    {
        if (craftType == CraftType.Kitchen)
        {
            return craftSave.GetKitchenAlert();
        }

        return craftSave.GetWorkbenchAlert();
    }

    public void SetCraftStationAlert(CraftType craftType, bool alertOn)
    {
        craftSave.SetNewCraftAlert(craftType, alertOn);
    }
}
