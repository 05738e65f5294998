/// <summary>
/// Three family member slots, with Spouse first at value zero.
/// </summary>
public enum FamilyMembers
{
    Spouse,
    Child1,
    Child2
}
