/*
 * Holds one location's localized strings and text objects as read from the localization JSON.
 * Known and unknown variants come in pairs, and ScLocationData chooses between them by discovery
 * state.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ScLocationText
{
    public string LocationKey { get; set; }
    public string LocationName { get; set; }
    public string LocationNameUnknown { get; set; }
    public string LocationTooltip { get; set; }
    public string LocationDescription { get; set; }
    public string LocationDescriptUnknown { get; set; }
    public string LocationCalendar { get; set; }
    public string LocationCalendarUnknown { get; set; }
    public string LocationTownName { get; set; }
    public string LocationTownNameUnknown { get; set; }
    /// <summary>
    /// Indexed by checkpoint number in ScLocationData.SetUpCheckpoints. Extra checkpoints fall back
    /// to entry 0, so the array needs at least one entry when any level is a checkpoint.
    /// </summary>
    public string[] LocationCheckpointNames { get; set; }
    public ScGeneralText LocationAnnouncement { get; set; }
    public ScGeneralText LocationAnnouncementUnknown { get; set; }
    public ScUnlockText LocationUnlockText { get; set; }
    public ScUnlockText LocationUnlockExploreText { get; set; }
    public ScUnlockText LocationUnlockExploreDoneText { get; set; }

    /// <summary>
    /// Json.NET matches JSON properties to these parameter names, not to the property names, so the
    /// JSON keys must follow the parameters (key, name, nameUnknown and so on); each argument is
    /// stored unchanged.
    /// </summary>
    [JsonConstructor]
    public ScLocationText(string key, string name, string nameUnknown, string tooltip, string descript, string descriptUnknown, string calendar, string calendarUnknown,
        string townName, string townNameUnknown, string[] checkptNames, ScGeneralText announce,
        ScGeneralText announceUnknown, ScUnlockText unlockText, ScUnlockText exploreUnlock, 
        ScUnlockText exploreComplete)
    {
        this.LocationKey = key;
        this.LocationName = name;
        this.LocationNameUnknown = nameUnknown;
        this.LocationTooltip = tooltip;
        this.LocationDescription = descript;
        this.LocationDescriptUnknown = descriptUnknown;
        this.LocationCalendar = calendar;
        this.LocationCalendarUnknown = calendarUnknown;
        this.LocationTownName = townName;
        this.LocationTownNameUnknown = townNameUnknown;
        this.LocationCheckpointNames = checkptNames;
        this.LocationAnnouncement = announce;
        this.LocationAnnouncementUnknown = announceUnknown;
        this.LocationUnlockText = unlockText;
        this.LocationUnlockExploreText = exploreUnlock;
        this.LocationUnlockExploreDoneText = exploreComplete;
    }
}
