/*
 * ScriptableObject asset form of an int range; RandomInt returns a value from minimum through
 * maximum inclusive.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Variables/Int Range")]
public class ScIntRangeVariable : ScriptableObject
{
    public int minimumNum;
    public int maxiumNum;

    public int RandomInt
    {
        // inclusive of max num
        get { return UnityEngine.Random.Range(minimumNum, maxiumNum+1); }
    }
}
