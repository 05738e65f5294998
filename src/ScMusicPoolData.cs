using UnityEngine;

// Small music pool objects are the easiest to manage and we can create custom music pools in the scene if the music calendar doesn't work
[CreateAssetMenu(menuName = "STA/Sound/Create New Music Pool")]
public class ScMusicPoolData : ScriptableObject
{
    [SerializeField] private ScMusicPoolWeek[] weekIndexTables; // This month we have two music sets which we switch between and load in which music tracks each DOW when a new day comes
    [SerializeField] private ScMusicData[] qtrOneTracks;    // Which music tracks should be used for q1
    [SerializeField] private ScMusicData[] qtrTwoTracks;    // Which music tracks should be used for q2
    [SerializeField] private ScMusicData[] qtrThreeTracks;    // Which music tracks should be used for q3
    [SerializeField] private ScMusicData[] qtrFourTracks; // Which music tracks should be used for q4

    [Header("OVERRIDES ALL TRACKS IF IN TRANSIT")]
    [SerializeField] private ScMusicData inTransitOverrideTrack;  // If this scene is used to overide music completely, it will be here

    private ScMusicData savedDayTrack;
    private int musicWeekTableIndex = -1;
    private ScCalendar calendar;

    /// <summary>
    /// -1 means the next pick starts from a random week table.
    /// </summary>
    public void ResetMusicWeekIndex()
    {
        musicWeekTableIndex = -1;
        savedDayTrack = null;
    }

    public void SetUpMusicWeekIndexTable()
    {
        if (musicWeekTableIndex == -1)
        {
            // The integer Random.Range excludes its upper bound, giving 0..Length-1.
            musicWeekTableIndex = Random.Range(0, weekIndexTables.Length);
        }
        else
        {
            // Steps through the tables in turn; with 2 tables it goes 0, 1, 0.
            musicWeekTableIndex++;
            if (musicWeekTableIndex > weekIndexTables.Length - 1)
            {
                musicWeekTableIndex = 0;
            }
        }
    }

    public ScMusicData GetTrackFromPool(bool rerollMusic)
    {
        // The transit track wins over the saved track and over rerolls, but only when it is
        // assigned and the location is space.
        if (inTransitOverrideTrack != null && ScGameManager.Instance.GetLocationManager().GetCurLocationSave().locationData.GetLocation() == Location.space) // If we are in transit, override the calendar, give me the in transit music.
        {
            return inTransitOverrideTrack;
        }

        if (calendar == null)
        {
            calendar = ScGameManager.Instance.GetCalendarManager();
        }

        // The chosen track is kept across calls until a reroll or ResetMusicWeekIndex.
        if (savedDayTrack == null || rerollMusic)  // If we are somewhere where music changes daily, we want to load in the track for the day
        {
            PickNewActiveTrack();
        }

        return savedDayTrack;

    }

    private void PickNewActiveTrack()
    {
        // Quarters 1 to 3 are matched; any other value uses the fourth-quarter tracks.
        switch (calendar.GetQuarterInternal())
        {
            case 1:
                BuildListAndSelectTrack(qtrOneTracks);
                break;
            case 2:
                BuildListAndSelectTrack(qtrTwoTracks);
                break;
            case 3:
                BuildListAndSelectTrack(qtrThreeTracks);
                break;
            default:
                BuildListAndSelectTrack(qtrFourTracks);
                break;
        }
    }

    // We stored the music for days as indexs in a set of week arrays. There are two different sets to create more variety.
    // Using the current week table's index value for this track and what weekday it is, we find the track we have stored and then pick that one out from the passed in array.
    private void BuildListAndSelectTrack(ScMusicData[] activeArray)
    {
        // An empty quarter yields null, so the next GetTrackFromPool call tries to pick again.
        if (activeArray.Length < 1)
        {
            savedDayTrack = null;
        }
        else
        {
            System.DayOfWeek dayOfWeek = calendar.GetDayOfWeek();
            // Every pick made on a Sunday advances to the next week table, so each week starts on
            // a fresh table.
            if (musicWeekTableIndex == -1 || dayOfWeek == System.DayOfWeek.Sunday)
            {
                SetUpMusicWeekIndexTable();
            }

            int dowCurrentTrackIndex = weekIndexTables[musicWeekTableIndex].GetDOWTrackIndex(dayOfWeek);

            // An index past the end of this quarter's tracks falls back to the first track.
            if (dowCurrentTrackIndex > activeArray.Length - 1)
            {
                Debug.LogWarning("K: The music dow index is set to: " + dowCurrentTrackIndex + " but we don't have a track for this qtr at that index. Update the music pool or adjust the track indexs for the weeks");
                savedDayTrack = activeArray[0];
            }
            else
            {
                savedDayTrack = activeArray[dowCurrentTrackIndex];
            }
        }
    }
}

// Look through the end of the track selction code this month, but basically we have a week table that is set, pick that, then use it with a day of the week to get an index for what track we want.
[System.Serializable]
public class ScMusicPoolWeek
{
    [SerializeField] int sundayTrackIndex;
    [SerializeField] int mondayTrackIndex;
    [SerializeField] int tuesdayTrackIndex;
    [SerializeField] int wednesdayTrackIndex;
    [SerializeField] int thursdayTrackIndex;
    [SerializeField] int fridayTrackIndex;
    [SerializeField] int saturdayTrackIndex;


    /// <summary>
    /// Maps a weekday to the track index stored for it; any value not matched below returns the
    /// Sunday index.
    /// </summary>
    public int GetDOWTrackIndex(System.DayOfWeek dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case System.DayOfWeek.Friday:
                return fridayTrackIndex;
            case System.DayOfWeek.Monday:
                return mondayTrackIndex;
            case System.DayOfWeek.Saturday:
                return saturdayTrackIndex;
            case System.DayOfWeek.Thursday:
                return thursdayTrackIndex;
            case System.DayOfWeek.Tuesday:
                return tuesdayTrackIndex;
            case System.DayOfWeek.Wednesday:
                return wednesdayTrackIndex;
            default:    // Sunday
                return sundayTrackIndex;
        }
    }
}
