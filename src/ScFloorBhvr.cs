/*
 * Base for floor tiles that can be explored only once. SetUpFloor reads the tile's save and data
 * and lets the subclass set its sort order. A tile that is already explored shows its explored
 * sprite and removes this behavior. SharedFloorExplored is the shared finish: it marks the tile
 * dug in the save, swaps the sprite, plays an effect and sound, disables interaction and reports
 * the removal.
 */
using UnityEngine;
using UnityEngine.Rendering;

public abstract class ScFloorBhvr : ScInteractable
{
    [SerializeField]
    protected SpriteRenderer spriteRenderer;
    [SerializeField]
    protected SortingGroup sortGroup;
    [SerializeField]
    protected BoxCollider2D interactCollider;
    [SerializeField]
    protected GameObject vfxSpawnerPrefab;
    [SerializeField]
    protected Sprite exploredSprite;

    protected bool explored;
    protected Vector3 storedCoordinates;
    protected Vector3 centerOfObj;
    protected ScObjectSpawner objectSpawner;
    protected ScMapTileSave mapTileSave;
    protected ScMapObjData floorData;

    public abstract void InteractWithFloor();
    public abstract void ProjectileHitFloor();

    public ScMapObjData GetMapObjData()
    {
        return floorData;
    }

    public void SetUpFloor(Vector3 coordinates, ScObjectSpawner objSpawner, ScMapTileSave mapSave)
    {
        allowToolActions = true;
        explored = mapSave.HasExplored();
        storedCoordinates = coordinates;
        objectSpawner = objSpawner;
        mapTileSave = mapSave;
        floorData = mapTileSave.GetFloorData();
        // Floor tiles are treated as one unit square, so (3,7,0) gives a center of (3.5,7.5,0).
        centerOfObj = coordinates + new Vector3(.5f, .5f, 0f);
        // Runs before the explored check, so subclasses can read the explored flag when sorting.
        SetUpInheritingSortOrder();

        if (explored)
        {
            spriteRenderer.sprite = exploredSprite;
            // Only this component is destroyed; the sprite and the other components stay.
            Destroy(this);
        }
    }

    public override Tools GetToolNeeded()
    {
        return floorData.GetToolNeeded();
    }

    public virtual void SetUpInheritingSortOrder()
    {

    }

    public override void InteractWithToolStart()
    {
        // Explored tiles ignore tool use.
        if (!explored)
        {
            InteractWithFloor();
        }
    }

    public virtual void TouchingPlayer()
    {

    }

    protected void DropLoot()
    {
        objectSpawner.DropLoot(floorData.GetAmountOfLoot(), floorData.GetLoot(), centerOfObj, true);
    }

    protected void SharedFloorExplored()
    {
        explored = true;
        mapTileSave.DigUpTile();
        spriteRenderer.sprite = exploredSprite;
        Instantiate(vfxSpawnerPrefab, centerOfObj, Quaternion.identity);
        floorData.PlaySFXRemove();
        interactCollider.enabled = false;
        ScTrackerManager.Instance.MapObjectRemoved(floorData);
    }
}
