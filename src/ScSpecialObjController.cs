/*
 * Shows or hides each listed special object in a scene according to that scene's special object
 * save, and passes disable requests from those objects on to the save.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScSpecialObjController : MonoBehaviour
{
    [SerializeField] SceneName sceneName;
    [SerializeField] ScSpecialObj[] specialObjs;

    ScMapManager mapManager;
    ScSpecialObjSave specialObjSave;
    void Start()
    {
        SetUpSpecialObjects();
    }

    public void SetUpSpecialObjects()
    {
        // The listed array must match the child count exactly. On a mismatch it logs a warning and
        // returns without loading the save, which RefreshMap and DisableMapFeature both use.
        if (transform.childCount > 0)
        {
            if(specialObjs.Length != transform.childCount)
            {
                Debug.LogWarning("K: Make sure to drag a reference of each special obj in the SpecialObjects folder into the ScSpecialObjsController script on the root folder.");
                return;
            }

            mapManager = ScGameManager.Instance.GetMapManager();
            specialObjSave = mapManager.GetSpecialObjSave(sceneName.ToString());
            RefreshMap();
        }
        else
        {
            Debug.LogWarning("K: There are no special objects in this scene. Please deleted the special objects game object and controller for a cleaner scene!");
        }
    }

    public void DisableMapFeature(ScSpecialObjData specialObjData)
    {
        specialObjSave.DisableSpecialObj(specialObjData);
    }

    public void RefreshMap()
    {
        List<string> activeObjs = specialObjSave.GetActiveObjs();
        for (int i = 0; i < specialObjs.Length; i++)
        {
            // An object is shown only if its save ID is in the active list. For example, with IDs
            // a and b active and objects a and c listed, a is shown and c is hidden.
            specialObjs[i].TurnOnSpecialObj(activeObjs.Contains(specialObjs[i].GetSpecialObjData().saveID));
        }
    }
}
