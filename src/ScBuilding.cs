/*
 * Base class for placed buildings: it holds a building's save data and map services, and it runs
 * the hold-to-tear-down timer. SetUpBuilding must run before most other members, because it
 * assigns the tile save, unique id, map generator, object spawner and the managers that removal,
 * move mode and teardown use. Teardown begins when StartTearDown subscribes StopTeardown to the
 * equipped manager's right-hold listeners. TearDownTimer then counts up to tearDownTime and calls
 * RemoveBuildingSequence, which unregisters the building from the map, drops its item and destroys
 * or animates it away. Subclasses supply the type-specific setup, disable and cleanup hooks.
 */
using UnityEngine;
using UnityEngine.Rendering;

public abstract class ScBuilding : ScInteractable
{
    /// <summary>
    /// Used by GetWorldObjFolder, which subclasses may override.
    /// </summary>
    [SerializeField] protected WorldObjFolders parentWorldFolder = WorldObjFolders.Build;
    [Header("BUILDING FIELDS")]
    [SerializeField] protected ScItemData building = null;
    [SerializeField] protected WalkDirection preBuildFaceDirection = WalkDirection.Down;
    [SerializeField] protected SpriteRenderer body = null;
    [SerializeField] protected Animator animator = null;
    [SerializeField] protected SortingGroup sortGroup = null;
    [SerializeField] protected GameObject collision = null;
    [Header("OPTIONAL")]
    [SerializeField] protected bool useDestroyAnim = false;

    /// <summary>
    /// Taken from the tile save's building guid in SetUpBuilding; null or empty means the building
    /// was never set up, and OnDisable then skips DisableBuilding.
    /// </summary>
    protected string uniqueId = null;
    protected Vector3 mapCoordinates;
    protected ScMapTileSave mapTileSave = null;
    protected ScMapGenerator mapGenerator = null;
    protected ScMapManager mapManager = null;
    protected ScObjectSpawner objectSpawner = null;
    protected ScItemSave equipItem = null;
    protected ScBuildablesManager buildablesManager;

    /// <summary>
    /// Progress of the current hold, in seconds; it is kept between holds and only reset by
    /// CoolDownTimer or by finishing the teardown.
    /// </summary>
    protected bool buildingEditable = true;
    private bool tearDownActive = false;
    private float tearDownTime = 1.2f;
    private float tearDownTimeElapsed = 0f;
    private float coolDownTime = 0.3f;
    private float coolDownTimeElapsed = 0f;
    /// <summary>
    /// True while StopTeardown is registered with RightHoldListeners, so OnDisable knows whether it
    /// must unregister it.
    /// </summary>
    private bool subscribeHold = false;

    public abstract void DisableBuilding();
    public abstract void SetUpBuildingType();
    public abstract bool CanTearDown();
    public abstract void RemoveBuildingTypeExtras();

    public string GetBuildingUniqueID()
    {
        return uniqueId;
    }

    public virtual WorldObjFolders GetWorldObjFolder()
    {
        return parentWorldFolder;
    }

    public ScMapTileSave GetMapTileSave()
    {
        return mapTileSave;
    }

    public ScObjectSpawner GetObjSpawner()
    {
        return objectSpawner;
    }

    public Vector3 GetMapCoodinates()
    {
        return mapCoordinates;
    }

    public ScItemData GetBuildingItem()
    {
        // If no item data was assigned, a placeholder is fetched by the object's name and kept in
        // the field, so later calls skip the lookup.
        if (!building)
        {
            building = ScItemDatabase.Instance.GetMissingData(gameObject.name);
        }
        return building;
    }

    public WalkDirection GetPreBuildWalkDirection()
    {
        return preBuildFaceDirection;
    }

    public GameObject GetBuildingCollisionLayer()
    {
        return collision;
    }

    public void OnDisable()
    {
        // Only buildings that went through SetUpBuilding with a guid run the subclass disable
        // hook.
        if(string.IsNullOrEmpty(uniqueId) == false)
        {
            DisableBuilding();
        }

        // Removes the hold listener so the equipped manager does not keep calling StopTeardown on
        // a disabled building.
        if(subscribeHold == true)
        {
            ScPlayerEquippedManager.Instance.RightHoldListeners -= StopTeardown;
            subscribeHold = false;
        }
    }

