/// <summary>
/// Accept, AcceptSpouse and three reject statuses; Accept is the default value.
/// </summary>
public enum SpecialtyItemStatus
{
    Accept,
    AcceptSpouse,
    RejectFriendStatus,
    RejectCourtshipStatus,
    RejectHouseStatus
}
