/*
 * Base for interactable environment objects placed on the map. SetUpEnvironObj supplies the map
 * data, spawner and coordinates that the other members read, so it must run before them. At its
 * end it calls SetUpInheritingClass so subclasses can do their own setup. Subclasses implement
 * projectile hits and use DropLoot and RemoveObjectFromMap to finish the object.
 */
using UnityEngine;
using UnityEngine.Rendering;

public abstract class ScEnvironObjBhvr : ScInteractable
{
    [SerializeField]
    protected SpriteRenderer spriteRenderer;
    [SerializeField]
    protected SortingGroup sortGroup;
    [SerializeField]
    protected Animator objAnimator;

    [Header("ONLY FOR PRESPAWN OBJECTS IN SCENE")]
    [SerializeField]
    private ScMapObjData preSpawnMapData;

    protected Vector3 storedCoordinates;
    protected ScObjectSpawner objectSpawner;
    protected ScMapObjData mapObjData;
    protected Vector3 centerOfObj;
    protected ScMapTileSave mapTileSave;

    public abstract void ProjectileHitEnvironmentObj(float damageAmt);

    /// <summary>
    /// Serialized data for objects placed in the scene rather than spawned; SetUpEnvironObj does
    /// not read it.
    /// </summary>
    public ScMapObjData GetPreSpawnMapObjectData()
    {
        return preSpawnMapData;
    }

    public ScMapObjData GetMapObjData()
    {
        return mapObjData;
    }

    public virtual WorldObjFolders GetWorldObjFolder()
    {
        return WorldObjFolders.Environ;
    }

    public void SetUpEnvironObj(ScMapTileSave mapSave, Vector3 coordSaved, ScObjectSpawner objectSpawnerComp)
    {
        allowToolActions = true;
        objectSpawner = objectSpawnerComp;
        storedCoordinates = coordSaved;
        mapTileSave = mapSave;
        mapObjData = mapTileSave.GetEnvironObjData();

        // The sorting order depends on the layer: the two background-type layers get fixed values,
        // and Default gets an order based on height.
        if (sortGroup.sortingLayerName == "BackgroundObjs_NS")
        {
            sortGroup.sortingOrder = 2;
        }
        else if (sortGroup.sortingLayerName == "MidGroundObjs_NS")
        {
            sortGroup.sortingOrder = 0;
        }
        else if (sortGroup.sortingLayerName == "Default")
        {
            // Example: a y of 3.456 gives order -346, so objects lower on screen draw in front.
            sortGroup.sortingOrder = Mathf.RoundToInt(coordSaved.y * 100f) * -1;
        }
        else
        {
            Debug.LogWarning("K: A sorting layer is set on this environment obj bhvr that we are not accounting for when it is spawned: " + gameObject.name);
        }

        // The center is the saved corner plus half the dimensions. For example, (4,2,0) with size
        // (2,2,0) gives (5,3,0). Loot and effects spawn at this point.
        centerOfObj = coordSaved + (mapObjData.GetDimensions() / 2f);
        SetUpInheritingClass();
    }

    public override Tools GetToolNeeded()
    {
        return mapObjData.GetToolNeeded();
    }

    protected virtual void SetUpInheritingClass()
    {

    }

    public virtual void TouchingPlayer()
    {
        mapObjData.PlaySFXTouching();
        if (objAnimator != null)
        {
            objAnimator.SetTrigger("isHit");
        }
    }

    protected void DropLoot()
    {
        objectSpawner.DropLoot(mapObjData.GetAmountOfLoot(), mapObjData.GetLoot(), centerOfObj, true);
    }

    protected void RemoveObjectFromMap()
    {
        objectSpawner.GetMapGeneratorRef().RemoveWorldObjAtPos(storedCoordinates);
        ScTrackerManager.Instance.MapObjectRemoved(mapObjData);
        Destroy(gameObject);
    }
}
