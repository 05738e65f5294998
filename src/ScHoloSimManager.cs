/*
 * Tracks which holosim programs and library books the player has unlocked, keeping the flags in a
 * ScHoloSimSave and posting a notification when an item is unlocked as new. SetUpManager must run
 * before any unlock call, because it creates the save object. It also fills the program list from
 * the item database and unlocks start-time content without notifications. LoadSave swaps in the
 * whole save object from the player save. If it runs after setup, the save built during setup is
 * replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScHoloSimManager : MonoBehaviour, IManager
{
    [SerializeField] 
    private ScLibraryTopicData[] libraryTopics;
    /// <summary>
    /// Stays empty until SetUpManager fetches every HoloSimProgram item from the database.
    /// </summary>
    private List<ScItemData> holoSimPrograms = new List<ScItemData>();
    private ScHoloSimSave holoSimSave;
    /// <summary>
    /// Notification keys are used only when an unlock passes markAsNew as true.
    /// </summary>
    private const string NOTIFY_NEW_HOLOSIM = "new_holosim_program";
    private const string NOTIFY_NEW_BOOK = "new_book";

    //****************************** PUBLIC FUNCTIONS

    public ScHoloSimSave GetHoloSimSave()
    {
        return holoSimSave;
    }

    public List<ScItemData> GetHoloSimulationPrograms()
    {
        return holoSimPrograms;
    }

    //****************************** MANAGER CREATION

    public void SetUpManager()
    {
        holoSimPrograms = ScItemDatabase.Instance.GetItemListByType(ItemType.HoloSimProgram);
        holoSimSave = new ScHoloSimSave();

        //if any holosim programs are set to unlock at start, immediately unlock them at start without notification
        for (int h = 0; h < holoSimPrograms.Count; h++)
        {
            if (holoSimPrograms[h].holoSimData.UnlockAtStart())
            {
                UnlockHoloSimProgram(holoSimPrograms[h], false);
            }
        }

        //if any library content should unlock at start unlock immediately without notification
        for (int l = 0; l < libraryTopics.Length; l++)
        {
            ScItemData[] topicBooks = libraryTopics[l].GetSubtopicBooks();

            for (int s = 0; s < topicBooks.Length; s++)
            {
                if (topicBooks[s].bookData.UnlockAtStart())
                {
                    UnlockLibraryBook(topicBooks[s], false);
                }
            }
        }

    }

    public IEnumerator LoadSave(ScPlayerSave playerSave)
    {
        holoSimSave = playerSave.GetHoloSimSave();
        yield return null;
    }

    public void UnlockHoloSimProgram(ScItemData holoSimProgram, bool markAsNew)
    {
        // markAsNew is stored as the item's unseen flag. If the item is already unlocked, the save
        // only logs a warning, but the notification below is still posted.
        holoSimSave.UnlockHoloSimProgram(holoSimProgram, markAsNew);

        if (markAsNew)
        {
            ScNotificationManager.Instance.AddNotificationWithItemByItem(NOTIFY_NEW_HOLOSIM, holoSimProgram, false);
        }
    }

    public void UnlockLibraryBook(ScItemData subtopicData, bool markAsNew)
    {
        holoSimSave.UnlockLibraryContent(subtopicData, markAsNew);

        if (markAsNew)
        {
            ScNotificationManager.Instance.AddNotificationWithItemByItem(NOTIFY_NEW_BOOK, subtopicData, false);
        }
    }

    public bool NewSubtopicsAvailable(ScLibraryTopicData libraryData)
    {
        ScItemData[] booksInTopic = libraryData.GetSubtopicBooks();

        for (int s = 0; s < booksInTopic.Length; s++)
        {
            // Stops at the first book whose unseen flag is set. A topic with no books returns
            // false.
            if (holoSimSave.IsLibraryContentNew(booksInTopic[s].saveID)) return true;
        }

        return false;
    }
}
