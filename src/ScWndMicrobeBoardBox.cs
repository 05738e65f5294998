/*
 * One entry on the microbe board. It holds a group save, hands it to its details panel, and picks
 * one of three reward states. A completed goal shows the claim button, a pending goal shows the
 * reward icon, and no goal shows the exhausted icon. The chosen reward, or null, goes to the
 * details panel. ClaimReward marks the reward claimed on the save, asks the window to remember
 * this box's details, and passes the reward to the window, which awards it on close.
 */
using UnityEngine;
using UI;

public class ScWndMicrobeBoardBox : MonoBehaviour
{
    [SerializeField] private ScWndMicrobeBoardBoxDetails boxDetails;
    [SerializeField] private GameObject iconReward;
    [SerializeField] private ScSelectableUI btnReward;
    [SerializeField] private GameObject iconRewardsExhausted;

    ScMicrobeGroupSave microbeSingleSave;
    ScMicrobeCounterData microbeReward;

    ScWndMicrobeBoard wndMicrobe;

    public ScSelectableUI GetMicrobeBoxDetails()
    {
        return boxDetails;
    }

    public void SetMicrobeBoxReferences(ScWndMicrobeBoard microbeWindow)
    {
        wndMicrobe = microbeWindow;
    }

    public void SetMicrobeInBox(ScMicrobeGroupSave microbeToSet)
    {
        microbeSingleSave = microbeToSet;

        boxDetails.SetUpMicrobeBoxDetails(microbeToSet, wndMicrobe);

        RefreshMicrobeStats();
    }

    public void RefreshMicrobeStats()
    {
        // The completed goal is checked first, so it takes precedence over a pending one.
        string goalID = microbeSingleSave.GetCompleteGoalID();
        if(goalID != string.Empty)
        {
            microbeReward = wndMicrobe.GetMicrobeCounterData(goalID);
            btnReward.gameObject.SetActive(true);
            iconReward.SetActive(false);
            iconRewardsExhausted.SetActive(false);
        }
        else if(microbeSingleSave.GetMicrobePendingGoal() != null)
        {
            microbeReward = microbeSingleSave.GetMicrobePendingGoal();
            iconReward.SetActive(true);
            btnReward.gameObject.SetActive(false);
            iconRewardsExhausted.SetActive(false);
        }
        else
        {
            // Null tells the details panel to show its complete text instead of a tally.
            microbeReward = null;
            iconRewardsExhausted.SetActive(true);
            iconReward.SetActive(false);
            btnReward.gameObject.SetActive(false);
        }
        boxDetails.RefreshMicrobeStats(microbeReward);
    }

    public void ClaimReward()
    {
        // Uses the reward chosen by the last RefreshMicrobeStats call.
        microbeSingleSave.MicrobePendingRewardClaimed(microbeReward.saveID);
        wndMicrobe.SetLastSelectionPersist(boxDetails);
        wndMicrobe.ClaimMicrobeReward(microbeReward);

    }
}
