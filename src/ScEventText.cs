using Newtonsoft.Json;
using System;
using UnityEngine;

/// <summary>
/// Localized text for one event, built by Json.NET through the marked constructor.
/// </summary>
[Serializable]
public class ScEventText
{

    /// <summary>
    /// Json.NET matches JSON names to these parameter names, ignoring case, so the JSON uses slug,
    /// name, descript, genText, preDial, activeDial and postDial. Missing values arrive as null.
    /// </summary>
    [JsonConstructor]
    public ScEventText(string slug, string name, string descript, ScGeneralText[] genText, ScGeneralText[] preDial, ScGeneralText[] activeDial, ScGeneralText[] postDial)
    {
        this.EventKey = slug;
        this.EventName = name;
        this.EventDescription = descript;
        this.GeneralEventText = genText;
        this.PreDialogue = preDial;
        this.ActiveDialogue = activeDial;
        this.PostDialogue = postDial;
    }

    /// <summary>
    /// for all text information about an event that can apply to dialogue prefabs
    /// </summary>
    public ScGeneralText[] GeneralEventText { get; set; }

    /// <summary>
    /// Dialogue available before an event
    /// </summary>
    public ScGeneralText[] PreDialogue { get; set; }

    /// <summary>
    /// Dialogue available between an event's start and end
    /// </summary>
    public ScGeneralText[] ActiveDialogue { get; set; }

    /// <summary>
    /// Dialogue available after an event is completed used in the ActiveEventLog
    /// </summary>
    public ScGeneralText[] PostDialogue { get; set; }

    /// <summary>
    /// required id
    /// </summary>
    public string EventKey { get; set; }

    /// <summary>
    /// event name
    /// </summary>
    public string EventName { get; set; }

    /// <summary>
    /// event description
    /// </summary>
    public string EventDescription { get; set; }
}
