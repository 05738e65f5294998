using UnityEngine;

/// <summary>
/// Marks a building or ground object in a map's post release build folder, so the map save can track if it has been added to a user's save file.
/// </summary>
public class ScPostReleaseMapAdd : MonoBehaviour
{
    /// <summary>
    /// The ID the map save uses to tell whether this object was added.
    /// </summary>
    [SerializeField] private string postReleaseID;

    public string GetPostReleaseID()
    {
        return postReleaseID;
    }
}
