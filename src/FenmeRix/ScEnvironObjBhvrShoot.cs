using UnityEngine;

public class ScEnvironObjBhvrShoot : ScEnvironObjBhvr
{
    [Header("CHILD OBJ W/BOX COLLIDER AND SCPROJECTILEDETECTOR REQUIRED FOR THIS TYPE OF OBJECT.")]
    [SerializeField]
    private WorldObjFolders overrideFolder;
    [SerializeField]
    protected GameObject vfxSpawnerPrefab;

    private float health;

    protected override void SetUpInheritingClass()
    {
        health = mapObjData.GetHealth();
    }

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
        health = health - damageAmt;

        if (health < 1)
        {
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
