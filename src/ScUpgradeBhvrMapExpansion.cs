/*
 * Pairs a locked tilemap with the upgrade that unlocks it. The completed flag is a cached copy
 * that stays false until SetUpgradeStatus asks the upgrade manager.
 */
using UnityEngine.Tilemaps;

[System.Serializable]
public class ScUpgradeBhvrMapExpansion
{
    [UnityEngine.SerializeField] Tilemap lockedMap;
    [UnityEngine.SerializeField] ScUpgradeData upgradeData;

    bool upgradeCompleted = false;

    public bool IsUpgradeComplete()
    {
        return upgradeCompleted;
    }

    public Tilemap GetLockedMap()
    {
        return lockedMap;
    }

    public ScUpgradeData GetUpgradeData()
    {
        return upgradeData;
    }

    public void SetUpgradeStatus()
    {
        upgradeCompleted = ScGameManager.Instance.GetUpgradeManager().IsUpgradeCompleted(upgradeData);
    }

}
