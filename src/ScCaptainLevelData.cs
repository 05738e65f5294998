using UnityEngine;

[CreateAssetMenu(menuName = "STA/Captain Level/New Captain Level")]
public class ScCaptainLevelData : ScriptableObject
{
    // the star captain title for this level
    [SerializeField] string captainTitleKey;

    // an email each time the star captain level is reached
    [SerializeField] ScEmailData emailToReward;

    // Upon level change  - store items to unlock once the captain achieves a certain level
    [SerializeField] ScStoreItemData[] purchaseStoreItems;

    // Upon level change - Cine to play
    [SerializeField] ScCinematicData cineToAdd;
    public string GetCaptainTile()
    {
        return ScLocalizationManager.Instance.GetUIText(captainTitleKey).InterfaceText;
    }

    /// <summary>
    /// Email and cinematic are optional and skipped when unassigned; store items are always passed
    /// on, even when the array is empty.
    /// </summary>
    public void UnlockCaptainLevelRewards()
    {
        // unlock an email
        if (emailToReward != null)
        {
            ScGameManager.Instance.GetEmailManager().AddEmail(emailToReward);
        }

        // unlock store items
        ScContentUnlocker.Instance.SetDebugName(this.name);
        ScContentUnlocker.Instance.PurchaseStoreItems(purchaseStoreItems);

        // add Cines
        if (cineToAdd != null)
        {
            ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(cineToAdd);
        }

    }
}
