using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Planter building. Its state lives in a ScPlanterSave held by the buildables manager, and this
/// component mirrors that save onto sprites, animators and VFX.
/// </summary>
public class ScPlanter : ScBuilding
{
    [Header("PLANTER FIELDS")]
    [SerializeField] private MachineType machineType;
    [SerializeField] private SpriteRenderer plantSprite;
    [SerializeField] private Animator plantAnimator;
    [SerializeField] private GameObject vfxPlantReady;
    [SerializeField] private GameObject vfxPlantDestroyed;
    [SerializeField] private GameObject wateredDirt;
    [SerializeField] private GameObject fertilizerDirt;
    [SerializeField] private GameObject powerSource;
    [SerializeField] private GameObject powerOutIcon;
    [SerializeField] private GameObject cropPickPrefabObj;
    [SerializeField] private ScSoundData sfxRustle;
    [SerializeField] private ScBuildingOptions treeBuildingOptions;

    // shared space
    private ScPlanterSave planterSave;
    private bool isTree;
    private Coroutine extraPicksCoroutine;


    /// <summary>
    /// Drops the save's back-reference so growth and power updates stop refreshing this object. The
    /// save itself stays with the buildables manager.
    /// </summary>
    public override void DisableBuilding()
    {
        planterSave.RemovePlanterReference();
    }

    /// <summary>
    /// A missing save means a fresh placement, which plays the build anim, creates the save,
    /// computes sprinkler coverage and registers for power when needed. An existing save skips all
    /// of that.
    /// </summary>
    public override void SetUpBuildingType()
    {
        // get the save that already exists
        planterSave = buildablesManager.GetPlantersSave(uniqueId);

        // create a new save
        if (planterSave == null)
        {
            // trigger the "build" anim
            animator.SetTrigger("isPlaced");
            planterSave = buildablesManager.CreateNewPlanterSave(uniqueId, building);
            RefreshSprinklers();

            if (building.buildData.powerRequired > 0)
            {
                buildablesManager.AddPowerMachine(uniqueId);
            }
        }

        // Set by ClearSprinkersAndRefreshOnBuild after a move, so coverage is recomputed at the
        // new position.
        if (planterSave.refreshSprinklers)
        {
            RefreshSprinklers();
        }

        // setup the planter reference so we can update any visual changes
        isTree = building.buildData.machineType == MachineType.TreePlanter ||
                building.buildData.machineType == MachineType.TreePlanterOutdoor;

        // Registered before the SetUp calls so that later save-side updates (AdvanceProgress,
        // SetPower) can refresh these visuals.
        planterSave.SetUpPlanterObjRef(this);
        SetUpPower();
        SetUpPlant();
        SetUpDirt();
    }

    // Set-up the sprite and whether or not the planter is ready
    public void SetUpPlant()
    {
        // With nothing planted the sprite is cleared. Otherwise the save builds the stage sprite
        // lazily.
        if (planterSave.itemInMachine != null)
        {
            Sprite producedStageSprite = planterSave.GetItemStageSprite();

            plantSprite.sprite = producedStageSprite;
        }
        else
        {
            plantSprite.sprite = null;
        }

        vfxPlantReady.SetActive(planterSave.itemReady);
    }

    /// <summary>
    /// Gathers the map tiles under the footprint, whose size depends on facing, and passes them as
    /// sprinkler coverage. Tiles with no save are skipped. For example, a 2x2 footprint at (5,3)
    /// checks (5,3), (5,4), (6,3) and (6,4).
    /// </summary>
    public void RefreshSprinklers()
    {
        List<ScMapTileSave> outCoverage = new List<ScMapTileSave>();

        // get the dimensions and direction
        Vector3 buildDim = building.buildData.GetBuildingDimensions(mapTileSave.GetBuildingFaceDirection());

        // get current position on the map
        for (int x = 0; x < buildDim.x; x++)
        {
            for (int y = 0; y < buildDim.y; y++)
            {
                Vector3 mapCoord = new Vector3(mapCoordinates.x + x, mapCoordinates.y + y, 0);
                ScMapTileSave mapSave = mapGenerator.GetMapTileSavesAtPosition(mapCoord);

                if (mapSave != null)
                {
                    outCoverage.Add(mapSave);
                }

                buildablesManager.SetPlanterSprinklerCoverage(uniqueId, outCoverage);
            }
        }

        planterSave.refreshSprinklers = false;
    }

