using UnityEngine;

// this works on everything because of now I have a standard database to check against for every single entry, and because it allows for unique naming conventions.
public abstract class ScSaveIDData : ScriptableObject
{
    public string saveID = string.Empty;
    [HideInInspector] protected string saveIDPrefix = string.Empty;
    /// <summary>
    /// Each concrete subclass supplies its own prefix.
    /// </summary>
    public abstract string GetSaveIDPrefix ();
}
