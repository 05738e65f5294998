using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// needs public access to ground item because it is used in buildables manager
/// </summary>
public class ScGroundObjs : ScInteractable
{
    /// <summary>
    /// Smart ground tile. Its sprite follows which neighbors hold the same ground item, and it is
    /// removed by holding the right button.
    /// </summary>
    [Header("GROUND FIELDS")]
    [SerializeField] private ScSmartGroundData smartGroundData;
    [SerializeField] private ScItemData groundItem;
    [SerializeField] private SpriteRenderer body;
    [SerializeField] private Animator animator;
    [SerializeField] private SortingGroup sortGroup;    

    /// <summary>
    /// Order of properties: operator precedence
    /// 1) Left top to Right bottom
    /// 2) Up, down, left, right
    /// </summary>
    [SerializeField] private Vector3[] neighborPos;

    private Vector3 mapCoordinates;    
    private ScMapTileSave mapTileSave;
    private ScSmartGroundGuide groundGuide;
    
    //these can be set at creation
    private ScMapTileSave[] tileNeighbors;
    private SmartTileSlot[] tileSlots;
    private ScMapGenerator mapGenerator;
    private ScObjectSpawner objectSpawner;
    private ScBuildablesManager buildablesManager;

    //teardown fields
    private float tearDownTime = 0.3f;
    private float coolDownTime = 0.3f;

    private bool tearDownActive;
    private float tearDownTimeElapsed;

    private float coolDownTimeElapsed;

    private bool subscribeHold;

    /// <summary>
    /// Needed so the buildableManager knows what data to send to the grid bot objects
    /// to process based on each object
    /// </summary>
    /// <returns></returns>
    public ScItemData GetGroundObj()
    {
        return groundItem;
    }

    /// <summary>
    /// Untracks from the tile and drops the hold listener. Setting tearDownActive false also ends a
    /// running teardown loop.
    /// </summary>
    private void OnDisable()
    {
        if (mapTileSave != null)
        {
            mapTileSave.UntrackGroundOject();
        }

        if (subscribeHold)
        {
            ScPlayerEquippedManager.Instance.RightHoldListeners -= StopTeardown;
            subscribeHold = false;
            tearDownActive = false;
        }
    }

    public void SetUpGroundObject(ScMapTileSave tileSave, Vector3 mapCoord, ScMapGenerator mapGen, ScObjectSpawner objSpawn)
    {
        mapTileSave = tileSave;
        mapTileSave.TrackGroundObject(this);
        mapCoordinates = mapCoord;
        mapGenerator = mapGen;
        objectSpawner = objSpawn;

        // Ground sits at order 0, below flat build objects at 1.
        sortGroup.sortingOrder = 0;

        buildablesManager = ScGameManager.Instance.GetBuildablesManager();

        allowToolActions = true;

        //do first, sets the neighbors properly
        SetUpSmartTile();
    }

    /// <summary>
    /// Used by smart tiles to process the neighbors they should have and the sprite they should use
    /// </summary>
    public void SetUpSmartTile()
    {
        // A guide already cached on the tile save is reused. It is only computed, and neighbors
        // alerted, when none is stored.
        groundGuide = mapTileSave.GetGroundObjGuide();

        if (groundGuide == null)
        {
            ProcessSmartTile(true);
        }
        else
        {
            UpdateSmartGround();
        }
    }

    /// <summary>
    /// Used by smart tiles to process the state they should be in and manage the updates as they change
    /// </summary>
    /// <param name="updateNeighbors"></param>
    public void ProcessSmartTile(bool updateNeighbors)
    {
        GetNeighbors();

        ScSmartGroundGuide sgGuide = smartGroundData.GetSmartGroundMatch(tileSlots);

        // Sprite updates and neighbor alerts happen only when the guide changes, so a tile whose
        // guide stays the same triggers no further alerts.
        if (sgGuide != groundGuide)
        {
            groundGuide = sgGuide;
            mapTileSave.SetGroundObjGuide(groundGuide);

            UpdateSmartGround();

            if (updateNeighbors)
            {
                AlertNeighbors();
            }
        }
    }

