/*
 * Relays ActionFinished calls to the assigned NPC controller's NPCActionFinished.
 */
using UnityEngine;

public class ScNPCAnimReceiver : MonoBehaviour
{
    [SerializeField] ScNPCController npcController;

    public void ActionFinished()
    {
        npcController.NPCActionFinished();
    }
    
}
