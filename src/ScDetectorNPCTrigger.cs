/*
 * Passes NPCs entering and leaving this trigger to one register or bin bot, so that target can
 * open or close an interaction with that NPC. Only colliders tagged NPC count, and the NPC's
 * controller is read through an ScNPCCollisionCheck on the colliding object. The first assigned
 * parent wins, in the order store register, museum register, bin bot. Exit uses the same order, so
 * each close goes to the target that received the open.
 */
using UnityEngine;

public class ScDetectorNPCTrigger : MonoBehaviour
{
    [SerializeField]
    private ScStoreRegister storeRegisterParent;
    [SerializeField]
    private ScMuseumRegister museumRegisterParent;
    [SerializeField]
    private ScBinBotObj binBotParent;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "NPC")
        {
            ScNPCController incomingDialogue = GetCollisionNPCData(collision.gameObject);

            if (incomingDialogue != null)
            {
                if (storeRegisterParent)
                {
                    storeRegisterParent.TryOpen(incomingDialogue);
                }
                else if (museumRegisterParent)
                {
                    museumRegisterParent.TryOpen(incomingDialogue);
                }
                else if (binBotParent)
                {
                    binBotParent.TryOpen(incomingDialogue);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "NPC")
        {
            ScNPCController leaveConversation = GetCollisionNPCData(collision.gameObject);

            if (leaveConversation != null)
            {
                if (storeRegisterParent)
                {
                    storeRegisterParent.TryClose(leaveConversation);
                }
                else if (museumRegisterParent)
                {
                    museumRegisterParent.TryClose(leaveConversation);
                }
                else if (binBotParent)
                {
                    binBotParent.TryClose(leaveConversation);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the object has no ScNPCCollisionCheck, and both trigger handlers then do
    /// nothing.
    /// </summary>
    public ScNPCController GetCollisionNPCData(GameObject collision)
    {
        ScNPCCollisionCheck data = collision.GetComponent<ScNPCCollisionCheck>();

        if (data != null)
        {
            return data.GetNPCController();
        }
        return null;
    }
}
