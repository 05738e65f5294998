/*
 * Asset describing one kind of map object: its prefab, where it may be built, its size, the tool
 * and tool level needed, and its sounds. It also holds the loot, health, pickup item or treasure
 * used by the interaction kinds named in the headers. Accessors return the configured values, and
 * a few are computed on read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Level/Create New Map Object")]
public class ScMapObjData : ScSaveIDData
{
    [SerializeField]    private GameObject objectPrefab;
    [SerializeField]    private BuildSurface buildType;
    [SerializeField]    private BuildLayer buildLayer;
    [SerializeField]    private bool canFindDoor;
    [SerializeField]    private Tools toolNeeded;
    [SerializeField]    private int columnsWide;
    [SerializeField]    private int rowsHigh;
    [Range(0, 4)]    [SerializeField]    private int toolLevelRequired;
    [SerializeField]    private ScSoundData sfxRemovedFromMap;
    [SerializeField]    private ScSoundData sfxTouchingPlayer;

    [Header("SHOOT/REPAIR/DIG/GRASS: Spawns Loot")]
    [SerializeField]    private ScLoot loot;
    [SerializeField]    private ScIntRange amountOfLoot;

    [Header("SHOOT/REPAIR: Health or Time to Fix in Seconds")]
    [SerializeField]    private float health;

    [Header("PICKUP: Pick Up Item")]
    [SerializeField]    private ScItemData itemPickUp;

    [Header("TREASURE CHEST: Items awarded when opened")]
    [SerializeField]    private ScLoot[] itemsInTreasure;

    public GameObject GetObjPrefab() { return objectPrefab; }
    public BuildSurface GetBuildSurface() { return buildType; }
    public BuildLayer GetBuildLayer() { return buildLayer; }
    public bool CanFindDoorUnderObject() { return canFindDoor; }
    public Tools GetToolNeeded() { return toolNeeded; }
    /// <summary>
    /// Packs the footprint as columns in x and rows in y with z zero, so 2 wide by 3 high gives (2,
    /// 3, 0).
    /// </summary>
    public Vector3 GetDimensions() { return new Vector3(columnsWide, rowsHigh, 0); }
    public ScLoot GetLoot() { return loot; }
    /// <summary>
    /// Draws a new random count from the range on every call, so a caller needing one consistent
    /// amount should read it once.
    /// </summary>
    public int GetAmountOfLoot() { return amountOfLoot.RandomInt; }
    public ScItemData GetPickUpItem() { return itemPickUp; }
    public ScLoot[] GetTreasureItems() { return itemsInTreasure; }
    public int GetToolLevel() { return toolLevelRequired; }

    public override string GetSaveIDPrefix()
    {
        // Overwrites the inherited prefix field on each call so every map object's save ID begins
        // with this prefix.
        saveIDPrefix = "map_";
        return saveIDPrefix;
    }

    public float GetHealth() { return health; }

    public void PlaySFXRemove()
    {
        if (sfxRemovedFromMap != null)
        {
            sfxRemovedFromMap.PlaySound();
        }
    }

    public void PlaySFXTouching()
    {
        if (sfxTouchingPlayer != null)
        {
            sfxTouchingPlayer.PlaySound();
        }
    }
}
