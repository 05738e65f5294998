/*
 * Serializable integer range; RandomInt adds one to Unity's exclusive upper bound, so 2 and 5
 * yield 2 through 5.
 */
using UnityEngine;

[System.Serializable]
public class ScIntRange 
{
    public int minimumNum;
    public int maxiumNum;

    public int RandomInt
    {
        // inclusive of max num
        get { return UnityEngine.Random.Range(minimumNum, maxiumNum+1); }
    }

    public ScIntRange(int minNum, int maxNum)
    {
        minimumNum = minNum;
        maxiumNum = maxNum;
    }
}
