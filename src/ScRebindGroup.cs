using UnityEngine;

//   A collection of ScWndSettingsRebindBox that are tied together under on 'lead'.
//   Anytime a change is made with rebinding actions apply it to all 'follower' actions.

[System.Serializable]
public class ScRebindGroup
{
    [SerializeField] private ScWndSettingsRebindBox inputBoxLead;
    [SerializeField] private ScWndSettingsRebindBox[] inputBoxFollowers;

    /// <summary>
    /// Copies the lead's keyboard binding onto every follower. An index of -1 means no keyboard
    /// binding, so a lead or follower without one is skipped.
    /// </summary>
    public void UpdateRebindGroupWithKeyboardBindings()
    {
        //Only continue if the lead has a defined keybinding. Otherwise skip.
        if(inputBoxLead.GetKeyboardBindingIndex() != -1)
        {
            string keyboardBinding = inputBoxLead.GetKeyboardBinding();
            for(int i = 0; i < inputBoxFollowers.Length; i++)
            {
                if(inputBoxFollowers[i].GetKeyboardBindingIndex() != -1)
                {
                    // Only swaps on a mismatch, so followers that already match are left
                    // untouched.
                    if(inputBoxFollowers[i].GetKeyboardBinding() != keyboardBinding)
                    {
                        Debug.Log("Forcing rebind group follower to match lead binding.");
                        inputBoxFollowers[i].SwapKeyboardBinding(keyboardBinding);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as the keyboard pass but for gamepad bindings. The two passes run independently.
    /// </summary>
    public void UpdateRebindGroupWithGamepadBindings()
    {
        //Only continue if the lead has a defined keybinding. Otherwise skip.
        if (inputBoxLead.GetGamepadBindingIndex() != -1)
        {
            string gamepadBinding = inputBoxLead.GetGamepadBinding();
            for (int i = 0; i < inputBoxFollowers.Length; i++)
            {
                if (inputBoxFollowers[i].GetGamepadBindingIndex() != -1)
                {
                    if (inputBoxFollowers[i].GetGamepadBinding() != gamepadBinding)
                    {
                        Debug.Log("Forcing rebind group follower to match lead binding.");
                        inputBoxFollowers[i].SwapGamepadBinding(gamepadBinding);
                    }
                }
            }
        }
    }

}
