/// <summary>
/// Nine portrait kinds for an NPC, with Neutral as zero.
/// </summary>
public enum NPCPortrait
{
    Neutral,
    Photo,
    PhotoCrop,
    Happy,
    Sad,
    Angry,
    Confused,
    Stressed,
    Romanced
}
