/*
 * Chooses which walk day an NPC follows. Override days are tried in array order and the first
 * whose conditions pass wins; otherwise the default day is used. Whatever is chosen is relinked
 * and retimed through SetUpWalkDay before it is returned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/AI/New Walk Schedule")]
public class ScWalkSchedule : ScSaveIDData
{
    #region variables
    [SerializeField]
    private ScNPCData npcScheduleOwner;

    [SerializeField]
    private ScWalkDayData defaultWalkDay;
    [Header("OVERRIDE DAYS WILL GET CHECKED IN ORDER OF ARRAY")]
    [SerializeField]
    private ScWalkDayCondition[] overrideWalkDays;
    #endregion

    #region get methods
    public ScNPCData GetNPCOwner()
    {
        return npcScheduleOwner;
    }
    #endregion

    #region set methods
    public void SetNPCOwner(ScNPCData npcToSet)
    {
        npcScheduleOwner = npcToSet;

        // The owner is pushed into the default day and into every override day's data, so both
        // defaultWalkDay and overrideWalkDays must be assigned.
        defaultWalkDay.SetNPCData(npcToSet);

        for(int i = 0; i < overrideWalkDays.Length; i++)
        { 
            overrideWalkDays[i].OverrideWalkDayData().SetNPCData(npcToSet);
        }
    }
    #endregion

    #region functions
    public override string GetSaveIDPrefix()
    {
        // Writes the inherited saveIDPrefix field as well as returning it.
        saveIDPrefix = "aiPath_";
        return saveIDPrefix;
    }

    public ScWalkDayData GetActiveWalkDayData()
    {
        //Check all the identified override walk days for the active walk day.
        if (overrideWalkDays != null && overrideWalkDays.Length > 0)
        {
            for (int i = 0; i < overrideWalkDays.Length; i++)
            {
                ScWalkDayData walkDayData = overrideWalkDays[i].WalkDayConditionsPassed();
                if (walkDayData != null)
                {
                    walkDayData.SetUpWalkDay();
                    return walkDayData;
                }
            }
        }

        //If days with unique conditions have not passed, return general schedule walk day.
        if (defaultWalkDay != null)
        {
            defaultWalkDay.SetUpWalkDay();
            return defaultWalkDay;
        }

        // Null when no override passes and no default is assigned.
        return null;
    }
    #endregion
}
