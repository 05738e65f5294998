/*
 * Stores spawn percentages for world objects and for levels two to four. Helper methods return
 * running sums of the level values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Level/Create New MapSpawnObj")]
public class ScMapSpawnObjsData : ScriptableObject
{
    [SerializeField] private float worldObjPercent = 0f;
    [SerializeField] private float lvTwoObjPercent = 0f;
    [SerializeField] private float lvThreeObjPercent = 0f;
    [SerializeField] private float lvFourObjPercent = 0f;

    public float GetWorldObjPercent()
    {
        return worldObjPercent;
    }

    public float GetLvTwoObjPercent()
    {
        return lvTwoObjPercent;
    }

    public float GetLvThreeObjPercent()
    {
        return lvThreeObjPercent;
    }

    public float GetLvFourObjPercent()
    {
        return lvFourObjPercent;
    }

    public float GetLvTwoAndThreePercent()
    {
        // With a level-two value of 0.2 and a level-three value of 0.1 this returns 0.3.
        // GetAllLvPercents adds the level-four value as well.
        return lvTwoObjPercent + lvThreeObjPercent;
    }

    public float GetAllLvPercents()
    {
        return lvTwoObjPercent + lvThreeObjPercent + lvFourObjPercent;
    }
}
