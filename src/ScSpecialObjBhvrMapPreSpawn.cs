/*
 * Serializable pairing of a pre-spawn map with a special object; it checks whether that object is
 * still active in a scene's save.
 */
using UnityEngine;

[System.Serializable]
public class ScSpecialObjBhvrMapPreSpawn
{
    [SerializeField] private ScMapPreSpawn preSpawnMap;
    [SerializeField] private ScSpecialObjData specialObjData;
    private ScSpecialObjSave specialObjSave;

    public ScMapPreSpawn GetPreSpawnMap()
    {
        return preSpawnMap;
    }
    public string GetSpecialObjDataID()
    {
        return specialObjData.saveID;
    }
    public bool CheckIfPreMapSpawnIsActive(string sceneName, ScMapManager mapManager)
    {
        // Caches the scene's save, which DisableSpecialObjMapSpawn uses, so this check must run
        // before that call.
        specialObjSave = mapManager.GetSpecialObjSave(sceneName);
        return specialObjSave.GetActiveObjs().Contains(specialObjData.saveID);
    }
    public void DisableSpecialObjMapSpawn()
    {
        specialObjSave.DisableSpecialObj(specialObjData);
    }
}
