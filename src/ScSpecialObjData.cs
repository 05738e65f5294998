/*
 * Saveable asset for a special object and the scene it belongs in. GetSaveIDPrefix also writes its
 * "specialObj_" prefix into saveIDPrefix.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Map/New Special Object")]
public class ScSpecialObjData : ScSaveIDData
{
    [SerializeField] SceneName sceneToPlace;

    public string GetPlacedItemScene()
    {
        return sceneToPlace.ToString();
    }

    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "specialObj_";
        return saveIDPrefix;
    }
}
