using UnityEngine;

/// <summary>
/// The input guide shown while the player points at something (talk, gift, build...): a UI text whose $input tags become the player's bindings.
/// </summary>
[CreateAssetMenu(menuName = "STA/Input/New Input Help Text")]
public class ScInputHelpTextData : ScriptableObject
{
    [SerializeField]
    private string helpTextKey;

    public string GetInputGuideString()
    {
        // The text is looked up on every call, so the result follows the current language and
        // bindings.
        string helpText = ScLocalizationManager.Instance.GetUIText(helpTextKey).InterfaceText;
        return ScUIManager.Instance.ReplaceSmartNames(helpText);
    }
}
