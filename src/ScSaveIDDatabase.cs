/*
 * Asset listing save-ID data entries under a prefix. CheckForNewEntry appends an entry only if the
 * list does not already contain it, and returns true when it adds one.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/SaveID/Create New Save ID Database")]
public class ScSaveIDDatabase : ScriptableObject
{
    [SerializeField] string saveIDDatabasePrefix;
    [SerializeField] List<ScSaveIDData> saveIDData;

    public string GetDatabasePrefix () { return saveIDDatabasePrefix; }
    public List<ScSaveIDData> GetAllData () { return saveIDData;}
    
    public virtual bool CheckForNewEntry (ScSaveIDData dataToCheck)
    {
        // A repeat registration returns false and leaves the list unchanged.
        if (saveIDData.Contains(dataToCheck) == false)
        {
            saveIDData.Add(dataToCheck);
            Debug.Log("K: Adding data to database: " + saveIDDatabasePrefix + " data: " + dataToCheck.name);
            return true;
        }
        return false;
    }
}