    private void GetNeighbors()
    {
        // Rebuilt on every call, sized to neighborPos, with the same order as neighborPos.
        tileNeighbors = new ScMapTileSave[neighborPos.Length];
        tileSlots = new SmartTileSlot[neighborPos.Length];

        //get active/notactive based on all neighbors for getting the right ground path art
        for (int i = 0; i < neighborPos.Length; i++)
        {
            tileNeighbors[i] = mapGenerator.GetMapTileSavesAtPosition(mapCoordinates + neighborPos[i]);
            // A neighbor is active only if it holds the same ground item by saveID. Missing tiles
            // count as not active.
            if (tileNeighbors[i] != null && tileNeighbors[i].GetGroundObjID() == groundItem.saveID)
            {
                tileSlots[i] = SmartTileSlot.ACTIVE;
            }
            else
            {
                tileSlots[i] = SmartTileSlot.NOTACTIVE;
            }
        }
    }

    private void AlertNeighbors()
    {
        // Neighbors are fetched if they have not been gathered yet.
        if (tileNeighbors == null)
        {
            GetNeighbors();
        }

        for (int a = 0; a < tileNeighbors.Length; a++)
        {
            if (tileNeighbors[a] != null)
            {
                tileNeighbors[a].GroundObjectDirty();
            }
        }
    }

    private void UpdateSmartGround()
    {
        body.sprite = smartGroundData.GetSmartGroundSprite(groundGuide.GetSpriteIndex());
        body.flipX = groundGuide.GetFlipX();
    }

    public override void InteractSecondary()
    {
        // Ignored while a teardown is already running, so a second timer is not started.
        if (!ScPlayerEquippedManager.Instance.OverrideEatItem() && !tearDownActive)
        {
            StartTearDown();
        }
    }

    public void StartTearDown()
    {
        // Releasing the right hold calls StopTeardown.
        ScPlayerEquippedManager.Instance.RightHoldListeners += StopTeardown;
        subscribeHold = true;

        tearDownActive = true;
        animator.SetBool("tearingDown", true);
        buildablesManager.PlaySFXTearingDown(true);

        StopCoroutine(CoolDownTimer());
        StartCoroutine(TearDownTimer());
    }

    public void StopTeardown()
    {
        ScPlayerEquippedManager.Instance.RightHoldListeners -= StopTeardown;
        subscribeHold = false;

        //only do this once while its going
        if (tearDownActive)
        {
            tearDownActive = false;

            animator.SetBool("tearingDown", false);
            buildablesManager.PlaySFXTearingDown(false);

            StopCoroutine(TearDownTimer());
            StartCoroutine(CoolDownTimer());
        }
    }

    /// <summary>
    /// After release, progress is kept for coolDownTime and then reset. Example: hold 0.2s,
    /// release, and hold again within 0.3s; about 0.1s more finishes it.
    /// </summary>
    private IEnumerator CoolDownTimer()
    {
        coolDownTimeElapsed = 0f;

        while (!tearDownActive && tearDownTimeElapsed > 0f)
        {
            if (coolDownTimeElapsed < coolDownTime)
            {
                coolDownTimeElapsed += Time.deltaTime;

                yield return null;
            }
            else
            {
                // The loop condition now fails, ending the cooldown.
                tearDownTimeElapsed = 0;
            }
        }
    }

    private IEnumerator TearDownTimer()
    {
        // Holding must accumulate tearDownTime, 0.3s, of frame time.
        while (tearDownActive)
        {
            if (tearDownTimeElapsed < tearDownTime)
            {
                tearDownTimeElapsed += Time.deltaTime;
                yield return null;
            }
            else
            {
                // Set before removal so the loop exits after this pass.
                tearDownActive = false;
                RemoveGroundObject();
            }
        }
    }

    public void RemoveGroundObject()
    {
        // Cleared before alerting, so neighbors recompute with this tile counted as not active.
        mapTileSave.SetGroundDataOnTile(null);
        AlertNeighbors();

        // The ground item is returned as a drop at this position.
        objectSpawner.DropSingleItem(groundItem, 1, transform.position, TrackAction.Retrieve, true, true);

        buildablesManager.PlaySFXTearingDown(false);
        buildablesManager.PlaySFXDestroy();

        Destroy(gameObject);
    }    
}
