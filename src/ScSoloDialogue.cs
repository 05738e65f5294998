using UnityEngine;

/*
 * Holds an NPC reference, and an ID for a certain text the NPC has. This way we can repeat the same key (ex PostQuest5)
 * for multiple NPCs. This was necessary so NPCs could share the same solo dialogue.
 */
[CreateAssetMenu(menuName ="STA/NPC/New Solo Text")]
public class ScSoloDialogue : ScriptableObject
{
    [SerializeField] private ScNPCData npcOwner;
    [SerializeField] private string textKey;


    /// <summary>
    /// Get the NPC that will say this dialogue.
    /// </summary>
    public ScNPCData GetSoloNPCData()
    {
        return npcOwner;
    }


    /// <summary>
    /// Retrieve the dialogue from the NPC owner.
    /// </summary>
    public ScGeneralText GetSoloText()
    {
        // The key is resolved through the owner on every call, so the same key can serve many
        // assets with different owners. A null npcOwner throws.
        return npcOwner.GetDialogue(textKey);
    }
}
