/// <summary>
/// Eleven museum text keys in lower case with underscores, with collection_sign first at zero.
/// </summary>
public enum MuseumText
{
    collection_sign,
    greeting_donor,
    greeting_complete,
    greeting_rewards_miss,
    greeting_rewards_continue,
    greeting_rewards_end,
    donation_single_start,
    donation_single_no_details,
    donation_multi_start,
    donation_continue,
    farewell
}
