/*
 * One calendar entry: its type, day, quarter and the save ID of the asset it came from. The asset
 * references are set by the matching constructor. For location and custom entries, ScCalendarSave
 * restores them by save ID after loading.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

[System.Serializable]
public class ScCalendarEventSave
{
    public CalendarEventType eventType;
    public int eventDate;
    public int eventQuarter;
    public string dataID = "";

    [NonSerialized] public ScNPCData npcDataRef;
    [NonSerialized] public ScLocationData locationDataRef;
    [NonSerialized] public ScEventData eventDataRef;
    [NonSerialized] public ScCalendarEventCustomData customEventRef;

    # region Constructor
    /// <summary>
    /// Parameterless constructor that Newtonsoft.Json uses to fill the fields when reading a save.
    /// </summary>
    [JsonConstructor]
    ScCalendarEventSave ()
    {
    }

    public ScCalendarEventSave (CalendarEventType eventCatagory, int date, int quarter, ScNPCData npcData)
    {
        dataID = npcData.saveID;
        npcDataRef = npcData;
        SetDetails(eventCatagory, date, quarter);
    }

    public ScCalendarEventSave(CalendarEventType eventCatagory, int date, int quarter, ScLocationData locationData)
    {
        dataID = locationData.saveID;
        locationDataRef = locationData;
        SetDetails(eventCatagory, date, quarter);
    }

    public ScCalendarEventSave(CalendarEventType eventCatagory, int date, int quarter, ScEventData eventData)
    {
        dataID = eventData.saveID;
        eventDataRef = eventData;
        SetDetails(eventCatagory, date, quarter);
    }

    public ScCalendarEventSave(CalendarEventType eventCatagory, int date, int quarter, ScCalendarEventCustomData customEventData)
    {
        dataID = customEventData.saveID;
        customEventRef = customEventData;
        SetDetails(eventCatagory, date, quarter);
    }
    #endregion

    /// <summary>
    /// Shared by all four constructors after dataID and the reference are set.
    /// </summary>
    public void SetDetails(CalendarEventType eventCatagory, int date, int quarter)
    {
        eventType = eventCatagory;
        eventDate = date;
        eventQuarter = quarter;
    }
}
