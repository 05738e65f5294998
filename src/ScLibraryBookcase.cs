/*
 * Library bookcase tied to one topic. On Start it shows a notify icon when the holo sim manager
 * reports new subtopics for the topic, except during a cinematic. Interacting opens the topic and
 * hides the icon. A bookcase with no topic starts with the icon off and shows an empty-shelf text
 * box when used.
 */
using UnityEngine;

public class ScLibraryBookcase : ScInteractable
{
    [SerializeField] private ScLibraryTopicData libraryTopic;
    
    [SerializeField] private GameObject bookcaseNotifyIcon;

    private ScHoloSimManager holoSimManager;
    private ScQuestGenerator questGenerator;

    private const string BOOKSHELF_EMPTY = "bookshelf_empty";

    private void Start()
    {
        holoSimManager = ScGameManager.Instance.GetHoloSimManager();

        if (libraryTopic != null)
        {
            if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
            {
                SetIconForBookcase(holoSimManager.NewSubtopicsAvailable(libraryTopic));
            }
            else
            {
                SetIconForBookcase(false);
            }
        }
        else
        {
            SetIconForBookcase(false);
        }
    }

    public override void InteractPrimary()
    {
        if (libraryTopic != null)
        {
            ScUIManager.Instance.OpenLibraryTopic(libraryTopic);
            // Hides the icon as soon as the topic opens; Start sets it again on the next load.
            bookcaseNotifyIcon.SetActive(false);
        }
        else
        {
            ScUIManager.Instance.CreateTextBox(BOOKSHELF_EMPTY);
        }
    }
    
    public void SetIconForBookcase(bool activateBoard)
    {
        bookcaseNotifyIcon.SetActive(activateBoard);
    }
}
