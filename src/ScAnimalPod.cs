/*
 * Ties a placed animal-pod building to its ScAnimalPodSave. SetUpBuildingType fetches or creates
 * the save by uniqueId, and most later overrides read or change that save. An upgrade combines the
 * purchased upgrade with the pod's existing ones, asks buildingUpgdTree for the matching item
 * data, and passes it to the save and to buildablesManager. Teardown is refused while animals live
 * in the pod or while its map scene holds built items outside the ignore list. After that,
 * RemoveBuildingTypeExtras drops the door and the save.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScAnimalPod : ScBuilding
{
    [Header("ANIMAL POD SPECIFIC")]
    [SerializeField] private ScDoorAnimalPod doorAnimalPod;
    [SerializeField] private ScBuildingUpgradeTreeData buildingUpgdTree;

    [SerializeField] private GameObject vfxBuildingUpgrade;

    /// <summary>
    /// The saveIDs of these items do not count as built content when CanTearDown checks the pod's
    /// map scene.
    /// </summary>
    [SerializeField] private ScItemData[] buildingsIgnoreTearDown;

    private ScAnimalPodSave podSave;

    public override void DisableBuilding() { }

    public override void SetUpBuildingType()
    {
        // Every later override reads podSave, so this must run first. An existing save is used
        // before a new one is created.
        podSave = buildablesManager.GetAnimalPodSave(uniqueId);

        if(podSave == null)
        {
            podSave = buildablesManager.CreateNewAnimalPodSave(uniqueId, building);
        }

        doorAnimalPod.SetUpAnimalDoor(podSave, mapGenerator.GetDoorController(), true);

        if (buildablesManager.IsBuildingInActiveUpgrade(uniqueId))
        {
            // Resumes an upgrade that was still in progress for this uniqueId when the building
            // was set up.
            buildablesManager.StartBuildingUpgradeSequence(this);
        }
    }

    public override void PreOptionsCheck()
    {
        ScGameManager.Instance.GetAnimalManager().SetActivePod(podSave);
    }

    public override void RenameBuilding()
    {
        ScUIManager.Instance.OpenWindow(Window.namePod);
    }

    public override ScBuildingUpgradeData GetNextBuildingUpgrade()
    {
        return podSave.GetBuildingItemData().buildData.GetNextBuildingUpgrade();
    }

    public override void OpenWindowUpgradeBuilding()
    {
        ScUIManager.Instance.OpenUpgradeBuildingWindow(this);
    }

    public override void UpgradeBuilding(ScBuildingUpgradeData upgradePurchased)
    {
        ScBuildingUpgradeData[] existingUpgrades = podSave.GetBuildingItemData().buildData.GetBuildingExistingUpgrades();
        // The purchased upgrade goes first, then every upgrade the current item data already
        // lists. For example, existing [A] plus purchased B gives [B, A], and the tree returns the
        // item data for that combination.
        List<ScBuildingUpgradeData> allUpgrades = new List<ScBuildingUpgradeData>();
        allUpgrades.Add(upgradePurchased);
        for(int i = 0; i < existingUpgrades.Length; ++i)
        {
            allUpgrades.Add(existingUpgrades[i]);
        }

        ScItemData newBuildingData = buildingUpgdTree.GetBuildingUgradeItemData(allUpgrades);
        // The save takes the new item data and ID before the manager handles the upgrade, and this
        // also reruns the save's auto-upgrades.
        podSave.BuildingUpgraded(newBuildingData);
        buildablesManager.UpgradeAnimalPod(this, newBuildingData, upgradePurchased);
    }

    public override void StartUpgradeBuildingAnim()
    {
        animator.SetTrigger("upgrade");
    }

    public override void StartUpgradeVFX()
    {
        vfxBuildingUpgrade.SetActive(true);
    }

    public override string GetBuildingName()
    {
        return podSave.GetPodName();
    }

    public override bool CanTearDown()
    {
        if(podSave.GetAnimalCountInPod() > 0)
        {
            return false;
        }

        // check if map has been built already for this pod (structures other than walls & doors)
        ScMapManager mapManager = ScGameManager.Instance.GetMapManager();
        // The map scene key is the item's podScene text followed by uniqueId, so each pod's map is
        // looked up on its own.
        string podMapScene = $"{podSave.GetBuildingItemData().buildData.podScene.ToString()}{uniqueId}";
        List<string> builtItemsToIgnore = new List<string>();
        for(int i = 0; i < buildingsIgnoreTearDown.Length; ++i)
        {
            builtItemsToIgnore.Add(buildingsIgnoreTearDown[i].saveID);
        }

        if (mapManager.DoesPodHaveBuiltData(podMapScene, builtItemsToIgnore))
        {
            return false;
        }

        return true;
    }

    public override ItemInfoBoxKey TeardownFailMessage()
    {
        if(podSave.GetAnimalCountInPod() > 0)
        {
            return ItemInfoBoxKey.teardown_fail;
        }

        // Follows CanTearDown's order. An occupied pod reports the animal message, and every other
        // case reports the built-items message.
        return ItemInfoBoxKey.teardown_fail_buildings;
    }

    public override void RemoveBuildingTypeExtras()
    {
        doorAnimalPod.RemoveAnimalDoor();
        buildablesManager.DeleteAnimalPodSave(uniqueId);
    }
}