    public void SetUpBuilding(ScMapTileSave tileSave, Vector3 mapCoord, ScMapGenerator mapGen, ScObjectSpawner objSpawn)
    {
        mapTileSave = tileSave;
        // The unique id comes from the tile save, so a building set up from the same save keeps
        // the same id.
        uniqueId = mapTileSave.GetBuildingGuid();
        mapCoordinates = mapCoord;

        mapGenerator = mapGen;
        objectSpawner = objSpawn;

        // Facing and sort order are applied once the save and map references exist;
        // SetFacingDirection reads mapTileSave. The subclass hook runs last, so it can rely on
        // every field above.
        SetFacingDirection();
        mapManager = ScGameManager.Instance.GetMapManager();

        SetUpSortOrder();
        buildablesManager = ScGameManager.Instance.GetBuildablesManager();
        SetUpBuildingType();
    }

    public virtual void SetUpSortOrder()
    {
        // Objects lower on screen draw in front: for y = 3.456, 3.456 × 100 rounds to 346, giving
        // order -346, while y = 1.0 gives -100 and draws above it.
        sortGroup.sortingOrder = Mathf.RoundToInt(sortGroup.transform.position.y * 100) * -1;
    }

    public virtual void SetFacingDirection()
    {

        // Only a left facing changes the sprite; any other direction leaves flipX as the prefab
        // set it.
        if (mapTileSave.GetBuildingFaceDirection() == WalkDirection.Left)
        {
            body.flipX = true;
        }
    }

    public void SetEquipItem()
    {
        equipItem = ScPlayerEquippedManager.Instance.GetEquipItem();

    }

    public void CreateInfoBox(ItemInfoBoxKey infoKey)
    {
        // Returns without showing anything when the building item has no info box for this key.
        ScGeneralText infoBox = building.GetItemInfoBox(infoKey);
        if (infoBox != null)
        {
            ScUIManager.Instance.CreateTextBox(infoBox, null);
        }
    }

    public void CreateInfoBoxCustom(ItemInfoBoxKey infoKey, string replaceItemName, string replaceAmount)
    {
        ScGeneralText infoBox = building.GetItemInfoBox(infoKey);
        if (infoBox != null)
        {
            // Builds a new text from the original key, equip flag and text set, then fills the
            // "$itemName" and "$amount" placeholders in the first text entry only.
            ScGeneralText changedText = new ScGeneralText(infoBox.Key, infoBox.EquipItemUp, infoBox.TextSet, true);
            string tempText = changedText.TextSet[0].Text;
            tempText = tempText.Replace("$itemName", replaceItemName);
            tempText = tempText.Replace("$amount", replaceAmount);
            changedText.TextSet[0].Text = tempText;
            ScUIManager.Instance.CreateTextBox(changedText, null);
        }
    }

    public virtual void DropExtrasOnPickup()
    {

    }

    public virtual void PreOptionsCheck()
    {


    }

    public virtual void RenameBuilding()
    {

    }

    public virtual string GetBuildingName()
    {
        return building.itemName;
    }

    public virtual ScBuildingUpgradeData GetNextBuildingUpgrade()
    {
        return null;
    }

    public virtual void OpenWindowUpgradeBuilding()
    {

    }

    public virtual void UpgradeBuilding(ScBuildingUpgradeData upgradePurchased)
    {

    }

    public virtual void StartUpgradeBuildingAnim()
    {


    }

    public virtual void StartUpgradeVFX()
    {

    }

    public virtual ItemInfoBoxKey TeardownFailMessage()
    {
        return ItemInfoBoxKey.teardown_fail;
    }

    public virtual void ActivateMoveMode()
    {
        // Hands the item, position, id and facing to the map manager, then removes this instance
        // from the map and destroys it without dropping the item, unlike RemoveBuildingSequence.
        mapManager.StartMoveMode(building, mapCoordinates, uniqueId, mapTileSave.GetBuildingFaceDirection());
        mapGenerator.RemoveBuildingAtPos(mapCoordinates);
        DestroyBuilding();
    }