    public override Tools GetToolNeeded()
    {
        return Tools.WateringPack;
    }

    public override int GetToolMinLevel()
    {
        return 0;
    }

    /// <summary>
    /// Called through ScPlanterSpriteAnimReciever.TurnOffPlant.
    /// </summary>
    public void DestroyPlant()
    {
        plantSprite.sprite = null;
        vfxPlantDestroyed.SetActive(true);
    }

    private void SetUpDirt()
    {
        wateredDirt.SetActive(planterSave.watered);
        // The fertilizer dirt shows while any boost is stored.
        fertilizerDirt.SetActive(planterSave.fertBoostAmt > 0);
    }

    public void SetUpPower()
    {
        powerSource.SetActive(planterSave.IsPowered());
        powerOutIcon.SetActive(!planterSave.IsPowered());
    }

    // Interactables
    public override void InteractPrimary()
    {
        // if there is an item ready, collect it.
        if (planterSave.itemReady)
        {
            // Collecting comes before everything else, even when fertilizer is held.
            CollectItem();
            return;
        }

        // check for equip item and if is a fertilizer, then maybe fertilize if there is a razz and if it's empty
        SetEquipItem();
        // Held fertilizer always takes this path, planted or not, so fertilizer never reaches
        // CanAddItem.
        if (IsHoldingFertilizer())
        {
            FertilizePlant();
            return;
        }

        // if there is no item in the machine, add an item that the machine will accept.
        // otherwise check the state - if not powered, open up the machine.
        // if no other catches, create the machine current status infobox.
        if (planterSave.itemInMachine == null)
        {
            // CanAddItem plants the item when it returns true, and only a failure shows a message.
            // Either way, any held item ends the interaction here.
            if (equipItem.item != null)
            {
                if (!CanAddItem())
                {
                    CreateInfoBox(ItemInfoBoxKey.invalid_item);
                }

                return;
            }

            if (planterSave.IsPowered())
            {
                CreateInfoBox(ItemInfoBoxKey.generic);
            }
            else
            {
                CreateInfoBox(ItemInfoBoxKey.requires_power);
            }

            return;
        }
        else
        {
            if (planterSave.IsPowered())
            {
                // The plant_name infobox must have at least one text entry.
                string machineRunningName = planterSave.itemInMachine.GetItemInfoBox(ItemInfoBoxKey.plant_name).TextSet[0].Text;
                CreateInfoBoxCustom(ItemInfoBoxKey.processing, machineRunningName, string.Empty);
            }
            else
            {
                CreateInfoBox(ItemInfoBoxKey.requires_power);
            }
        }
    }

    /// <summary>
    /// Same order as the primary action. When nothing else applies, soil planters start tear-down
    /// and other types open the tree options menu.
    /// </summary>
    public override void InteractSecondary()
    {
        // if the item is ready, collect
        if (planterSave.itemReady)
        {
            CollectItem();
            return;
        }

        // check if equip item is fertilizer first
        SetEquipItem();
        if (IsHoldingFertilizer())
        {
            FertilizePlant();
            return;
        }

        // A successful plant ends here. An unaccepted item falls through to tear-down or options.
        if (planterSave.itemInMachine == null && equipItem.item != null)
        {
            if (CanAddItem())
            {
                return;
            }
        }

        // Uses the serialized machineType field, while isTree reads buildData.machineType.
        if (machineType == MachineType.Planter || machineType == MachineType.PlanterOutdoor)
        {
            StartTearDown();
        }
        else
        {
            treeBuildingOptions.OpenBuildingOptions();
        }
    }

