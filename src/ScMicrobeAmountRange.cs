using UnityEngine;

[System.Serializable]
public class ScMicrobeAmountRange {
    [SerializeField] private MicrobeType microbeType;
    [SerializeField] private ScIntRange amtRangeOfMicrobe;

    public MicrobeType GetMicrobeType() {
        return microbeType;
    }
    /// <summary>
    /// Each call rolls again, so repeated calls can return different amounts.
    /// </summary>
    public int GetRandomAmount() {
        return amtRangeOfMicrobe.RandomInt;
    }
}
