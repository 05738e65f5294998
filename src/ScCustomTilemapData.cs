/*
 * Editor asset for a customizable area of walls and floor, with default wall and floor textures, a
 * localized name, and an optional upgrade that must be completed before it unlocks.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Customization/Custom Tilemap")]
public class ScCustomTilemapData : ScSaveIDData
{
    [SerializeField] private string nameUIJSONKey;
    public ScItemDataCustomize defaultWallTexture;
    public ScItemDataCustomize defaultFloorTexture;
    [SerializeField] ScUpgradeData lockedByUpgrade;
    [HideInInspector] public bool isLocked = true;

    // what is seen when customizing
    string tilemapAreaName;
    public string GetNameOfArea()
    {
        return tilemapAreaName;
    }

    public void SetText()
    {
        // Must run before GetNameOfArea, which returns null until this is called.
        tilemapAreaName = ScLocalizationManager.Instance.GetUIText(nameUIJSONKey).InterfaceText;
    }

    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "customTileArea_";
        return saveIDPrefix;
    }

    /// <summary>
    /// Recomputes isLocked from the upgrade manager on each call; with no upgrade set, the area is
    /// unlocked.
    /// </summary>
    public bool IsLockedByUpgrade()
    {
        if (lockedByUpgrade != null)
        {
            isLocked = !ScGameManager.Instance.GetUpgradeManager().IsUpgradeCompleted(lockedByUpgrade);
        }
        else { isLocked = false; }
        return isLocked;
    }
}