    /// <summary>
    /// Finishing a tool use waters the planter. AdvanceProgress only counts days down while
    /// watered.
    /// </summary>
    public override void InteractWithToolStop()
    {
        plantAnimator.SetTrigger("isHit");
        planterSave.watered = true;
        SetUpDirt();
    }

    private bool IsHoldingFertilizer()
    {
        return equipItem.item != null && equipItem.item.IsFertilizer();
    }

    /// <summary>
    /// A dose only applies when no boost is stored, and it replaces the amount rather than adding
    /// to it.
    /// </summary>
    private void FertilizePlant()
    {
        if (planterSave.fertBoostAmt > 0)
        {
            CreateInfoBox(ItemInfoBoxKey.fertilizer_full);
        }
        else
        {
            // The cast to int drops any fractional part; for example, 2.7 becomes 2.
            planterSave.FertilizePlanter((int)equipItem.item.GetFertilizerAmt());
            StartCoroutine(AddToPlanter());
        }
    }

    /// <summary>
    /// Returns true only if an item was put in. On success it also starts the put-into animation.
    /// </summary>
    private bool CanAddItem()
    {
        ScItemProduceGuide itemGuide = equipItem.item.GetProductionGuideForMachine(machineType);

        // add regular item if there is a guide
        if (itemGuide != null)
        {
            ScItemData itemToPut = equipItem.item;
            // A mixed seed is swapped for a rolled seed, and the guide is fetched again for that
            // seed. The rolled seed is what gets planted.
            if (itemGuide.IsMixedSeeds())
            {
                // roll the dice to determine what seeds we load
                itemToPut = itemGuide.RollProduceItem().GetLootItem();
                itemGuide = itemToPut.GetProductionGuideForMachine(machineType);

                // exit if we didn't get an accepted seed
                if (itemGuide == null)
                {
                    Debug.LogWarning("This planter is trying to accept mixed seeds BUT the seed chosen from the loot table is not accepted by this planter type, aborting action: " + itemToPut.name);
                    return false;
                }
            }

            // A planter always holds exactly one item.
            planterSave.PutNewItemInMachine(itemToPut, 1);
            StartCoroutine(AddToPlanter());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Inventory is filled first. Only on success does the pick visual spawn and the pick advance,
    /// so a full inventory leaves the save unchanged.
    /// </summary>
    private void CollectItem()
    {
        if (ScInventoryManager.Instance.AddItemToInventory(planterSave.GetProducedItem(),
                        planterSave.amtItemProd, TrackAction.Produced, false))
        {
            // Read before Picked(), which moves the produced item on to the next crop.
            ScItemData producedItem = planterSave.GetProducedItem();

            // spawn in item obj for material animation
            GameObject producedObj = Instantiate(cropPickPrefabObj, plantSprite.transform.parent);

            // set up the produced obj sprite
            SpriteRenderer producedSprite = producedObj.GetComponent<SpriteRenderer>();
            producedSprite.sprite = producedItem.itemSprite;
            producedSprite.sortingLayerName = "ForegroundObjs";

            // mark the crop as picked
            planterSave.Picked();

            // set up machine sprite
            SetUpPlant();

            // The hit anim plays only if more remains. The last pick is left to the destroy
            // trigger in CheckForLastPickup.
            if (!planterSave.LastPickUp())
            {
                plantAnimator.SetTrigger("isHit");
            }


            StartCoroutine(PickUpProducedItem(producedObj, producedItem));
        }
        else
        {
            ScNotificationManager.Instance.AddNotificationInventoryFull();
        }
    }

    /// <summary>
    /// During the pick-up anim, DropExtrasOnPickup may start extra drops that change
    /// picksLeftInHarv.
    /// </summary>
    private IEnumerator PickUpProducedItem(GameObject producedObj, ScItemData producedItem)
    {
        sfxRustle.PlaySound();

        ScPlayerEquippedManager.Instance.SetPickupBuilding(this);
        yield return ScPlayerEquippedManager.Instance.StartPickUpAnimation(producedObj,
                                producedItem, planterSave.amtItemProd, TrackAction.Produced);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            // if the plant needs to drop everything immediately but still has some extra picks left,
            // then we will wait until that is done to proceed with plant updates
            while (extraPicksCoroutine != null)
            {
                // Each extra drop calls Picked(), and CheckForReset reads picksLeftInHarv, so the
                // reset has to wait for them to finish.
                yield return null;
            }

            planterSave.CheckForReset();
            SetUpPlant();
            SetUpDirt();
            SetUpPower();
        }
        else
        {
            Debug.LogError("K: The player is not picking up the produced plant properly and this should " +
                            "never happen. More checks are needed before we pick up or we need to restructure the sequence.");
        }

        // The visual is destroyed on both branches.
        Destroy(producedObj);
    }

    /// <summary>
    /// For trees the remaining picks stay in the save and are collected by later interactions.
    /// </summary>
    public override void DropExtrasOnPickup()
    {
        if (!isTree)
        {
            if (planterSave.picksLeftInHarv > 0)
            {
                extraPicksCoroutine = StartCoroutine(DropExtrasSequence());
            }
            else
            {
                CheckForLastPickup();
            }
        }
    }

    /// <summary>
    /// The count is captured first because Picked() decrements picksLeftInHarv each pass. For
    /// example, 3 picks left gives 3 drops over about 0.24 s.
    /// </summary>
    private IEnumerator DropExtrasSequence()
    {
        // store how many picks will go off right after the 1st pick-off
        int picksCount = planterSave.picksLeftInHarv;

        for (int i = picksCount; i > 0; i--)
        {
            objectSpawner.DropSingleItem(planterSave.GetProducedItem(), 1, mapCoordinates, TrackAction.Produced, true, true);
            planterSave.Picked();
            CheckForLastPickup();

            yield return new WaitForSeconds(0.08f);
        }

        // Clearing this releases the wait in PickUpProducedItem.
        extraPicksCoroutine = null;
    }

    private void CheckForLastPickup()
    {
        if (planterSave.LastPickUp())
        {
            plantAnimator.SetTrigger("destroy");
        }
    }

    /// <summary>
    /// The save has already been changed before this runs. The visuals refresh only if the put-into
    /// anim succeeded.
    /// </summary>
    private IEnumerator AddToPlanter()
    {
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(1);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            // hit
            animator.SetTrigger("isHit");

            SetUpPlant();
            SetUpDirt();
        }
    }

