using UnityEngine;

/// <summary>
/// Used to get a random float within a range of numbers.
/// </summary>
[System.Serializable]
public class ScFloatRange {

    public float minimumNum = 0f;
    public float maxiumNum = 0f;

    /// <summary>
    /// Gets a random float between the minimum number and maximum number.
    /// </summary>
    public float RandomFloat {
        // Unity's float Range includes both ends. For example, min 2 and max 5 gives a value from
        // 2 to 5.
        get { return UnityEngine.Random.Range(minimumNum, maxiumNum); }
    }

    /// <summary>
    /// This will get a random float between the minimum and maximum number provided but it also has a chance to be a negative number.
    /// </summary>
    public float RandomFloatChanceOfNegative {
        get {
            float randomFloat = RandomFloat;

            // Flips the sign half the time. With min 2 and max 5 the result is in 2..5 or -5..-2.
            if(UnityEngine.Random.value < 0.5f) {
                randomFloat = -randomFloat;
            }

            return randomFloat;
        }
    }

    public ScFloatRange(float minNum, float maxNum) {
        minimumNum = minNum;
        maxiumNum = maxNum;
    }
}
