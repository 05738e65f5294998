/*
 * Runtime debug panel controller. At Start it pulls the gameplay managers from
 * ScGameManager.Instance and fills scrolling lists with instantiated rows for cinematics, locked
 * craft recipes, emails, non-timed quests, museum mini collections and store upgrades, then has
 * the achievement and item sub-controllers build themselves. The public methods are UI callbacks:
 * some flip a sub-window, some open a game window through ScUIManager, and the rest apply a cheat
 * through the cached managers or singletons such as ScPlayerStats and ScInventoryManager. The
 * cached manager fields are set only in Start, so the cheat methods that use them need Start to
 * have run. ScDebugManager decides at setup whether the tools panel and FPS button are shown, and
 * per-row helpers such as ScDebugMuseumTools and ScDebugNPCQuickTools call back into
 * UnlockMuseumMiniCollection and AdvanceFriendship.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScDebugGameFunctions : MonoBehaviour
{
    [Header("Debug Game Functions Ref")]
    [SerializeField] private GameObject toolsPanel;
    [SerializeField] private GameObject toolsPanelClosed;
    /// <summary>
    /// fpsBtnOn and fpsBtnOff are swapped by the FPS methods at the bottom; fpsDisplay is shown
    /// only by RevealFPSDetails.
    /// </summary>
    [SerializeField] private GameObject fpsBtnOn;
    [SerializeField] private GameObject fpsBtnOff;
    [SerializeField] private GameObject fpsDisplay;

    [Header("Achievement Debug")]
    [SerializeField] private GameObject achievementsDebugWindow;
    /// <summary>
    /// Builds its own list once, when Start calls SetUpDebugAchievementController.
    /// </summary>
    [SerializeField] private ScDebugAchievementController debugAchieveControl;

    [Header("Advance Days Debug")]
    [SerializeField] private GameObject advanceDaysWindow;
    /// <summary>
    /// Read with int.Parse in SaveAndAdvanceMultipleDays; text that is not a whole number makes
    /// int.Parse throw FormatException, and no day is ended.
    /// </summary>
    [SerializeField] private TMP_InputField daysInputField;

    [Header("Cinematic List Debug")]
    [SerializeField] private GameObject cineDebugWindow;
    /// <summary>
    /// Each content object is the parent transform that Start fills with one row per entry.
    /// </summary>
    [SerializeField] private GameObject cineContent;

    [Header("Craft Debug")]
    [SerializeField] private GameObject craftDebugWindow;
    [SerializeField] private GameObject craftContent;

    [Header("Credits Debug")]
    [SerializeField] private GameObject creditsWindow;
    [SerializeField] private TMP_InputField creditInputField;

    [Header("Email Debug")]
    [SerializeField] private GameObject emailDebugWindow;
    [SerializeField] private GameObject emailContent;

    [Header("Customization Debug")]
    [SerializeField] private GameObject customizationTab;

    [Header("Fuel Debug")]
    [SerializeField] private GameObject fuelWindow;
    [SerializeField] private TMP_InputField fuelInputField;

    [Header("Items Debug")]
    [SerializeField] private GameObject itemDebugWindow;
    [SerializeField] private ScDebugBuyController buyController;

    [Header("Location Debug")]
    [SerializeField] private GameObject locationWindow;

    [Header("Museum List Debug")]
    [SerializeField] private GameObject museumDebugWindow;
    [SerializeField] private GameObject museumContent;
    /// <summary>
    /// Row prefab for museum mini collections; Start uses its ScDebugMuseumTools component without
    /// a null check, so the prefab must carry that component.
    /// </summary>
    [SerializeField] private GameObject museumDebugBox;

    [Header("NPC Panels")]
    [SerializeField] private GameObject npcPanel;
    [SerializeField] private GameObject npcQuickPanel;
    /// <summary>
    /// Receives the NPC chosen through OpenNPCQuickTools.
    /// </summary>
    [SerializeField] private ScDebugNPCQuickTools npcQuickTools;

    [Header("Quest List Debug")]
    [SerializeField] private GameObject questDebugWindow;
    [SerializeField] private GameObject questContent;

    [Header("Upgrades Debug")]
    [SerializeField] private GameObject upgradesDebugWindow;
    [SerializeField] private GameObject upgradesContent;
    /// <summary>
    /// Row prefab for upgrades; Start uses its ScDebugUpgrade component without a null check, so
    /// the prefab must carry that component.
    /// </summary>
    [SerializeField] private GameObject upgradeDebugBox;
    /// <summary>
    /// The three backpack tiers, which UpgradeBackpack tries in the order 1, 2, 3.
    /// </summary>
    [SerializeField] private ScStoreItemData backpackUpgrd1;
    [SerializeField] private ScStoreItemData backpackUpgrd2;
    [SerializeField] private ScStoreItemData backpackUpgrd3;

    [Header("Toggle Btn Prefab")]
    [SerializeField] private GameObject debugBtnPrefab;

    [Header("Add Item Arrays")]
    [SerializeField] private ScItemData[] toolsToAdd;
    [SerializeField] private ScItemAmount[] itemsToAdd;

    /// <summary>
    /// Manager references are cached in Start and stay null until then.
    /// </summary>
    private ScCinematicManager cineManager;
    private ScCollectionManager collectionManager;
    private ScCraftManager craftManager;
    private ScEmailManager emailManager;
    private ScLocationManager locationManager;
    private ScNPCManager npcManager;
    private ScQuestManager questManager;
    private ScQuestGenerator questGenerator;
    private ScStoreManager storeManager;
    private ScPlayerCustomize playerCustomization;

    private void Start()
    {
        cineManager = ScGameManager.Instance.GetCinematicManager();
        collectionManager = ScGameManager.Instance.GetCollectionManager();
        craftManager = ScGameManager.Instance.GetCraftManager();
        emailManager = ScGameManager.Instance.GetEmailManager();
        locationManager = ScGameManager.Instance.GetLocationManager();
        npcManager = ScGameManager.Instance.GetNPCManager();
        questManager = ScGameManager.Instance.GetQuestManager();
        // The generator comes from the quest manager, so this line must stay after questManager is
        // assigned.
        questGenerator = questManager.GetQuestGenerator();
        storeManager = ScGameManager.Instance.GetStoreManager();
        playerCustomization = ScGameManager.Instance.GetPlayerCustomizationManager();

        // Every cinematic in the save dictionary gets a button, whatever its state.
        foreach (ScCinematicData cineData in cineManager.GetCineSaveDict().Values)
        {
            GameObject btnToCreate = Instantiate(debugBtnPrefab, cineContent.transform);
            btnToCreate.GetComponent<ScDebugBtnFunctions>().SetUpDebugCineBtn(cineData);
        }

        // Only recipes that are still locked when Start runs get a button.
        List<ScCraftRecipeSave> craftSaveData = craftManager.GetCraftSave().GetCraftRecipesSave();
        for (int i = 0; i < craftSaveData.Count; i++)
        {
            if (!craftSaveData[i].IsRecipeUnlocked())
            {
                GameObject btnToCreate = Instantiate(debugBtnPrefab, craftContent.transform);
                btnToCreate.GetComponent<ScDebugBtnFunctions>().SetUpCraftBtn(craftSaveData[i].craftItem);
            }
        }

        foreach (ScEmailData email in emailManager.GetEmailDictionary().Values)
        {
            GameObject btnToCreate = Instantiate(debugBtnPrefab, emailContent.transform);
            btnToCreate.GetComponent<ScDebugBtnFunctions>().SetUpDebugEmailBtn(email);
        }

        foreach (ScQuestData questData in questManager.GetAllQuestData().Values)
        {
            // Quests of type Timed are skipped; every other quest type gets a button.
            if (questData.GetQuestType() != QuestType.Timed)
            {
                GameObject btnToCreate = Instantiate(debugBtnPrefab, questContent.transform);
                btnToCreate.GetComponent<ScDebugBtnFunctions>().SetUpDebugQuestBtn(questData);
            }
        }

        debugAchieveControl.SetUpDebugAchievementController();
        buyController.SetUpDebugItemController();

        List<ScCollectionMiniData> miniCollenctions = collectionManager.DebugGetAllMiniCollectionsData();
        for (int i = 0; i < miniCollenctions.Count; i++)
        {
            // Each box holds a reference back to this component, so its donate button can reach
            // UnlockMuseumMiniCollection.
            GameObject debugBtn = Instantiate(museumDebugBox, museumContent.transform);
            debugBtn.GetComponent<ScDebugMuseumTools>().SetUpDebugMiniCollection(this, miniCollenctions[i]);
        }

        // Only store items in the Upgrades department are listed.
        List<ScStoreItemData> upgradesList = storeManager.GetAllStoreItemsByDepartment(StoreDepartments.Upgrades);
        for (int i = 0; i < upgradesList.Count; i++)
        {
            GameObject debugBtn = Instantiate(upgradeDebugBox, upgradesContent.transform);
            debugBtn.GetComponent<ScDebugUpgrade>().SetUpDebugUpgrade(upgradesList[i]);
        }
    }

    public void OpenOrCloseAchievementList()
    {
        // Each OpenOrClose method flips its window with SetActive(!activeSelf), so a single button
        // both opens and closes it.
        achievementsDebugWindow.SetActive(!achievementsDebugWindow.activeSelf);
    }

    public void OpenOrCloseAdvanceDaysWindow()
    {
        advanceDaysWindow.SetActive(!advanceDaysWindow.activeSelf);
    }

    public void OpenOrCloseCineList()
    {
        cineDebugWindow.SetActive(!cineDebugWindow.activeSelf);
    }

    public void OpenOrCloseCraftList()
    {
        craftDebugWindow.SetActive(!craftDebugWindow.activeSelf);
    }

    public void OpenOrCloseCreditsWindow()
    {
        creditsWindow.SetActive(!creditsWindow.activeSelf);
    }

    public void OpenOrCloseCustomizationTab()
    {
        customizationTab.SetActive(!customizationTab.activeSelf);
    }

    public void OpenOrCloseEmailList()
    {
        emailDebugWindow.SetActive(!emailDebugWindow.activeSelf);
    }

    public void OpenOrCloseFuelWindow()
    {
        fuelWindow.SetActive(!fuelWindow.activeSelf);
    }

    public void OpenOrCloseItemsList()
    {
        itemDebugWindow.SetActive(!itemDebugWindow.activeSelf);
    }

    public void OpenOrCloseMuseumList()
    {
        museumDebugWindow.SetActive(!museumDebugWindow.activeSelf);
    }

    public void OpenNavigationWindow()
    {
        // This toggles the location list rather than forcing it shut, so if the list was hidden,
        // this call shows it while also opening the navigation window.
        OpenOrClosePlanetList();

        ScUIManager.Instance.OpenWindow(Window.navigation);
    }

    public void OpenOrCloseNPCPanel()
    {
        npcPanel.SetActive(!npcPanel.activeSelf);
    }

    public void OpenOrCloseNPCQuickPanel()
    {
        npcQuickPanel.SetActive(!npcQuickPanel.activeSelf);
    }

    public void OpenNPCQuickTools(ScNPCData npcData, ScDebugNPCTools npcTools)
    {
        // The quick tools are configured before either panel changes, then both panels are
        // flipped; if the NPC panel starts shown and the quick panel hidden, one call swaps them.
        npcQuickTools.SetUpNPC(npcData, npcTools);
        OpenOrCloseNPCQuickPanel();
        OpenOrCloseNPCPanel();
    }

    public void OpenOrClosePlanetList()
    {
        locationWindow.SetActive(!locationWindow.activeSelf);
    }

    public void OpenOrCloseUpgradesList()
    {
        upgradesDebugWindow.SetActive(!upgradesDebugWindow.activeSelf);
    }

    public void OpenOrCloseQuestList()
    {
        questDebugWindow.SetActive(!questDebugWindow.activeSelf);
    }

    public void OpenCraftingKitchen()
    {
        // The kitchen and workbench entries differ only in the CraftType they pass, Kitchen or
        // Machine.
        ScUIManager.Instance.OpenCraftMenu(CraftType.Kitchen);
    }

    public void OpenCraftingWorkbench()
    {
        ScUIManager.Instance.OpenCraftMenu(CraftType.Machine);
    }

    public void OpenCustomizationWindow()
    {
        ScUIManager.Instance.OpenWindow(Window.customization);
    }

    public void OpenShuttleCraftWindow()
    {
        ScUIManager.Instance.OpenWindow(Window.awayShip);
    }

    public void OpenUpgradesWindow()
    {
        // Opens the upgrades buy list of the Machine store.
        ScUIManager.Instance.OpenStoreUpgradesBuyList(Store.Machine);
    }

    ////////////// The gentleman below will handle the debug cheats for unlocks ///////

    public void UnlockAllCraftRecipes()
    {
        // Walks the same recipe save list as Start and unlocks each recipe that is still locked,
        // passing false as UnlockCraft's second argument and logging each name; recipes already
        // unlocked are left alone.
        List<ScCraftRecipeSave> craftSaveData = craftManager.GetCraftSave().GetCraftRecipesSave();
        for (int i = 0; i < craftSaveData.Count; i++)
        {
            if (!craftSaveData[i].IsRecipeUnlocked())
            {
                craftManager.UnlockCraft(craftSaveData[i].craftItem, false);
                Debug.Log("K: unlock craft: " + craftSaveData[i].craftItem.name);
            }
        }
    }

    public void UnlockAllCustomizationItems()
    {
        playerCustomization.UnlockAllCustomizationPieces();
    }

    public void UnlockAllMuseumItems()
    {
        collectionManager.DebugDonationMuseumAll();
        Debug.Log("K: debug all museum items donated");
    }

    public void UnlockMuseumMiniCollection(ScCollectionMiniData miniCollection, int amount)
    {
        // Called by ScDebugMuseumTools.DonateItems with the amount parsed from that row.
        collectionManager.DebugDonationMuseumMiniCollection(miniCollection, amount);
        Debug.Log("K: debug museum mini collection items donated: " + amount + " " + miniCollection.name);
    }


    /// <summary>
    /// Unlocks every location whose order in the sequence is at or below the target's, then raises
    /// the navigation save's relic piece index to one below the target's order. For a target with
    /// order 4, all locations ordered 4 or lower are unlocked if still locked, and a relic index of
    /// 1 rises to 3; an index already at 3 or more is left unchanged.
    /// </summary>
    public void UnlockPlanet(ScLocationData locationToUnlock)
    {
        ScLocationData[] locations = locationManager.GetAllLocations();
        int unlockIndex = locationToUnlock.GetLocationOrderInSequence();

        Debug.Log("location to unlock index: " + unlockIndex);

        for (int i = 0; i < locations.Length; i++)
        {
            if (locations[i].GetLocationOrderInSequence() <= unlockIndex)
            {
                // Locations with no save, or already unlocked, are filtered out inside
                // UnlockPlanetIndividual.
                UnlockPlanetIndividual(locations[i]);
            }
        }

        ScNavigationSave navigationSave = locationManager.GetNavigationSave();
        int currentIndex = unlockIndex - 1;
        // The index goes up one increment per call until it reaches currentIndex; this loop never
        // lowers it.
        while (navigationSave.GetRelicPiecesIndex() < currentIndex)
        {
            navigationSave.IncreaseRelicPiecesIndex();
        }

        Debug.Log("K: Relic piece index unlocked: " + navigationSave.GetRelicPiecesIndex());
    }

    private void UnlockPlanetIndividual(ScLocationData locationToUnlock)
    {
        // A location with no save is ignored, and one already unlocked is not unlocked again, so
        // ScContentUnlocker is called only for locked locations.
        ScLocationSave locationToCheck = locationManager.GetLocationSave(locationToUnlock);

        if (locationToCheck != null)
        {
            if (!locationToCheck.IsUnlocked())
            {
                ScContentUnlocker.Instance.UnlockLocation(locationToUnlock);

            }
        }
    }

    public void SetPlanet(ScLocationData locationToSet)
    {
        // Unlocks the chain up to and including the target first, then sets the target as the
        // current location.
        UnlockPlanet(locationToSet);

        locationManager.DebugSetLocation(locationToSet);
    }

    public void DiscoverCurrentPlanet()
    {
        locationManager.PlanetDiscovered();
    }

    public void UnlockExploringOnPlanet(ScLocationData locationToUnlock)
    {
        ScContentUnlocker.Instance.UnlockLocationExplore(locationToUnlock);
    }

    /// <summary>
    /// Starting at the highest level reached, raises explore levels one at a time, reporting each
    /// raised level to the tracker, and stops after raising a checkpoint level. The last level is
    /// never touched: with 10 levels and 3 reached, i runs from 3 to 8. A level whose
    /// IncreaseExploreLevel returns false is neither reported nor checked for a checkpoint, so the
    /// loop moves past it.
    /// </summary>
    public void UnlockNextCheckpoint(ScLocationData locationData)
    {
        ScLocationSave locationSave = locationManager.GetLocationSave(locationData);
        int highestLevelReached = locationSave.GetHighestLevelReached();
        int endValue = locationData.GetPlanetLevelsCount();
        int firstUnlockedLevel = highestLevelReached;

        for (int i = firstUnlockedLevel; i < endValue - 1; i++)
        {
            if (locationSave.IncreaseExploreLevel(i))
            {
                ScTrackerManager.Instance.LocationExploreCheckpoint(locationSave.locationData, i);

                if (locationData.GetPlanetLevel(i).IsCheckpoint())
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike UnlockNextCheckpoint, this starts at level 0, includes the last level and does not
    /// stop at checkpoints; the return value of IncreaseExploreLevel decides which levels are
    /// reported to the tracker.
    /// </summary>
    public void UnlockAllCheckpointsOnPlanet(ScLocationData locationData)
    {
        ScLocationSave locationSave = locationManager.GetLocationSave(locationData);

        int endValue = locationData.GetPlanetLevelsCount();
        int firstUnlockedLevel = 0;

        for (int i = firstUnlockedLevel; i < endValue; i++)
        {
            if (locationSave.IncreaseExploreLevel(i))
            {
                ScTrackerManager.Instance.LocationExploreCheckpoint(locationSave.locationData, i);
            }
        }
    }

    public void UnlockAllPlanets(ScLocationData finalLocation)
    {
        // Passing the final location in the sequence unlocks every location ordered at or below
        // it, through UnlockPlanet.
        UnlockPlanet(finalLocation);
    }


    public void AddTenGs()
    {
        // Adds a fixed 10000 credits.
        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 10000);
    }

    public void AdjustCredits()
    {
        // AdjustStat adds the parsed value, so a negative entry removes credits; text that is not
        // a number makes int.Parse throw FormatException before any change.
        int adjustCredits = int.Parse(creditInputField.text);

        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, adjustCredits);
    }


    public void AdjustFuel()
    {
        // Follows the same parsing rule as AdjustCredits, applied to fuel.
        int adjustGas = int.Parse(fuelInputField.text);

        ScPlayerStats.Instance.AdjustStat(PlayerStat.Fuel, adjustGas);
    }


    public void SaveAndAdvanceMultipleDays()
    {
        int days = int.Parse(daysInputField.text);

        // All the days pass in one EndCurrentDay call; the log line runs only after that call
        // returns.
        ScGameManager.Instance.GetEndOfDayManager().EndCurrentDay(days);
        Debug.Log("K: Advance days " + days);
    }

    public void SaveAndAdvanceDay()
    {
        ScGameManager.Instance.GetEndOfDayManager().EndCurrentDay(1);
    }

    public void AddTools()
    {
        for (int i = 0; i < toolsToAdd.Length; i++)
        {
            // Each tool is added once and recorded as Purchased.
            ScInventoryManager.Instance.AddItemToInventory(toolsToAdd[i], 1, TrackAction.Purchased, true);
        }
    }

    public void RefillEnergy()
    {
        ScPlayerStats.Instance.AdjustStatMax(PlayerStat.Energy);
    }

    /// <summary>
    /// Removes 15 energy, or nothing when energy is below 15: at 20 it drops to 5, and at 5 it
    /// stays at 5.
    /// </summary>
    public void DrainEnergy()
    {
        float currentValue = ScPlayerStats.Instance.GetStatValue(PlayerStat.Energy);
        float valueChange = 15f;

        if (currentValue < 15f)
        {
            valueChange = 0;
        }

        ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, -valueChange);
    }


    public void RefillHealth()
    {
        ScPlayerStats.Instance.AdjustStatMax(PlayerStat.Health);
    }

    /// <summary>
    /// Uses the same rule as DrainEnergy, for health: at 14 nothing changes, and at 15 it drops to
    /// 0.
    /// </summary>
    public void DrainHealth()
    {
        float currentValue = ScPlayerStats.Instance.GetStatValue(PlayerStat.Health);
        float valueChange = 15f;

        if (currentValue < 15f)
        {
            valueChange = 0;
        }

        ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, -valueChange);
    }

    public void AddItemList()
    {
        for (int i = 0; i < itemsToAdd.Length; i++)
        {
            ScInventoryManager.Instance.AddItemToInventory(itemsToAdd[i].GetItemData(), itemsToAdd[i].GetAmount(), TrackAction.Purchased, true);
        }
    }

    /// <summary>
    /// Buys the first backpack tier it can. Tier 1 is bought if its save reports available;
    /// otherwise tier 2 is marked available and bought if it then reports available, and after that
    /// tier 3 is handled the same way. At most one tier is bought per call, and if none reports
    /// available, nothing is bought.
    /// </summary>
    public void UpgradeBackpack()
    {
        ScStoreItemSave backpackSave = storeManager.GetStoreItemSave(backpackUpgrd1);

        if (backpackSave.IsStoreItemAvailable())
        {
            storeManager.BuyStoreItem(backpackSave, 1);

            return;
        }

        backpackSave = storeManager.GetStoreItemSave(backpackUpgrd2);

        backpackSave.StoreItemNowAvailable();

        if (backpackSave.IsStoreItemAvailable())
        {
            storeManager.BuyStoreItem(backpackSave, 1);

            return;
        }

        backpackSave = storeManager.GetStoreItemSave(backpackUpgrd3);

        backpackSave.StoreItemNowAvailable();

        if (backpackSave.IsStoreItemAvailable())
        {
            storeManager.BuyStoreItem(backpackSave, 1);

            return;
        }
    }

    /// <summary>
    /// For levels that advance by points, tops the NPC up to the points the current level needs:
    /// the required fraction times the manager's maximum, minus current points, rounded up. With a
    /// fraction of 0.25, a maximum of 1000 and 180.4 current points, 69.6 rounds up to 70. Other
    /// levels advance directly through AdvanceFriendshipStatus. The log reads the level again after
    /// the change.
    /// </summary>
    public void AdvanceFriendship(ScNPCSave npcSave)
    {
        ScNPCFriendshipLevel level = npcSave.GetNPCSaveFriendLevel();
        if (level.UseFriendshipPtsToAdvance())
        {
            float currentFriendPts = npcSave.GetFriendshipPts();
            int friendshipPtsToAdjust = Mathf.CeilToInt(level.GetFriendPercentageRequired() * npcManager.GetMaxFriendshipPoints() - currentFriendPts);

            npcSave.AdjustFriendshipPts(friendshipPtsToAdjust);
        }
        else
        {
            npcSave.AdvanceFriendshipStatus();
        }

        Debug.Log("K: NPC: " + npcSave.npcData.GetName() + " advanced to friendship level: " + npcSave.GetNPCSaveFriendLevel().GetFriendshipTitleText());
    }

    public void RefreshNPCDay()
    {
        // ResetNPCDays is run as a coroutine on this component; the log runs as soon as the
        // coroutine first yields or ends, not necessarily after the reset has finished.
        StartCoroutine(npcManager.ResetNPCDays(true));

        Debug.Log("K: NPC day reset, all gifts cleared, and daily dialogues refreshed.");

    }

    public void TalkToAllNPCs()
    {
        // Each unlocked NPC is reported to the tracker as an interaction, with false as the second
        // argument; locked NPCs are skipped.
        foreach (ScNPCSave npcSave in npcManager.GetNPCSaveDict().Values)
        {
            if (npcSave.IsUnlocked())
            {
                ScTrackerManager.Instance.NPCInteractingWith(npcSave.npcData, false);
            }
        }

        Debug.Log("K: Debug all talk to npc goals have been completed.");
    }

    public void CompleteSceneGoals()
    {
        // If the quest manager's GameObject has no scene goal behaviour, nothing happens and
        // nothing is logged. Otherwise each goal is evaluated against its own required scene, and
        // new goals and completed quests are processed only after every goal has been evaluated.
        ScGoalBhvrScene enterSceneGoals = questManager.gameObject.GetComponent<ScGoalBhvrScene>();

        if (enterSceneGoals != null)
        {
            List<ScGoalDataScene> enterSceneGoalsData = enterSceneGoals.GetSceneGoalsList();
            for (int i = 0; i < enterSceneGoalsData.Count; i++)
            {
                enterSceneGoals.EvaluateOneGoalScene(enterSceneGoalsData[i], enterSceneGoalsData[i].GetSceneRequired());
            }

            enterSceneGoals.ProcessNewGoalsAndCompletedQuests();

            Debug.Log("K: Debug all enter scene goals have been completed.");
        }
    }

    public void GiveItemsQuestsNeed() 
    {
        // For each collect goal, works out the shortfall as the required amount minus the current
        // amount, truncated to int (2.5 becomes 2). It asks the inventory to add that with false
        // as the last argument, and only when that call returns true repeats the add with true. A
        // false result logs a warning about inventory room, and the loop moves on to the next
        // goal.
        ScGoalBhvrCollect collectGoalsBhvr = questManager.gameObject.GetComponent<ScGoalBhvrCollect>();

        if (collectGoalsBhvr != null)
        {
            List<ScGoalDataCollect> collectGoalDatas = collectGoalsBhvr.GetCollectList();
            for (int i = 0; i < collectGoalDatas.Count; i++)
            {
                ScItemData itemDataToCollect= collectGoalDatas[i].GetItemToCollect();
                float amountNeeded = collectGoalDatas[i].GetRequiredAmount() - collectGoalDatas[i].GetCurrentAmount();

                if (ScInventoryManager.Instance.AddItemToInventory(itemDataToCollect, (int)amountNeeded, TrackAction.Purchased, false))
                {
                    ScInventoryManager.Instance.AddItemToInventory(itemDataToCollect, (int)amountNeeded, TrackAction.Purchased, true);
                }
                else
                {
                    Debug.LogWarning("K: Items needed for goals failed to be added because you do not have enough room in your inventory. Make room and try again.");
                }

            }
        }
    }

    public void GenerateNewTertiaryQuest()
    {
        // Uses the generator cached in Start.
        questGenerator.RollNewTertiaryQuest();
    }

    /// <summary>
    /// Hides both the expanded and the collapsed panel, leaving no debug panel on screen;
    /// ScDebugManager calls this for every build type except Dev, unless debug is forced.
    /// </summary>
    public void DisableToolsPanel()
    {
        toolsPanel.SetActive(false);
        toolsPanelClosed.SetActive(false);
    }

    public void EnableToolsPanel()
    {
        toolsPanel.SetActive(true);
        toolsPanelClosed.SetActive(false);
    }

    /// <summary>
    /// Hides both FPS buttons; EnableFPSBtn shows only the On button, which is the same state
    /// HideFPSDetails leaves.
    /// </summary>
    public void DisableFPSBtn()
    {
        fpsBtnOff.SetActive(false);
        fpsBtnOn.SetActive(false);
    }

    public void EnableFPSBtn()
    {
        fpsBtnOff.SetActive(false);
        fpsBtnOn.SetActive(true);
    }

    // Called in Editor by clicking ------ BTN below when panel is almost closed.
    public void HidePanel()
    {
        toolsPanel.SetActive(false);
        toolsPanelClosed.SetActive(true);
    }

    // Called in Editor by clicking >>>>>> BTN below when panel is closed.
    public void RevealPanel()
    {
        toolsPanel.SetActive(true);
        toolsPanelClosed.SetActive(false);
    }


    // Called in Editor by clicking ON BTN 
    public void HideFPSDetails()
    {
        fpsBtnOff.SetActive(false);
        fpsBtnOn.SetActive(true);
        fpsDisplay.SetActive(false);
    }

    // Called in Editor by clicking OFF BTN 
    public void RevealFPSDetails()
    {
        fpsBtnOff.SetActive(true);
        fpsBtnOn.SetActive(false);
        fpsDisplay.SetActive(true);
    }
}
