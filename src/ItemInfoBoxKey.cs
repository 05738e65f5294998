/// <summary>
/// Fourteen item info box keys in lower case with underscores, with generic first at zero.
/// </summary>
public enum ItemInfoBoxKey
{
    generic,
    on_build,
    on_destroy,
    invalid_item,
    invalid_amount,
    requires_power,
    plant_name,
    processing,
    fertilizer_full,
    full_capacity,
    empty_capacity,
    teardown_fail,
    teardown_fail_buildings,
    buy_response
}
