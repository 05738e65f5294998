/*
 * Asset defining one smart notification: the NPC line to show, whether adding it tries to play it
 * at once, a delay in days, and an optional scene it must wait for.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Notify/New Notification")]
public class ScNotificationSmartData : ScSaveIDData
{
    [SerializeField] private ScNPCTextSpecial npcSpecialText;
    [SerializeField] private bool playImmediately;
    [SerializeField] private bool sceneDependent;
    [SerializeField] private SceneName sceneTrigger;
    [SerializeField] private int delayByDays;

    public bool PlayImmediately()
    {
        return playImmediately;
    }

    public int GetDelayByDays()
    {
        return delayByDays;
    }

    public override string GetSaveIDPrefix()
    {
        // Assigns the shared prefix field before returning it.
        saveIDPrefix = "notify_";
        return saveIDPrefix;
    }

    public ScGeneralText GetDialogue()
    {
        return npcSpecialText.GetDialogue();
    }

    public ScNPCData GetNPCData()
    {
        return npcSpecialText.GetNPCData();
    }

    public string GetSceneTrigger()
    {
        // Empty means the notification may play in any scene; otherwise the enum member's name
        // must equal the active scene's name.
        if (!sceneDependent)
        {
            return string.Empty;
        }

        return sceneTrigger.ToString();
    }
}
