/// <summary>
/// Six common message keys, written in lower case with underscores.
/// </summary>
public enum CommonMessages
{
    no_fuel,
    no_materials,
    no_credits,
    confirm_purchase,
    full_inventory,
    can_not_sell_item
}
