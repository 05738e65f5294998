/*
 * Environment object cleared by holding a tool on it for a time. The object's health value is used
 * as the seconds needed, shortened by the equipped tool's repair reduction. Update adds up time
 * while the tool is held and runs the destruction sequence once that time is exceeded.
 */
using UnityEngine;

public class ScEnvironObjBhvrRepair : ScEnvironObjBhvr
{
    [SerializeField]
    protected GameObject vfxSpawnerPrefab;

    private float secToFix;
    private float secAdjustedToFix;
    private float timeFixed;
    private bool fixing;

    protected override void SetUpInheritingClass()
    {
        secToFix = mapObjData.GetHealth();
    }

    public override int GetToolMinLevel()
    {
        return mapObjData.GetToolLevel();
    }

    public override void InteractWithToolStart()
    {
        objAnimator.SetBool("isRestoring", true);
        float percent = ScPlayerEquippedManager.Instance.GetEquipItem().item.toolData.reduceRepairTimePercent;
        // Example: 10 seconds of health with a 0.25 reduction gives 7.5 seconds.
        secAdjustedToFix = secToFix * (1f - percent);
        StartOrStopFixing(true);
    }

    public override void InteractWithToolStop()
    {
        if (fixing)
        {
            StartOrStopFixing(false);
        }

    }

    public override void ProjectileHitEnvironmentObj(float damageAmt)
    {
        /// not in use
    }

    private void StartOrStopFixing(bool btnDown)
    {
        fixing = btnDown;

        if (!fixing)
        {
            objAnimator.SetBool("isRestoring", false);
        }
    }

    private void Update()
    {
        if (fixing)
        {
            // timeFixed is kept across stops, so releasing the tool pauses the timer instead of
            // restarting it.
            timeFixed += Time.deltaTime;
            if (timeFixed > secAdjustedToFix)
            {
                fixing = false;
                DestructionSequence();
            }
        }
    }

    private void DestructionSequence()
    {
        objAnimator.SetBool("isRestoring", false);
        Instantiate(vfxSpawnerPrefab, centerOfObj, Quaternion.identity);
        objAnimator.SetTrigger("destroy");
        mapObjData.PlaySFXRemove();
        DropLoot();
    }
}
