using System.Collections;
using UnityEngine;

public class ScPostReleaseManager : MonoBehaviour, IManager
{
    /* Content added to the game after release is handed to save files that were made before it existed.
     * A new game starts with the current content, so its save marks all of it as already added.
     * Post release buildings on maps are tracked by the map saves instead (ScPostReleaseMapAdd).
     */

    [SerializeField]
    private ScQuestData[] postReleaseQuests;

    private ScPostReleaseSave postReleaseSave;

    public ScPostReleaseSave GetPostReleaseSave()
    {
        return postReleaseSave;
    }

    public void SetUpManager()
    {
        // A new game marks every current post release quest as already added, so none is handed
        // out again.
        postReleaseSave = new ScPostReleaseSave();

        for (int i = 0; i < postReleaseQuests.Length; i++)
        {
            postReleaseSave.AddPostRelease(postReleaseQuests[i].saveID);
        }
    }

    public IEnumerator LoadSave(ScPlayerSave saveData)
    {
        postReleaseSave = saveData.GetPostReleaseSave();

        //Save files written before post release tracking existed have none of the content yet.
        if (postReleaseSave == null)
        {
            postReleaseSave = new ScPostReleaseSave();
        }

        // Each quest missing from the save is unlocked once and recorded, so later loads skip it.
        for (int i = 0; i < postReleaseQuests.Length; i++)
        {
            if (!postReleaseSave.HasPostRelease(postReleaseQuests[i].saveID))
            {
                ScContentUnlocker.Instance.SetDebugName(name);
                ScContentUnlocker.Instance.AddQuests(new ScQuestData[] { postReleaseQuests[i] });
                postReleaseSave.AddPostRelease(postReleaseQuests[i].saveID);
                Debug.Log("K: Post release quest added to this save file: " + postReleaseQuests[i].name);
            }
        }

        yield return null;
    }
}
