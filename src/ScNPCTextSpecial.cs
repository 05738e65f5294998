/*
 * Serializable reference to one dialogue key on a given NPC; GetDialogue looks it up on that NPC
 * and logs a warning and returns null when the key is absent.
 */
using UnityEngine;

[System.Serializable]
public class ScNPCTextSpecial
{
    [SerializeField]
    private string dialgoueKey;

    [SerializeField]
    private ScNPCData npcData;

    public ScGeneralText GetDialogue()
    {
        ScGeneralText dialog = npcData.GetDialogue(dialgoueKey);

        if(dialog != null)
        {
            return dialog;
        }
        else
        {
            Debug.LogWarning("You are requesting a string key that is not in the NPCs JSON: " + npcData.name + dialgoueKey);
        }    

        return null;
    }

    public ScNPCData GetNPCData()
    {
        return npcData;
    }
}
