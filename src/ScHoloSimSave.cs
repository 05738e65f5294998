/*
 * Keeps two maps from an item's saveID to an unseen flag, one for holosim programs and one for
 * library books. The presence of a key means the item is unlocked, and its value means it has not
 * been seen yet. Unlocking adds a key only once. A repeat unlock logs a warning and leaves the
 * existing flag unchanged. The empty constructor is marked for Json.NET deserialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScHoloSimSave
{
    private Dictionary<string, bool> unlockedHoloSimPrograms = new Dictionary<string, bool>();
    private Dictionary<string, bool> unlockedLibraryContent = new Dictionary<string, bool>();

    [JsonConstructor]
    public ScHoloSimSave()
    {

    }

    public void UnlockHoloSimProgram(ScItemData holoSimProgram, bool markAsUnseen)
    {
        if (!unlockedHoloSimPrograms.ContainsKey(holoSimProgram.saveID))
        {
            unlockedHoloSimPrograms.Add(holoSimProgram.saveID, markAsUnseen);
        }
        else
        {
            Debug.LogWarning("K: You are trying to unlock a holosim program that is already unlocked: " + holoSimProgram.name);
        }
    }

    public bool IsHoloSimProgramUnlocked(string holoSimProgramID)
    {
        return unlockedHoloSimPrograms.ContainsKey(holoSimProgramID);
    }

    public bool IsHoloSimProgramNew(string holoSimProgramID)
    {
        // The ContainsKey check stops a locked ID from throwing and reports it as not new.
        return unlockedHoloSimPrograms.ContainsKey(holoSimProgramID) && unlockedHoloSimPrograms[holoSimProgramID];
    }

    public void MarkHoloSimProgramAsSeen(string holoProgramSeenID)
    {
        // The indexer setter adds any ID that is missing, so marking an unknown ID as seen records
        // it as unlocked and seen.
        unlockedHoloSimPrograms[holoProgramSeenID] = false;
    }

    public void UnlockLibraryContent(ScItemData subtopicBookData, bool markAsUnseen)
    {
        if (!unlockedLibraryContent.ContainsKey(subtopicBookData.saveID))
        {
            unlockedLibraryContent.Add(subtopicBookData.saveID, markAsUnseen);
        }
        else
        {
            Debug.LogWarning("K: You are trying to unlock library content that is already unlocked: " + subtopicBookData.name);
        }
    }

    public bool IsLibraryContentUnlocked(string subtopicID)
    {
        return unlockedLibraryContent.ContainsKey(subtopicID);
    }

    public bool IsLibraryContentNew(string subtopicID)
    {
        // Works the same way as the program check: a missing subtopic ID returns false instead of
        // throwing.
        return unlockedLibraryContent.ContainsKey(subtopicID) && unlockedLibraryContent[subtopicID];
    }

    public void MarkLibraryContentAsSeen(string contentSeen)
    {
        // As with programs, an ID that is not present is added here as unlocked and seen.
        unlockedLibraryContent[contentSeen] = false;
    }
}
