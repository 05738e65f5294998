/*
 * Holds what the build system needs to place one buildable item: where and on what layer it may
 * go, its footprint, and a prefab and preview sprite for each facing. The facing getters take the
 * Down and Up entries directly and use the side entries for any other direction. For left and
 * right facings, the footprint axes are swapped. The asset also carries power and feed caps,
 * machine and storage settings, storage sprite variants and the animal pod upgrade chain.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item Buildable")]
public class ScItemDataBuildable : ScItemData
{
    [Header("BUILDABLE ONLY")]
    public BuildEnvironment buildableEnvironment;
    public BuildSurface buildingSurface;
    public BuildLayer buildingLayer;
    public DecorationType decoType;
    [Tooltip("TILES COVERED WHEN FACING DOWN, SWAPPED WHEN FACING SIDEWAYS")] [SerializeField] Vector3 buildingDimensions;
    public bool canRotate;
    [Tooltip("ONLY FACES LEFT AND RIGHT")] public bool flipRotateOnly;
    [SerializeField] GameObject buildingPrefabDown;
    [SerializeField] GameObject buildingPrefabSide;
    [SerializeField] GameObject buildingPrefabUp;
    [SerializeField] Sprite buildingPreviewDown;
    [SerializeField] Sprite buildingPreviewSide;
    [SerializeField] Sprite buildingPreviewUp;
    [Tooltip("TILES THE BUILDING WORKS ON, RELATIVE TO ITS POSITION, ONE SET PER LAYOUT")] public ScBuildingAreaLayout[] activeAreaLayouts;

    [Header("POWER AND FEED")]
    public int powerRequired;
    public ScStatRewardMaxData powerCapIncrease;
    public ScStatRewardMaxData feedCapIncrease;

    [Header("MACHINES")]
    public MachineType machineType;
    public int amtItemsRequiredToRun = 1;
    public int amtItemsMachineCanHold = 1;

    [Header("STORAGE")]
    public StorageType storageType;
    [SerializeField] ScItemStorageVariants[] storageSprites;

    [Header("ANIMAL PODS")]
    public SceneName podScene;
    public int buildingCapacity;
    [SerializeField] ScBuildingUpgradeData[] existingUpgrades;
    [SerializeField] ScBuildingUpgradeData nextUpgrade;

    protected override void SetUpItemDataClass()
    {
        buildData = this;
        base.SetUpItemDataClass();
    }

    /// <summary>
    /// Sideways facings swap x and y while z stays the same. For example, dimensions (2, 3, 1)
    /// facing Left or Right give (3, 2, 1). Down, Up and any other facing return the stored value
    /// unchanged.
    /// </summary>
    public Vector3 GetBuildingDimensions(WalkDirection faceDirection)
    {
        if (faceDirection == WalkDirection.Left || faceDirection == WalkDirection.Right)
        {
            return new Vector3(buildingDimensions.y, buildingDimensions.x, buildingDimensions.z);
        }
        return buildingDimensions;
    }

    public GameObject GetBuildingPrefab(WalkDirection faceDirection)
    {
        return faceDirection switch
        {
            WalkDirection.Down => buildingPrefabDown,
            WalkDirection.Up => buildingPrefabUp,
            _ => buildingPrefabSide,
        };
    }

    public Sprite GetBuildingPreview(WalkDirection faceDirection)
    {
        return faceDirection switch
        {
            WalkDirection.Down => buildingPreviewDown,
            WalkDirection.Up => buildingPreviewUp,
            _ => buildingPreviewSide,
        };
    }

    public bool HasMultipleAreaLayouts()
    {
        // Zero layouts and one layout both count as single. With one layout, 0 is the only valid
        // index for GetBuildingActiveAreas.
        return activeAreaLayouts.Length > 1;
    }

    public Vector3[] GetBuildingActiveAreas(int layoutIndex)
    {
        return activeAreaLayouts[layoutIndex].activeAreas;
    }

    public int GetStorageSpriteCount()
    {
        return storageSprites.Length;
    }

    public Sprite GetStorageSprite(int spriteIndex, WalkDirection faceDirection)
    {
        // spriteIndex must be below GetStorageSpriteCount(). The chosen variant then picks its own
        // sprite for the facing.
        return storageSprites[spriteIndex].GetSpriteVariant(faceDirection);
    }

    public ScBuildingUpgradeData[] GetBuildingExistingUpgrades()
    {
        return existingUpgrades;
    }

    public ScBuildingUpgradeData GetNextBuildingUpgrade()
    {
        return nextUpgrade;
    }

    public bool HasUpgrade(ScBuildingUpgradeData upgrade)
    {
        // Matches by object identity, not by upgrade type. An empty upgrade list gives false.
        for (int i = 0; i < existingUpgrades.Length; i++)
        {
            if (existingUpgrades[i] == upgrade)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasBuildingUpgradeType(BuildingUpgradeType upgradeType)
    {
        // Stops at the first existing upgrade of the given type, so several upgrades of one type
        // give the same answer as one.
        for (int i = 0; i < existingUpgrades.Length; i++)
        {
            if (existingUpgrades[i].GetBuildingUpgradeType() == upgradeType)
            {
                return true;
            }
        }
        return false;
    }
}