    #region Teardown Sequence
    public void StartTearDown()
    {
        // A missing buildables manager means SetUpBuilding never ran, so teardown is refused with
        // a warning.
        if(buildablesManager == null)
        {
            PermanentBuildingWarning();
            return;
        }
        // StopTeardown is registered as a right-hold listener, so the equipped manager can end the
        // hold.
        ScPlayerEquippedManager.Instance.RightHoldListeners += StopTeardown;
        subscribeHold = true;
        tearDownActive = true;
        animator.SetBool("tearingDown", true);
        buildablesManager.PlaySFXTearingDown(true);

        StopCoroutine(CoolDownTimer());
        // TearDownTimer continues from the stored tearDownTimeElapsed, so a hold that resumes
        // before the cooldown resets it keeps its progress.
        StartCoroutine(TearDownTimer());
    }

    public void StopTeardown()
    {
        if (buildablesManager == null)
        {
            PermanentBuildingWarning();
            return;
        }
        ScPlayerEquippedManager.Instance.RightHoldListeners -= StopTeardown;
        subscribeHold = false;
        // The animation, sound and timers only change if a teardown is running; the listener is
        // removed in every case.
        if (tearDownActive == true)
        {
            tearDownActive = false;
            animator.SetBool("tearingDown", false);
            buildablesManager.PlaySFXTearingDown(false);
            StopCoroutine(TearDownTimer());
            StartCoroutine(CoolDownTimer());
        }
    }

    private System.Collections.IEnumerator CoolDownTimer()
    {
        coolDownTimeElapsed = 0;
        // Runs only after a hold has stopped with progress left. If no new hold starts within
        // coolDownTime (0.3 s), progress drops to 0 and the loop ends. A new hold sets
        // tearDownActive and ends this loop, keeping the progress.
        while(tearDownActive == false && tearDownTimeElapsed > 0)
        {
            if(coolDownTimeElapsed < coolDownTime)
            {
                coolDownTimeElapsed += Time.deltaTime;
                yield return null;
            }else
            {
                tearDownTimeElapsed = 0;
            }
        }
    }

    private System.Collections.IEnumerator TearDownTimer()
    {
        while (tearDownActive == true)
        {
            // Adds frame time each frame; once 1.2 s have built up, it clears the flag before
            // removal, so the loop exits after this pass.
            if(tearDownTimeElapsed < tearDownTime)
            {
                tearDownTimeElapsed += Time.deltaTime;
                yield return null;
            }else
            {
                tearDownActive = false;
                RemoveBuildingSequence();
            }
        }
    }
    #endregion

    public virtual bool ProjectileDestroyBuilding()
    {
        // Buildings that refuse teardown only play the hit animation and report false to the
        // caller.
        if(CanTearDown() == true)
        {
            RemoveBuildingSequence();
            return true;
        }else
        {
            animator.SetTrigger("isHit");
            return false;
        }
    }

    public virtual void RemoveBuildingSequence()
    {
        // A building without a tile save was never set up through SetUpBuilding, so there is no
        // map entry to remove.
        if(mapTileSave == null)
        {
            PermanentBuildingWarning();
            return;
        }

        mapGenerator.RemoveBuildingAtPos(mapCoordinates);
        RemoveBuildingTypeExtras();

        // Wall-surface buildings drop their item at the player; all others drop one item at the
        // building's own position.
        if (building.buildData.buildingSurface == BuildSurface.Wall)
        {
            objectSpawner.DropSingleItemAtPlayer(building, TrackAction.Retrieve);
        }
        else
        {
            objectSpawner.DropSingleItem(building, 1, this.transform.position, TrackAction.Retrieve, true, true);
        }

        buildablesManager.PlaySFXTearingDown(false);
        buildablesManager.PlaySFXDestroy();
        // With the destroy animation, the collider is turned off at once and the object is not
        // destroyed here; otherwise it is destroyed immediately.
        if(useDestroyAnim == true)
        {
            if (collision != null)
            {
                collision.SetActive(false);
            }
            animator.SetTrigger("isRemoved");
        }else
        {
            Destroy(gameObject);
        }

    }

    public void DestroyBuilding()
    {
        Destroy(gameObject);
    }

    public void PermanentBuildingWarning()
    {
        Debug.LogWarning("K: This building was not set up properly. If building is permanent, make sure the prefab is in one of the PermanentObjects folder and run the Remove Building Functionality editor tool.");
    }
}
