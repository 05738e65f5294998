/*
 * A decoration that cycles a manual light through its colour settings on each primary interaction
 * and keeps the chosen index in a decoration save. Set-up fetches or creates the save by unique id
 * and restores the stored index; removal deletes the save.
 */
using UnityEngine;

public class ScDecorationWithOptions : ScDecoration {
    [Header("MANUAL LIGHT")]
    [Header("WITH DECORATION OPTIONS")]
    [SerializeField]
    private bool manualLight;
    [SerializeField]
    private ScLightManualSwitch manualLightScript;

    private ScDecorationSave decorSave;
    private int activeFirstIndex;
    private int numOfDecoSettings;

    public override void SetUpBuildingType() {
        base.SetUpBuildingType();
        // Turns tool actions back off after the base set-up enabled them.
        allowToolActions = false;

        decorSave = buildablesManager.AddDecorationSave(uniqueId, building);

        activeFirstIndex = decorSave.GetFirstIndex();

        if (manualLight) {
            numOfDecoSettings = manualLightScript.NumberOfLightColors();
            manualLightScript.ManualLightChange(activeFirstIndex);
        }
    }

    public override void InteractPrimary() {
        InteractWithDecoration();
    }

    // call this only for specific interactions with decorations
    private void InteractWithDecoration() {
        if (manualLight) {
            // The index steps by one and wraps to 0 once it exceeds numOfDecoSettings: with 3
            // settings the sequence is 1, 2, 3, 0.
            activeFirstIndex++;
            if (activeFirstIndex > numOfDecoSettings) {
                activeFirstIndex = 0;
            }
            decorSave.SetFirstIndex(activeFirstIndex);
            manualLightScript.ManualLightChange(activeFirstIndex);
        }
    }

    public override void RemoveBuildingTypeExtras() {
        buildablesManager.RemoveDecorationSave(uniqueId);
    }
}
