/*
 * Cycles through a fixed array of selectables on left and right tab input, wrapping at both ends,
 * and calls ClickAction on the chosen one. tabType decides whether OnEnable hooks the primary or
 * the secondary tab action pair. OnDisable uses the recorded flags to remove exactly those
 * handlers, so each enable is matched by one removal. This class reads activeSelectableIndex but
 * never writes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem;

//   The tab left and right key presses are controlled by the overall window. Only pass a reference
//   when using tab entities for no hot key, it will then scroll and loop through all defined sections.

public class ScTabControl : MonoBehaviour
{
    [SerializeField] private SubmitInput tabType;
    [SerializeField] private int activeSelectableIndex;
    [SerializeField] private ScSelectableUI[] selectablesInTab;
    private PlayerInputActions playerInputActions;
    /// <summary>
    /// These flags remember which action pair was subscribed, so OnDisable unsubscribes only what
    /// OnEnable added.
    /// </summary>
    private bool subscribeTabPrimary;
    private bool subscribeTabSecondary;

    private void OnDisable()
    {
        if(subscribeTabPrimary)
        {
            playerInputActions.UI.TabPrimaryRight.performed -= TabSelectableRight;
            playerInputActions.UI.TabPrimaryLeft.performed -= TabSelectableLeft;
            subscribeTabPrimary = false;
        }
        if (subscribeTabSecondary)
        {
            playerInputActions.UI.TabSecondaryRight.performed -= TabSelectableRight;
            playerInputActions.UI.TabSecondaryLeft.performed -= TabSelectableLeft;
            subscribeTabSecondary = false;
        }
    }

    private void OnEnable()
    {
        // The input actions are fetched once and cached, so ScInputManager.Instance must exist the
        // first time this component is enabled.
        if (playerInputActions == null)
        {
            playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        }

        // Any tabType other than tabPrimary falls through to the secondary tab actions.
        if(tabType == SubmitInput.tabPrimary)
        {
            playerInputActions.UI.TabPrimaryRight.performed += TabSelectableRight;
            playerInputActions.UI.TabPrimaryLeft.performed += TabSelectableLeft;
            subscribeTabPrimary = true;
        }
        else
        {
            playerInputActions.UI.TabSecondaryRight.performed += TabSelectableRight;
            playerInputActions.UI.TabSecondaryLeft.performed += TabSelectableLeft;
            subscribeTabSecondary = true;
        }
    }

    public void TabSelectableRight(InputAction.CallbackContext context)
    {
        // Presses are ignored while the UI manager reports hot keys disabled; the handlers stay
        // subscribed.
        if (ScUIManager.Instance.AreHotKeysEnabled())
        {
            int nextTab = activeSelectableIndex + 1;
            // Wraps past the last entry back to 0. For example, with 3 selectables and index 2,
            // nextTab 3 becomes 0.
            if (nextTab > (selectablesInTab.Length - 1))
            {
                nextTab = 0;
            }
            TabNext(nextTab);
         }
    }

    public void TabSelectableLeft(InputAction.CallbackContext context)
    {
        if (ScUIManager.Instance.AreHotKeysEnabled())
        {
            int nextTab = activeSelectableIndex - 1;
            // Wraps below 0 to the last entry. For example, with 3 selectables and index 0,
            // nextTab -1 becomes 2. With an empty array the result is -1.
            if (nextTab < 0)
            {
                nextTab = selectablesInTab.Length - 1;
            }
            TabNext(nextTab);
        }
    }

    private void TabNext(int nextTab)
    {
        // Rejects any index outside the array, such as the -1 or 0 produced from an empty array,
        // and logs a warning instead of indexing.
        if(nextTab >= 0 && nextTab < selectablesInTab.Length)
        {
            selectablesInTab[nextTab].ClickAction();
        }
        else
        {
            Debug.LogWarning("K: UI Menu ScTabControl is out of range, investigate how we got to this index: " + nextTab.ToString());
        }
    }
}
