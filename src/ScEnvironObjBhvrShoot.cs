/*
 * Environment object destroyed by projectile damage. Health starts from the map data and drops by
 * each hit's damage. When it falls below 1, the object is marked destroyed, spawns its effect,
 * plays its removal animation and sound, reveals any hidden door and drops loot. Later hits are
 * ignored.
 */
using UnityEngine;

public class ScEnvironObjBhvrShoot : ScEnvironObjBhvr
{
    [Header("CHILD OBJ W/BOX COLLIDER AND SCPROJECTILEDETECTOR REQUIRED FOR THIS TYPE OF OBJECT.")]
    [SerializeField]
    private WorldObjFolders overrideFolder;
    [SerializeField]
    protected GameObject vfxSpawnerPrefab;

    private float health;
    private bool isDestroyed;

    protected override void SetUpInheritingClass()
    {
        health = mapObjData.GetHealth();
        isDestroyed = false;
    }

    /// <summary>
    /// Uses the serialized folder in place of the base Environ folder.
    /// </summary>
    public override WorldObjFolders GetWorldObjFolder()
    {
        return overrideFolder;
    }

    public override void ProjectileHitEnvironmentObj(float damageAmount)
    {
        HitObject(damageAmount);
    }

    public void HitObject(float damageAmt)
    {
        if (isDestroyed)
        {
            return;
        }

        health = health - damageAmt;

        // Example: 5 health hit for 4.5 leaves 0.5, which counts as destroyed.
        if (health < 1)
        {
            isDestroyed = true;
            DestructionSequence();
        }
        else
        {
            objAnimator.SetTrigger("isHit");
        }
    }

    private void DestructionSequence()
    {
        Instantiate(vfxSpawnerPrefab, centerOfObj, Quaternion.identity);
        objAnimator.SetTrigger("destroy");
        mapObjData.PlaySFXRemove();

        if (mapTileSave.HasHiddenDoor())
        {
            objectSpawner.CreateHiddenDoor(mapTileSave.GetHiddenDoorName(), storedCoordinates, true);
        }
        DropLoot();
    }
}
