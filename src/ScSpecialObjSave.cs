using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The special objects turned on in one scene's map, by save id.
/// </summary>
[System.Serializable]
public class ScSpecialObjSave
{
    private List<string> activeObjs = new List<string>();

    [JsonConstructor]
    public ScSpecialObjSave() { }

    /// <summary>
    /// Returns the stored list itself, so any change a caller makes goes into the save.
    /// </summary>
    public List<string> GetActiveObjs()
    {
        return activeObjs;
    }

    public void ActivateSpecialObj(ScSpecialObjData specialObjData)
    {
        // The duplicate check keeps each save id in the list once, so the single Remove in
        // DisableSpecialObj clears it completely.
        if (!activeObjs.Contains(specialObjData.saveID))
        {
            activeObjs.Add(specialObjData.saveID);
        }
    }

    public void DisableSpecialObj(ScSpecialObjData specialObjData)
    {
        activeObjs.Remove(specialObjData.saveID);
    }
}
