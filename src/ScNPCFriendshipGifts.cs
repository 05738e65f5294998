/*
 * Holds the optional email and cinematic tied to one friendship level and hands them to their
 * managers when given.
 */
using UnityEngine;

[System.Serializable]
public class ScNPCFriendshipGifts
{
    [SerializeField]
    private NPCFriendshipLevel friendshipLevel;
    [SerializeField]
    private ScEmailData emailToRelease;
    [SerializeField]
    private ScCinematicData cineToActivate;

    public NPCFriendshipLevel GetFriendshipLevel()
    {
        return friendshipLevel;
    }

    /// <summary>
    /// Either reward may be unset; a null one is skipped.
    /// </summary>
    public void GiveFriendshipGifts()
    {
        if (emailToRelease != null)
        {
            ScGameManager.Instance.GetEmailManager().AddEmail(emailToRelease);
        }
        if (cineToActivate != null)
        {
            ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(cineToActivate);
        }
    }
}