    /// <summary>
    /// Sprinkler links are cleared and flagged, so SetUpBuildingType recomputes coverage once the
    /// planter is placed again.
    /// </summary>
    public override void ActivateMoveMode()
    {
        bool isOutdoorBuild = building.buildData.buildableEnvironment == BuildEnvironment.Outdoor;
        mapManager.SetUpMoveSupportSprite(plantSprite.sprite, isOutdoorBuild);

        planterSave.ClearSprinkersAndRefreshOnBuild();

        base.ActivateMoveMode();
    }

    public override bool CanTearDown()
    {
        // if the plant doesn't have an item in the machine, then let's tear down
        if (planterSave.itemInMachine == null)
        {
            return true;
        }

        // if the placing window is open then allow the tear down to first remove
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.UiOpen) &&
            ScUIManager.Instance.GetCurrentWindow() == ScUIManager.Instance.GetWindowBhvr(Window.building))
        {
            // Allows tear-down while the building window is open, even with a plant inside.
            return true;
        }

        return false;
    }

    public override void RemoveBuildingTypeExtras()
    {
        // remove the power from the machine
        if (building.buildData.powerRequired > 0)
        {
            // Mirrors AddPowerMachine on first placement.
            buildablesManager.RemovePowerMachine(uniqueId);
        }

        // return the seed
        if (planterSave.ReturnSeed())
        {
            // See ReturnSeed for when the seed comes back.
            objectSpawner.DropSingleItem(planterSave.itemInMachine, 1, transform.position, TrackAction.Retrieve, true, true);
        }

        // delete the save
        buildablesManager.DeletePlanterSave(uniqueId);
    }
}

