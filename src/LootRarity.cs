/// <summary>
/// LootRarity and LootGroup, two enums declared without any named members.
/// </summary>
public enum LootRarity
{
}

public enum LootGroup
{
}
