using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class ScMapPreSpawn : MonoBehaviour
{
    // Call this if a map was constructed and not spawned at runtime by the user.
    // This object will find all of the pre built elements and construct it via code.
    public IEnumerator SpawnPreBuiltMapObjs(ScMapGenerator mapGen)
    {
        ScEnvironObjBhvr[] preSpawnObjs = GetComponentsInChildren<ScEnvironObjBhvr>();

        for (int i = 0; i < preSpawnObjs.Length; i++)
        {
            ScMapObjData mapObjData = preSpawnObjs[i].GetPreSpawnMapObjectData();
            Vector3 mapObjDims = mapObjData.GetDimensions();
            Vector3 spawnPos = preSpawnObjs[i].transform.position;
            // Shifts left by half the width. An object 3 wide moves 1.5 units left.
            spawnPos.x -= mapObjDims.x / 2;   // Adjust for the odd width issue

            // Go through the entire dimesion of the pre-spawn, warn the player if anything messed up.
            if (mapGen.AreTilesEditableByPosition(spawnPos, mapObjDims, mapObjData.GetBuildSurface(), mapObjData.GetBuildLayer()))
            {
                mapGen.PlaceEnvironmentObjByPosition(spawnPos, mapObjData);
            }
            else
            {
                // The object is logged and left unplaced, and the remaining objects still spawn.
                Debug.LogError("Prebuilt item: " + mapObjData.name + " is not placed on an editable tiles or on a editable tile that does not match it's type. Move it's entire diamension onto an editable floor.");
            }
        }

        yield return null;
    }

    private void TurnOffPreSpawnObjs()
    {
        this.gameObject.SetActive(false);
    }
}
