/*
 * Captain evaluation asset: its localized text is looked up by its save ID, and accepting it
 * passes the configured item rewards to the content unlocker.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Captain Level/New Captain Eval")]
public class ScCaptainEvalData : ScSaveIDData
{
    [SerializeField]
    private ScItemAmount[] itemsToReward;

    public override string GetSaveIDPrefix()
    {
        // Assigned on each call, so the inherited field holds this prefix once the method has run.
        saveIDPrefix = "captnEval_";

        return saveIDPrefix;
    }

    public ScItemAmount[] GetCaptnEvalRewards()
    {
        return itemsToReward;
    }

    public string GetCaptainEvalText()
    {
        return ScLocalizationManager.Instance.GetUIText(saveID).InterfaceText;
    }

    public void AcceptEvalAttachments()
    {
        ScContentUnlocker.Instance.AddItems(itemsToReward);
    }
}
