/*
 * Serializable inspector pairing of an NPC with the name of a group track, exposed read-only
 * through two getters.
 */
using UnityEngine;

[System.Serializable]
public class ScCinematicMuteTrack
{
    [Header("MUTE TRACKS IF NPC IS HIDDEN")]
    [SerializeField] private ScNPCData npcDependent = null;
    [SerializeField] private string groupTrackName = string.Empty;

    public ScNPCData GetNPCDependent() { return npcDependent; }
    public string GetGroupTrackName() { return groupTrackName; }
}
