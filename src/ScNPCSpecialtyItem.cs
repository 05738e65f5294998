/*
 * Asset tying an NPC's specialty item to localization keys: notification keys for a failed attempt
 * and for a married player, plus dialogue keys chosen by SpecialtyItemStatus. SpecialItem
 * substitutes the database's placeholder item when none is assigned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/NPC/New NPC Specialty Item")]
public class ScNPCSpecialtyItem : ScriptableObject     
{
    [SerializeField]
    private ScItemData specialItem;

    [SerializeField]
    private string notifyNPCFailKey;

    [SerializeField]
    private string notifyPlayerMarriedKey;

    [SerializeField]
    private string acceptKey;

    [SerializeField]
    private string acceptSpouseKey;

    [SerializeField]
    private string rejectFriendStatusKey;

    [SerializeField]
    private string rejectCourtshipKey;

    [SerializeField]
    private string rejectHouseStatusKey;

    public string GetNotifyNPCFailKey()
    {
        return notifyNPCFailKey;
    }

    public string GetNotifyPlayerMarriedKey()
    {
        return notifyPlayerMarriedKey;
    }

    public Sprite GetSpecialItemImage()
    {
        return specialItem.itemSprite;
    }

    public ScItemData SpecialItem()
    {
        // Unity's object bool check treats both an unassigned and a destroyed asset reference as
        // missing.
        if(!specialItem)
        {
            return ScItemDatabase.Instance.GetMissingData("npc special item");
        }

        return specialItem;
    }

    public void ExecuteSpecialItemActions()
    {
        // nothing special happens at the moment
    }

    public string GetSpecialityDialogue(SpecialtyItemStatus status)
    {
        switch(status)
        {
            case SpecialtyItemStatus.Accept:
                return acceptKey;

            case SpecialtyItemStatus.AcceptSpouse:
                return acceptSpouseKey;

            case SpecialtyItemStatus.RejectFriendStatus:
                return rejectFriendStatusKey;

            case SpecialtyItemStatus.RejectCourtshipStatus:
                return rejectCourtshipKey;

            case SpecialtyItemStatus.RejectHouseStatus:
                return rejectHouseStatusKey;

            default:
                // Statuses without a key here get an empty string, not null.
                return "";
        }
    }
}
