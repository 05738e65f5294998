using Newtonsoft.Json;
using System.Collections.Generic;

[System.Serializable]
public class ScPostReleaseSave
{
    private List<string> postReleaseAdds = new List<string>(); //Save ids of the post release content this save already has.

    [JsonConstructor]
    public ScPostReleaseSave() { }

    public bool HasPostRelease(string postReleaseID)
    {
        return postReleaseAdds.Contains(postReleaseID);
    }

    public void AddPostRelease(string newID)
    {
        // Duplicates are not rejected. The loading path checks HasPostRelease before adding.
        postReleaseAdds.Add(newID);
    }
}
