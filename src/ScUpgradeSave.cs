/*
 * Tracks one upgrade from purchase through construction to completion. StartConstruction sets the
 * day count from the linked upgrade data, AdvanceConstruction counts it down without going below
 * zero, and CompleteUpgrade marks the upgrade as done. LoadUpgradeSave copies the three state
 * fields from another instance, such as one read back from JSON, and keeps this instance's upgrade
 * data.
 */
using Newtonsoft.Json;

[System.Serializable]
public class ScUpgradeSave
{
    private bool purchased;
    private bool upgraded;
    private int daysLeftInConstruction;

    [System.NonSerialized]
    public ScUpgradeData upgradeData;

    #region Getters
    public bool IsUpgraded()
    {
        return upgraded;
    }

    public bool InConstruction()
    {
        return purchased && !upgraded;
    }

    public int GetDaysLeftInConstruction()
    {
        return daysLeftInConstruction;
    }

    public bool IsConstructionFinished()
    {
        // Example: with 3 construction days, AdvanceConstruction(5) clamps the count to 0, so this
        // stays true until CompleteUpgrade ends InConstruction.
        return InConstruction() && daysLeftInConstruction <= 0;
    }
    #endregion

    #region JSON Load
    [JsonConstructor]
    private ScUpgradeSave() { }
    #endregion

    public ScUpgradeSave(ScUpgradeData upgrade)
    {
        upgradeData = upgrade;
    }

    public void LoadUpgradeSave(ScUpgradeSave loadedSave)
    {
        purchased = loadedSave.purchased;
        upgraded = loadedSave.upgraded;
        daysLeftInConstruction = loadedSave.daysLeftInConstruction;
    }

    //Bought at the store, construction takes the upgrade's construction days.
    public void StartConstruction()
    {
        purchased = true;
        daysLeftInConstruction = upgradeData.GetConstructionDays();
    }

    public void AdvanceConstruction(int daysPassed)
    {
        daysLeftInConstruction -= daysPassed;
        if (daysLeftInConstruction < 0)
        {
            daysLeftInConstruction = 0;
        }
    }

    public void CompleteUpgrade()
    {
        upgraded = true;
        daysLeftInConstruction = 0;
    }
}
