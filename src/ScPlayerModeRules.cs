/*
 * Serializable per-mode rule for which action animations may play: with limiting off every action
 * passes, and with it on only actions in the list pass.
 */
using UnityEngine;


[System.Serializable]
public class ScPlayerModeRules
{
    [SerializeField] private PlayerMode playerMode;
    [SerializeField] private bool limitActions;
    [SerializeField] private PlayerActions[] limitedActions;

    public bool CanPlayActionAnim(PlayerActions actionToCheck)
    {
        // An empty list while limiting is on blocks every action and logs a warning on each call.
        if (limitActions == true)
        {
            if (limitedActions.Length > 0)
            {
                for (int i = 0; i < limitedActions.Length; i++)
                {
                    if (limitedActions[i] == actionToCheck)
                    {
                        return true;
                    }
                }
            }
            else
            {
                Debug.LogWarning("K: Player Mode: " + playerMode.ToString() + " has limit anim actions set to true but no actions are in the array. Go to ScPlayerController to add animation to the array.");
            }
            return false;
        }
        return true;
    }
}