/// <summary>
/// One harvest pick, stored as an item id and a stack size. The item data is looked up by id on
/// first use.
/// </summary>
[System.Serializable]
public class ScPlanterCropSave
{
    private string cropId;
    private int cropAmt;
    [System.NonSerialized] private ScItemData cropData;

    [JsonConstructor]
    protected ScPlanterCropSave()
    {
    }

    /// <summary>
    /// cropProduced must not be null.
    /// </summary>
    public ScPlanterCropSave(ScItemData cropProduced, int cropAmount)
    {
        cropId = cropProduced.saveID;
        cropAmt = cropAmount;
        cropData = cropProduced;
    }

    public ScItemData GetCropProducedData()
    {
        if (cropData == null)
        {
            cropData = ScItemDatabase.Instance.GetItemData(cropId);
        }

        return cropData;
    }

    public int GetCropAmount()
    {
        return cropAmt;
    }
}


/// <summary>
/// Planter state on top of ScMachineSave. A harvest is rolled up front into prodCrops, and
/// activeCropIndex walks through it, with -1 meaning past the end.
/// </summary>
[System.Serializable]
public class ScPlanterSave : ScMachineSave
{
    public bool watered;
    public int fertBoostAmt;

    public int picksLeftInHarv;
    public int numOfHarv;

    private List<ScPlanterCropSave> prodCrops;
    private int activeCropIndex = 0;


    // shared space
    public List<string> activeSprklers;
    [System.NonSerialized] public Sprite itemStageSprite;
    [System.NonSerialized] private ScPlanter planterObj;
    [System.NonSerialized] public bool refreshSprinklers;



    [JsonConstructor]
    protected ScPlanterSave()
    {
    }

    public ScPlanterSave(ScItemData planterItemData)
    {
        machItemId = planterItemData.saveID;
        machineItemData = planterItemData;

        // clear out machine
        itemInMachId = string.Empty;

        fertBoostAmt = 0;

        // must be true
        processByDays = true;

        watered = false;
        picksLeftInHarv = 0;
        numOfHarv = 0;
        prodCrops = new List<ScPlanterCropSave>();

        // sprinklers
        activeSprklers = new List<string>();

        // set default until otherwise
        ResetItemInMachine();
    }

    // the regular scene won't have a plant reference on load, but if in build-mode, we do
    public void SetUpPlanterObjRef(ScPlanter planterRef)
    {
        planterObj = planterRef;
    }

    public void RemovePlanterReference()
    {
        planterObj = null;
    }

    /// <summary>
    /// planterObj is null when no planter object is registered. Unity's bool check also treats a
    /// destroyed object as null.
    /// </summary>
    public void UpdatePlanterObjInGame()
    {
        if (planterObj)
        {
            planterObj.SetUpPlant();
        }
    }

    public override void SetPower(int powerFromSource)
    {
        base.SetPower(powerFromSource);

        if (planterObj)
        {
            planterObj.SetUpPower();
        }
    }

    /// <summary>
    /// The exact complement of IsMachineIdle.
    /// </summary>
    public override bool IsMachineRunning()
    {
        return itemInMachine != null && IsPowered() && !itemReady;
    }

    public override bool IsMachineIdle()
    {
        return itemInMachine == null || !IsPowered() || itemReady;
    }

    public void ClearSprinkersAndRefreshOnBuild()
    {
        activeSprklers = new List<string>();
        refreshSprinklers = true;
    }

    public void SetUpSprinkler(string sprinklerId)
    {
        // Duplicate ids are ignored.
        if (!activeSprklers.Contains(sprinklerId))
        {
            activeSprklers.Add(sprinklerId);
        }
    }

    public void RemoveSprinkler(string sprinklerID)
    {
        // Unknown ids are ignored.
        if (activeSprklers.Contains(sprinklerID))
        {
            activeSprklers.Remove(sprinklerID);
        }
    }

