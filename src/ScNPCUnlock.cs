/*
 * On Start, unlocks through the NPC manager each listed NPC whose save is still locked; NPCs
 * already unlocked are skipped.
 */
using UnityEngine;

public class ScNPCUnlock : MonoBehaviour
{
    [SerializeField]
    private ScNPCData[] npcsToUnlock;

    private ScNPCManager npcManager;

    // Start is called before the first frame update
    void Start()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();

        for (int i = 0; i < npcsToUnlock.Length; i++)
        {
            ScNPCSave npcSave = npcManager.GetNPCSave(npcsToUnlock[i]);

            if (!npcSave.IsUnlocked())
            {
                npcManager.UnlockNPC(npcSave);
            }
        }
    }
}
