/*
 * Map expansion upgrade, restricted while the target map's save has no tiles. Unlocking runs the
 * base steps, can set the player's house level, then unlocks this upgrade's saveID on that map.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Upgrade/Map Expansion")]
public class ScUpgradeDataExpansion : ScUpgradeData
{
    [SerializeField] SceneName mapToEdit;

    [SerializeField] bool houseUpgrade;
    [SerializeField] int houseLv;

    public override bool Restricted()
    {
        if (ScGameManager.Instance.GetMapManager().GetMapSave(mapToEdit.ToString()).GetAllTiles() == null)
        {
            return true;
        }
        return false;
    }

    public override void Unlock()
    {
        base.Unlock();

        if (houseUpgrade)
        {
            ScPlayerStats.Instance.UpdatePlayerHouseLv(houseLv);
        }

        ScGameManager.Instance.GetMapManager().UnlockUpgradeOnTileMap(mapToEdit.ToString(), saveID);
    }
}
