/*
 * Television whose channel follows the calendar's day of week. At Start the day index is written
 * to the animator and the TV is turned on. Interaction shows the text key for the animator's
 * current channel.
 */
using UnityEngine;

public class ScTelevision : ScInteractable
{
    // Components
    [SerializeField] private Animator tvAnim = null;

    // Contents
    [SerializeField] private string[] keyTextDayOfWeek = null;
    private int dowIndex;

    // Start is called before the first frame update
    void Start()
    {
        PickShow();
    }

    public void PickShow()
    {
        ScCalendar calManager = ScGameManager.Instance.GetCalendarManager();
        dowIndex = (int)calManager.GetDayOfWeekInternal();
        
        tvAnim.SetInteger("channelIndex", dowIndex);

        TurnTVOn();
    }

    public void TurnTVOn()
    {
        tvAnim.SetBool("tvOn", true);
    }

    public void TurnTVOff()
    {
        tvAnim.SetBool("tvOn", false);
    }

    public override void InteractPrimary()
    {
        // The index comes from the animator, so keyTextDayOfWeek needs an entry for every day
        // index; e.g. a day index of 6 needs at least seven keys.
        string keyToUse = keyTextDayOfWeek[tvAnim.GetInteger("channelIndex")];
        ScUIManager.Instance.CreateTextBox(keyToUse);
    }
}
