/*
 * Maps each store to its catalog save. AddStoreCatalog uses Dictionary.Add, so adding the same
 * store twice throws ArgumentException. GetStoreCatalog returns null for a store that has no
 * catalog.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class ScStoreSave
{
    [SerializeField] private Dictionary<Store, ScStoreCatelogSave> activeStoreCatalogs = new Dictionary<Store, ScStoreCatelogSave>();

    [JsonConstructor]
    public ScStoreSave()
    {
    }

    public void AddStoreCatalog(Store storeName, ScStoreCatelogSave catalogSave)
    {
        activeStoreCatalogs.Add(storeName, catalogSave);
    }

    public ScStoreCatelogSave GetStoreCatalog(Store storeToGet)
    {
        if (activeStoreCatalogs.ContainsKey(storeToGet))
        {
            return activeStoreCatalogs[storeToGet];
        }

        return null;
    }
}
