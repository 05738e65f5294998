/*
 * At start, shows or hides an object depending on whether a whole-collection reward has been
 * recorded in the save.
 */
using UnityEngine;

public class ScMuseumEnhancement : MonoBehaviour
{
    [SerializeField]
    private ScCollectionData collectionData;
    [SerializeField]
    private ScCollectionRewardData rewardData;
    [SerializeField]
    private bool rewardMustBeComplete;

    private void Start()
    {
        bool rewardTarget = ScGameManager.Instance.GetCollectionManager()
            .GetCollectionSave(collectionData.saveID)
            .HasRewardBeenGiven(rewardData);

        // The object is active only when the reward state matches rewardMustBeComplete: true shows
        // it after the reward is given, false shows it only before.
        if (rewardTarget == rewardMustBeComplete)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
