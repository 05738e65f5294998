/*
 * Places map items authored as children of this object into the map through the map generator.
 * BuildPreBuiltItems builds every child building and ground object. BuildPostReleaseBuildings
 * builds only those whose post-release ID is missing from the save, and records the ID after a
 * successful placement so each is added once per save. SetUpAutoBuiltStates must follow a build
 * pass to give recorded prebuilt states their save IDs. Both coroutines finish all placement
 * before their single yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScMapAutoBuild : MonoBehaviour
{
    private ScMapGenerator mapGen;
    /// <summary>
    /// Keyed by the save ID of each placed 3D building; Add throws if an ID repeats, and entries
    /// are never cleared here.
    /// </summary>
    private Dictionary<string, ScPreBuiltState> buildStatesDict = new Dictionary<string, ScPreBuiltState>();

    public IEnumerator BuildPreBuiltItems(ScMapGenerator mapGenerator)
    {
        mapGen = mapGenerator;

        ScBuilding[] buildings = GetComponentsInChildren<ScBuilding>();
        for (int i = 0; i < buildings.Length; i++)
        {
            BuildBuilding(buildings[i]);
        }

        ScGroundObjs[] groundObjs = GetComponentsInChildren<ScGroundObjs>();
        for (int i = 0; i < groundObjs.Length; i++)
        {
            BuildGroundObject(groundObjs[i]);
        }

        yield return null;
    }

    public IEnumerator BuildPostReleaseBuildings(ScMapGenerator mapGenerator, ScMapSave mapSave, string mapName)
    {
        mapGen = mapGenerator;

        ScBuilding[] buildings = GetComponentsInChildren<ScBuilding>();
        for (int i = 0; i < buildings.Length; i++)
        {
            ScPostReleaseMapAdd postRelease = buildings[i].GetComponent<ScPostReleaseMapAdd>();
            if (postRelease == null)
            {
                Debug.LogError("K: You must add a ScPostReleaseMapAdd component to any buildings in the post release build folder so we can track if they have been added to a user's save file.");
            }

            // The save check runs first, so a recorded item is not built again; a failed placement
            // leaves the ID unrecorded for a later pass.
            if ((!mapSave.HasPostRelease(postRelease.GetPostReleaseID())) && (BuildBuilding(buildings[i])))
            {
                mapSave.AddPostRelease(postRelease.GetPostReleaseID());
            }
        }

        ScGroundObjs[] groundObjs = GetComponentsInChildren<ScGroundObjs>();
        for (int i = 0; i < groundObjs.Length; i++)
        {
            ScPostReleaseMapAdd postRelease = groundObjs[i].GetComponent<ScPostReleaseMapAdd>();
            if (postRelease == null)
            {
                Debug.LogError("K: You must add a ScPostReleaseMapAdd component to any ground obj in the post release build folder so we can track if they have been added to a user's save file.");
            }

            if ((!mapSave.HasPostRelease(postRelease.GetPostReleaseID())) && (BuildGroundObject(groundObjs[i])))
            {
                mapSave.AddPostRelease(postRelease.GetPostReleaseID());
            }
        }

        yield return null;
    }

    /// <summary>
    /// Returns false and places nothing when the footprint is not fully on editable tiles of the
    /// item's surface and layer.
    /// </summary>
    private bool BuildBuilding(ScBuilding building)
    {
        ScItemData buildingItem = building.GetBuildingItem();
        ScItemDataBuildable buildingItemData = buildingItem.buildData;

        WalkDirection dir = building.GetPreBuildWalkDirection();

        Vector3 buildingDimensions = buildingItemData.GetBuildingDimensions(dir);

        Vector3 buildingPos = building.transform.position;
        // The footprint starts at the left edge: a building at x 10 with width 4 is checked and
        // placed from x 8.
        buildingPos.x -= (buildingDimensions.x / 2);

        if (mapGen.AreTilesEditableByPosition(buildingPos, buildingDimensions, buildingItemData.buildingSurface, buildingItemData.buildingLayer))
        {
            if (buildingItemData.buildingLayer == BuildLayer.Object3D)
            {
                // Only 3D-layer buildings get a save ID, so only they can carry a prebuilt state.
                string saveID = mapGen.PlaceNewBuilding(buildingPos, buildingItem, dir, 0, false);
                ScPreBuiltState preBuildState = building.GetComponent<ScPreBuiltState>();
                if (preBuildState != null)
                {
                    buildStatesDict.Add(saveID, preBuildState);
                }
            }
            else
            {
                mapGen.PlaceFlatObject(buildingPos, buildingItem, dir, false);
            }
            return true;
        }

        Debug.LogError("Prebuilt item: " + buildingItem.itemName + " is not placed on an editable tiles or on a editable tile that does not match it's type. Move it's entire diamension onton an editable floor.");
        return false;
    }

    /// <summary>
    /// Places at the object's own position with no tile check and always reports success.
    /// </summary>
    private bool BuildGroundObject(ScGroundObjs groundObj)
    {
        Vector3 buildingPos = groundObj.transform.position;
        mapGen.PlaceGroundObj(buildingPos, groundObj.GetGroundObj(), false);
        return true;
    }

    public void SetUpAutoBuiltStates()
    {
        foreach (string key in buildStatesDict.Keys)
        {
            buildStatesDict[key].SetUpPreBuiltState(key);
        }
    }

    /// <summary>
    /// Deactivating this object also deactivates every child building and ground object under it.
    /// </summary>
    public void TurnOffBuildings()
    {
        gameObject.SetActive(false);
    }
}