    public override void PutNewItemInMachine(ScItemData newItem, int amountToAdd)
    {
        // The harvest count is reset before the base class loads the new item.
        ResetPlanterOnlyVariables();

        base.PutNewItemInMachine(newItem, amountToAdd);
    }

    /// <summary>
    /// Replaces the boost. If crops were already rolled, they are rerolled with the new boost and
    /// the count is kept.
    /// </summary>
    public void FertilizePlanter(int fertilizerBoost)
    {
        fertBoostAmt = fertilizerBoost;

        // by default, only see the produced item in this case IF the plant has been way far enough to have produced
        // items by our detection (aka the prodCrops collection has items in it) AND there are crops available to
        // harvest.
        if (prodCrops.Count > 0)
        {
            SetProducedItem();
            CheckForMachineStateChange();
        }
    }

    /// <summary>
    /// Rolls one crop per pick. The count is the guide's pick amount when nothing is rolled yet,
    /// otherwise the current list size. For example, 3 rolled crops rerolled after fertilizing
    /// gives 3 new crops.
    /// </summary>
    public override void SetProducedItem()
    {
        int picksCount = produceGuide.GetPickAmount();
        if (prodCrops.Count > 0)
        {
            picksCount = prodCrops.Count;
        }

        prodCrops = new List<ScPlanterCropSave>();

        for (int i = 0; i < picksCount; i++)
        {
            ScLoot produceLoot = produceGuide.RollProduceItemPlanter(fertBoostAmt);
            ScPlanterCropSave newCropSave = new ScPlanterCropSave(produceLoot.GetLootItem(), produceLoot.GetAmtInStack());

            prodCrops.Add(newCropSave);
        }

        if (prodCrops.Count > 0)
        {
            // Starting at -1 makes SetNextCrop land on index 0.
            activeCropIndex = -1;
            SetNextCrop();
        }
        else
        {
            Debug.LogError("K: You are trying to set a produced crop list in the planter save but the number in harvest is set to 0.");
        }
    }

    public void Picked()
    {
        picksLeftInHarv--;
        SetNextCrop();
        SetItemSpriteStage();
    }

    /// <summary>
    /// Crop 0 puts its amount into pending with the current amount at 0, and AdvanceProgress moves
    /// it over at ripeness. Later crops set the amount directly. Past the end the index becomes -1
    /// and the produced item is left unchanged.
    /// </summary>
    public void SetNextCrop()
    {
        activeCropIndex++;

        if (activeCropIndex > prodCrops.Count - 1)
        {
            activeCropIndex = -1;
            return;
        }

        itemProduces = prodCrops[activeCropIndex].GetCropProducedData();
        itemProdId = itemProduces.saveID;

        if (activeCropIndex == 0)
        {
            amtItemProd = 0;
            amtItemProdPend = prodCrops[activeCropIndex].GetCropAmount();
        }
        else
        {
            amtItemProd = prodCrops[activeCropIndex].GetCropAmount();
        }
    }

    /// <summary>
    /// True only when no picks remain and a limited cycle count (-1 means unlimited) is used up.
    /// For example, with a max of 3 it becomes true after the last pick of the 3rd harvest.
    /// </summary>
    public bool LastPickUp()
    {
        return picksLeftInHarv <= 0 &&
            produceGuide.GetMaxProductionCycles() != -1 &&
            !(numOfHarv < produceGuide.GetMaxProductionCycles());
    }

    /// <summary>
    /// Does nothing while picks remain.
    /// </summary>
    public void CheckForReset()
    {
        // check for plant death first
        if (picksLeftInHarv <= 0)
        {
            // unlimited amount of productions left. Reset and continue
            if (produceGuide.GetMaxProductionCycles() == -1)
            {
                // Only the unlimited branch clears fertilizer here.
                fertBoostAmt = 0;
                ResetPlantProduction();
                SetItemSpriteStage();
                return;
            }

            // check for reset production with limited number of cycles
            if (numOfHarv < produceGuide.GetMaxProductionCycles())
            {
                ResetPlantProduction();
                SetItemSpriteStage();
                return;
            }

            // no more harvests left and restart has been called, it's time to empty the machine
            ResetItemInMachine();
            itemStageSprite = null;
        }
    }

