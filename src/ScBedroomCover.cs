/*
 * Hides a bedroom cover once a door's friendship requirement is met and shows it while it is not,
 * rechecking whenever the notification manager reports its notifications complete.
 */
using UnityEngine;

public class ScBedroomCover : MonoBehaviour
{
    private ScDoorFriendshipRestrict doorFriendRestrict;
    private bool subscribeNotify;

    private void OnDisable()
    {
        if (subscribeNotify)
        {
            ScNotificationManager.Instance.NotificationsCompleteListeners -= CheckFriendshipStatus;
            subscribeNotify = false;
        }
    }
    public void SetUpBedroomCover(ScDoorFriendshipRestrict doorFriend)
    {
        doorFriendRestrict = doorFriend;

        // The status is checked before subscribing, so a cover that is already unlocked
        // deactivates itself here and never subscribes.
        CheckFriendshipStatus();
        if (gameObject.activeSelf)
        {
            ScNotificationManager.Instance.NotificationsCompleteListeners += CheckFriendshipStatus;
            subscribeNotify = true;
        }
    }

    public void CheckFriendshipStatus()
    {
        if (doorFriendRestrict.IsFriendStatusMet())
        {
            // Deactivating runs OnDisable, which removes the subscription, so a cover that has
            // been unlocked stops rechecking.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
