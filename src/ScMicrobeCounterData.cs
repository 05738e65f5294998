/*
 * Asset that pairs a required microbe catch count with a loot reward; its save ID prefix is the
 * fixed "microbeCount_", also stored in the inherited field.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "STA/Microbes/New Microbe Count")]
public class ScMicrobeCounterData : ScSaveIDData {
    [SerializeField] private int catchCount;
    [SerializeField] private ScLoot countLoot;


    public override string GetSaveIDPrefix() {
        saveIDPrefix = "microbeCount_";
        return saveIDPrefix;
    }

    public int GetMicrobeCountRequired() {
        return catchCount;
    }

    public ScLoot GetMicrobeCountLoot() {
        return countLoot;
    }

}
