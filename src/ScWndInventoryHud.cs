using UnityEngine;

/// <summary>
/// Behaviour for the inventory hud, which is the thing you see on the bottom of the screen when you're playing.
/// </summary>
public class ScWndInventoryHud : MonoBehaviour
{
    [SerializeField] private Transform containerForSlots = default;
    [SerializeField] private GameObject hotKeyText = default;

    private bool subscribeInputChange = false;

    /// <summary>
    /// The flag keeps the listener from being removed twice or added twice when the object toggles.
    /// </summary>
    public void OnDisable()
    {
        if (subscribeInputChange)
        {
            ScInputManager.Instance.ActiveInputChangeListeners -= InputChangeCheckHotKeys;
            subscribeInputChange = false;
        }
    }

    /// <summary>
    /// The event only fires on a change, so the current input type is applied right away on enable.
    /// </summary>
    public void OnEnable()
    {
        if (!subscribeInputChange)
        {
            ScInputManager.Instance.ActiveInputChangeListeners += InputChangeCheckHotKeys;
            subscribeInputChange = true;
        }
        InputChangeCheckHotKeys(ScInputManager.Instance.GetActiveInputType());
    }

    /// <summary>
    /// Move the inventory hud into the hud window.
    /// </summary>
    public void MoveSlotsPanel()
    {
        ScInventoryManager.Instance.MoveSlotsPanel(containerForSlots);
    }    

    /// <summary>
    /// Event linked to input manager, called when inputs during gameplay changes
    /// </summary>
    /// <param name="inputType"></param>
    public void InputChangeCheckHotKeys(ActiveInputType inputType)
    {
        if (inputType == ActiveInputType.keyboardAndMouse)
        {
            ActivateKeyboardHotKeys();
        }
        else
        {
            ActivateGamepadHotKeys();
        }
    }

    /// <summary>
    /// Activate the keyboard hot keys, and deactivate the gamepad hot keys.
    /// </summary>
    public void ActivateKeyboardHotKeys()
    {
        DeactivateGamepadHotKeys();
        hotKeyText.SetActive(true);
    }

    /// <summary>
    /// Activate the gamepad hot keys, and deactivate the keyboard hot keys.
    /// </summary>
    public void ActivateGamepadHotKeys()
    {
        DeactivateKeyboardHotKeys();
    }

    /// <summary>
    /// This is a mouse/keyboard layout only item.
    /// </summary>
    private void DeactivateKeyboardHotKeys()
    {
        hotKeyText.SetActive(false);
    }

    /// <summary>
    /// This is a gamepad only item.
    /// </summary>
    private void DeactivateGamepadHotKeys()
    {

    }
}