    /// <summary>
    /// Days only count down while watered. For example, daysLeft 1.5 minus 1 day leaves 0.5, not
    /// ready; the next day takes it to -0.5, which is ready.
    /// </summary>
    public override void AdvanceProgress(float daysPassed)
    {
        if (watered)
        {
            daysLeft -= daysPassed;
            itemReady = daysLeft <= 0;

            if (itemReady)
            {
                itemMature = true;
                // One pick per rolled crop.
                picksLeftInHarv = prodCrops.Count;
                amtItemProd = amtItemProdPend;
                amtItemProdPend = 0;

                numOfHarv++;

                CheckForMachineStateChange();
            }

            // keep setting sprite as long as the watered flag is set true
            // this allows the sprite to keep updating after every in-game day cycle
            SetItemSpriteStage();
            UpdatePlanterObjInGame();
        }
    }

    /// <summary>
    /// Built lazily because the field isn't saved.
    /// </summary>
    public Sprite GetItemStageSprite()
    {
        if (itemStageSprite == null)
        {
            SetItemSpriteStage();
        }

        return itemStageSprite;
    }

    /// <summary>
    /// Ready means the sprite is chosen by picks left, or none once limited cycles are spent.
    /// Mature shows the final stage, and otherwise the sprite follows the days left.
    /// </summary>
    public void SetItemSpriteStage()
    {
        // show the mature sprite if it's not alive anymore AND there are no crops lleft to pick
        if (itemReady)
        {
            // last pickup for the day - don't set a sprite since there is no way to grow more unless we move on
            if (picksLeftInHarv <= 0)
            {
                if (produceGuide.GetMaxProductionCycles() != -1 &&
                        numOfHarv >= produceGuide.GetMaxProductionCycles())
                {
                    itemStageSprite = null;
                    return;
                }

                itemStageSprite = produceGuide.GetStageSprite(0);
            }
            else
            {
                itemStageSprite = produceGuide.GetCropStage(picksLeftInHarv);
            }
        }
        else if (itemMature)
        {
            // at 0, it will just automatically give the final sprite since the produce algorithm is based on timeDaysTotal - timeDaysLeft
            itemStageSprite = produceGuide.GetStageSprite(0);
        }
        else
        {
            itemStageSprite = produceGuide.GetStageSprite(daysLeft);
        }
    }

    /// <summary>
    /// Recomputes watering from sprinklers alone, so manual watering lasts until this is called.
    /// </summary>
    public void ResetWater()
    {
        // as long as there is at least 1 sprinkler
        if (activeSprklers.Count > 0)
        {
            watered = true;
        }
        else
        {
            watered = false;
        }
    }

    public bool ReturnSeed()
    {
        // return a seed if there's an item in the machine, only if
        // there are no additional picks, and the plant has no maturations
        if (itemInMachine != null && numOfHarv == 0 && activeCropIndex == 0)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// For example, an after-mature duration of 2 gives minutesLeft 120 and daysLeft 2.
    /// </summary>
    public void ResetPlantProduction()
    {
        // reset stage and update produced item variables like amounts and type
        itemReady = false;
        SetProducedItem();

        // reset the timer back to duration after maturation - seeds will take longer to mature than their first return produce
        minutesLeft = produceGuide.GetProduceDurationAfterMature() * 60.0f;
        daysLeft = produceGuide.GetProduceDurationAfterMature();

        // only this will require a change in machine state after a reset
        CheckForMachineStateChange();
    }

    public override void ResetItemInMachine()
    {
        base.ResetItemInMachine();

        fertBoostAmt = 0;

        // reset the traits
        prodCrops = new List<ScPlanterCropSave>();
        // Resets numOfHarv to 0.
        ResetPlanterOnlyVariables();
    }

    private void ResetPlanterOnlyVariables()
    {
        numOfHarv = 0;
    }
}
