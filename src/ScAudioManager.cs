using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Runs three channels (music, ambience and bonus music). Each has change, fade-out and fade-in
/// coroutine handles, and a null handle means that step is idle.
/// </summary>
public class ScAudioManager : MonoBehaviour, IManager
{
    [SerializeField] private AudioMixer masterMixer;        // Master audio mixer 
    [SerializeField] private AudioMixer sfxMixer;           // SFX audio mixer for playing song & footsteps at different volume levels
    [SerializeField] private ScMusicData defaultMusic;      // When transitioning to day/night or if the music is null in the scene at the end, we fall back to these two
    [SerializeField] private ScSoundData defaultAmbience;

    [SerializeField] private AudioSource musicSource;       // Pre-staged music source
    [SerializeField] private AudioSource ambienceSource;    // Pre-staged ambience source
    [SerializeField] private AudioSource bonusMusicSource;  // Pre-staged bonus music source
    [SerializeField] private GameObject sfxObj;             // Shared source object that holds all the shared sfx setups. This way they don't keep being recreated.
    [SerializeField] private float musicBreakTimer;
    [SerializeField] private float maxMusicRestartsPerDay;
    [SerializeField] private float sceneFadeDuration;
    [SerializeField] private float musicTimeSwitchFadeDuration;
    [SerializeField] private float bonusMusicFadeDuration;
    [SerializeField] private float switchNightTime;
    [SerializeField] private float switchDayTime;
    [SerializeField] private ScMusicPoolData[] musicPoolsToResetAtLaunch;   // Custom music pools for scene start up to reset that don't neccesarily source from the limited music pool data
    [SerializeField] private ScSoundData[] sharedSfx;

    private ScMusicData currentMusic;
    private ScSoundData currentAmbience;
    private ScSoundData currentBonusMusic;

    private ScMusicData sceneMusic;         // Music reference to load in from the scene controller
    private bool resetTrackPosition;        // Bool for when the scene controller wants to reset the timestamp for this song
    private bool rerollDayMusic;            // Does a new day song need to be re-picked. Set true when a new day arrives and false once it has been picked.

    private ScSoundData sceneDayAmbience;   // Ambience reference to load in from the scene controller
    private ScSoundData sceneNightAmbience; // ^

    private ScSceneController sceneController;
    private bool musicActive;       // Should music be currently playing at all, determines if we should playing music/ambience at all
    private bool dayTime;           // Are we running the day or night track?
    private float musicFadeDuration;

    /// <summary>
    /// Hour settings times 60, compared against the time manager's values. For example, 6 gives 360
    /// and 20 gives 1200.
    /// </summary>
    private float DayTime { get { return switchDayTime * 60f; } }
    private float NightTime { get { return switchNightTime * 60f; } }

    private ScTime timeManager;

    private Coroutine musicTrackChanging;
    private Coroutine musicFadeOut;
    private Coroutine musicFadeIn;

    private Coroutine ambienceTrackChanging;
    private Coroutine ambienceFadeOut;
    private Coroutine ambienceFadeIn;

    private Coroutine bonusMusicTrackChanging;
    private Coroutine bonusMusicFadeOut;
    private Coroutine bonusMusicFadeIn;

    private bool runMusicTimer;
    private bool runMusicBreakTimer;
    private int musicStartsToday;       // How many times did we start a timed song today. Currently this variable is cleared on new day. We could switch that so we just clear this out on the day the song didn't play.

    // The length of time left for a timed song to be counted and the length of break when you can't start the song again. Check for the tracer above for and length to make sure this doesn't go over the song length.
    // It won't start the song again unless there is more than a third of the clip left.
    private float musicTimeRemaining;
    private float musicBreakRemaining;

    private Dictionary<string, ScMusicTracer> musicTracerDict = new Dictionary<string, ScMusicTracer>();

    public void OnDisable()
    {
        // timeManager is assigned only in SetUpManager.
        timeManager.HourUpdateListeners -= UpdateHour;
    }

    public void SetUpManager()
    {
        timeManager = ScGameManager.Instance.GetTimeManager();
        timeManager.HourUpdateListeners += UpdateHour;
        float startTime = timeManager.GetTime();
        musicFadeDuration = sceneFadeDuration;
        // Day is the half-open range [DayTime, NightTime). With 6 and 20 that is 360 <= t < 1200,
        // which assumes DayTime < NightTime.
        dayTime = startTime < NightTime && startTime >= DayTime; 

        for (int i = 0; i < musicPoolsToResetAtLaunch.Length; i++)
        {
            musicPoolsToResetAtLaunch[i].ResetMusicWeekIndex();
        }

        SetUpSharedSFX();
    }

    private void Start()
    {
        // One-argument Mathf.Log is the natural log, so 0.5 gives about -13.9. A stored 0 gives
        // negative infinity.
        float musicVolume = Mathf.Log(ScPlayerPrefsManager.GetMusicVolume()) * 20;
        SetMusicVolume(musicVolume);
        masterMixer.SetFloat("musicVol", musicVolume);
        masterMixer.SetFloat("bonusMusicVol", musicVolume);

        float ambienceVolume = Mathf.Log(ScPlayerPrefsManager.GetAmbientVolume()) * 20;
        SetAmbienceVolume(ambienceVolume);

        float sfxVolume = Mathf.Log(ScPlayerPrefsManager.GetSfxVolume()) * 20;
        SetSFXVolume(sfxVolume);

        float typeVolume = Mathf.Log(ScPlayerPrefsManager.GetTypeVolume()) * 20;
        SetTypingVolume(typeVolume);

        float footstepVolume = Mathf.Log(ScPlayerPrefsManager.GetFootstepVolume()) * 20;
        SetFootstepVolume(footstepVolume);
    }

    private void Update()
    {
        if (musicActive)
        {
            if (runMusicTimer)      // Timing the track
            {
                // Counts down in seconds. On expiry the play count rises, a break starts and the
                // music fades to silence.
                musicTimeRemaining -= Time.deltaTime;
                if (musicTimeRemaining < 0)
                {
                    // Switch to taking a break
                    runMusicBreakTimer = true;
                    IncreaseMusicPlayCount();
                    // The break setting is in minutes, so 5 gives 300 seconds.
                    musicBreakRemaining = musicBreakTimer * 60f;
                    SetUpMusicChange(musicTimeSwitchFadeDuration, null);
                }
            }
            else if (runMusicBreakTimer)        // Break between playing the track
            {
                musicBreakRemaining -= Time.deltaTime;
                if (musicBreakRemaining < 0)
                {
                    // When the break ends, tracers get pending timers and reset positions, but
                    // play counts are kept.
                    ResetAllMusicTracers(false);
                }
            }
        }
    }

    public void MuteAllAudio(bool pause) { AudioListener.pause = pause; }
    public void SetMusicVolume(float musicValue) 
    { 
        masterMixer.SetFloat("musicVol", musicValue);
        masterMixer.SetFloat("bonusMusicVol", musicValue);
    }
    public void SetAmbienceVolume(float ambValue) { masterMixer.SetFloat("ambienceVol", ambValue); }
    public void SetSFXVolume(float sfxValue) { sfxMixer.SetFloat("sfxVol", sfxValue); }
    public void SetFootstepVolume(float footstepValue) { sfxMixer.SetFloat("footstepVol", footstepValue); }
    public void SetTypingVolume(float typingValue) { sfxMixer.SetFloat("typeVol", typingValue); }

    // Fade out the main music mixer exposed values. Used when highlighting bonus music volume
    public void DimMusicMixer(bool highlightBonusMusic)
    {
        if (highlightBonusMusic)
        {
            // -80 dB is the mixer floor and silences the main music group. Bonus music keeps its
            // own level.
            masterMixer.SetFloat("musicVol", -80);
        }
        else
        {
            masterMixer.SetFloat("musicVol", Mathf.Log(ScPlayerPrefsManager.GetMusicVolume()) * 20);
        }
    }

    // For shared sfx (such as usable objects and standard interaction objects) we set up a shared audio source and have the shared sound data use that
    // This way we aren't recreating an object or anything along those lines.
    private void SetUpSharedSFX()
    {
        for (int i = 0; i < sharedSfx.Length; i++)
        {
            // Adds one AudioSource per shared sound on a single object, so a second call would add
            // duplicates.
            AudioSource source = sfxObj.AddComponent<AudioSource>();
            sharedSfx[i].SetUpSharedSound(source);
        }
    }

    public void NewDay()
    {
        dayTime = true;
        // The reroll flag is consumed by the next LoadSceneTracks.
        rerollDayMusic = true;
        // This call also resets play counts, unlike the end-of-break call.
        ResetAllMusicTracers(true);
        SwitchDayNightMode();
    }

    // Hour update delegate listener from the game manager to switch to night
    public void UpdateHour(float newTime)
    {
        // Exact float equality, so a switch fires only when an hour update lands exactly on these
        // values.
        if (newTime == NightTime)
        {
            dayTime = false;
            SwitchDayNightMode();
        }
        else if (newTime == DayTime)
        {
            dayTime = true;
            SwitchDayNightMode();
        }
    }

    public void StartBonusMusic(ScSoundData bonusMusic)
    {
        // Stops first so that two bonus coroutines never drive the same source.
        StopBonusMusicCoroutines();
        bonusMusicTrackChanging = StartCoroutine(ChangeBonusMusicTrack(bonusMusic));
    }

    public void StopBonusMusic()
    {
        StopBonusMusicCoroutines();
        bonusMusicTrackChanging = StartCoroutine(ChangeBonusMusicTrack(null));
    }

    // If we have music turned on by dialog or it's the day time, music can play. 
    private void SetMusicActiveStatus()
    {
        musicActive = false;
        // ForceMusicOn lets music play at night; otherwise music runs only by day.
        if (dayTime || ScGameManager.Instance.ForceMusicOn())
        {
            musicActive = true;
        }
    }

    // Fade out music at cinematic start
    // This fade uses the scene fade duration
    public void FadeOutMusicForCine()
    {
        SetUpMusicChange(sceneFadeDuration, null);
    }

    // Play cine music at cine end.
    // This fade uses the scene fade duration
    public void FadeInMusicForCine(ScMusicData cineMusic)
    {
        ResetTrackPosition();
        SetUpMusicChange(sceneFadeDuration, cineMusic);
    }

    private void SwitchDayNightMode()
    {
        // During a cinematic nothing changes until the next music or ambience change call.
        if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            SetUpMusicChange(musicTimeSwitchFadeDuration, sceneMusic);
            SetUpAmbienceChange();
        }
    }

    public IEnumerator LoadSceneTracks(ScSceneController sceneControllerToSet)
    {
        sceneController = sceneControllerToSet;
        if (sceneController != null)
        {
            // Reroll is requested once and then cleared, so only the first scene after NewDay
            // picks a new day song.
            sceneMusic = sceneController.GetMusicTrack(rerollDayMusic);
            rerollDayMusic = false;
            sceneDayAmbience = sceneController.GetAmbienceDayTrack();
            sceneNightAmbience = sceneController.GetAmbienceNightTrack();

            if (sceneController.ResetMusic())
            {
                ResetTrackPosition();
            }
        }
        // Fills any null track with the defaults so the change calls below get a track.
        SetDefaultsIfNotSet();

        SetUpMusicChange(sceneFadeDuration, sceneMusic);
        SetUpAmbienceChange();

        // Waits until both change coroutines clear their handles, which they do when they finish
        // or are stopped.
        while (musicTrackChanging != null || ambienceTrackChanging != null)
        {
            yield return null;
        }
    }

    public void ResetTrackPosition()
    {
        resetTrackPosition = true;
    }

    // Kicks off the music fade & coroutines to change it
    // Stops the active coroutines
    public void SetUpMusicChange(float fadeDuration, ScMusicData musicData)
    {
        ScMusicData musicToPlay = musicData;
        SetMusicActiveStatus();
        // The tracer must exist before the checks below index musicTracerDict by name.
        SetUpInitialTimerIfNew(musicToPlay);

        // When interrupting a change the shorter fade wins. For example, 3 s in progress and a new
        // 1 s request gives 1 s.
        if (musicTrackChanging != null || ambienceTrackChanging != null) // If we are changing a track, keep the current fade out time, unless it's smaller so the songs don't both stop playing at the same time
        {
            musicFadeDuration = Mathf.Min(musicFadeDuration, fadeDuration);
        }
        else
        {
            musicFadeDuration = fadeDuration;
        }

        // Runs after the handles are read above, because stopping nulls them.
        StopMusicCoroutines();

        // The timer pauses during any change and restarts through StartTimerIfNeeded or the new
        // track's tracer.
        runMusicTimer = false;
        if (musicActive)
        {
            // Saves the outgoing track's remaining time before deciding what plays next.
            RecordCurrentTrackDetails();
            bool hasPendingTimer = CheckForPendingTimer(musicToPlay);

            // A track out of plays or out of time is replaced by silence.
            if (HasMusicTimerExpired(musicToPlay))
            {
                musicToPlay = null;
            }

            if (IsMusicQueuedForRestart(musicToPlay))
            {
                // A queued restart is consumed only if the scene allows it; otherwise silence.
                if (sceneController.CanRestartTimerMusic())
                {
                    QueuedTrackRestarted(musicToPlay);
                }
                else
                {
                    musicToPlay = null;
                }
            }

            if (currentMusic != musicToPlay)
            {
                musicTrackChanging = StartCoroutine(ChangeMusicTrack(musicToPlay));
            }
            else if (hasPendingTimer)    // same song, but we added a timer. Change track list lets us wait for the fade out to happen. Must revisit we have a scenario where we switch between music timed tracks quickly
            {
                musicTrackChanging = StartCoroutine(ChangeMusicTrack(musicToPlay));
            }
            else
            {
                // The same track keeps playing uninterrupted, and only its timer resumes.
                StartTimerIfNeeded();
            }
        }
        else
        {
            // With music inactive, fade to silence if something is still playing.
            if (currentMusic != null)  // We know this music track has finished, but we don't have a new one to start. Kick off a null switch.
            {
                musicTrackChanging = StartCoroutine(ChangeMusicTrack(null));
            }
        }
    }

    public void SetUpAmbienceChange()
    {
        StopAmbienceCoroutines();

        // Restarts ambience only when the target differs, so an unchanged track keeps playing.
        if (dayTime)
        {
            if (currentAmbience != sceneDayAmbience)
            {  
                ambienceTrackChanging = StartCoroutine(ChangeAmbienceTrack(sceneDayAmbience));
            }
        }
        else
        {
            if (currentAmbience != sceneNightAmbience)
            {
                ambienceTrackChanging = StartCoroutine(ChangeAmbienceTrack(sceneNightAmbience));
            }
        }
    }

    private IEnumerator ChangeMusicTrack(ScMusicData newMusic)
    {
        musicFadeOut = StartCoroutine(FadeOutMusic());
        // The position is recorded after the fade, so it includes the time spent fading.
        while (musicFadeOut != null) { yield return null; }

        // Must run before currentMusic is replaced, because it records against the outgoing track.
        SetTimestampWhenMusicEnded();

        currentMusic = newMusic;
        StartCurrentTrackTracer();

        if (currentMusic != null)
        {
            musicSource.clip = newMusic.audioClip;
            musicSource.volume = 0;
            musicSource.pitch = newMusic.pitch;
            musicSource.loop = newMusic.loop;
            musicSource.playOnAwake = false;
            // Resumes from the recorded position; a pending reset request is applied here.
            musicSource.time = GetTimestampWhenMusicEnded();
            musicSource.Play();

            musicFadeIn = StartCoroutine(FadeInMusic());
        }

        // Clearing the handle is what LoadSceneTracks and SetUpMusicChange watch for.
        musicTrackChanging = null;
    }

    private IEnumerator ChangeAmbienceTrack(ScSoundData newAmbience)
    {
        ambienceFadeOut = StartCoroutine(FadeOutAmbience());
        while (ambienceFadeOut != null) { yield return null; }

        currentAmbience = newAmbience;

        // newAmbience is used without a null check, so callers must pass a track.
        ambienceSource.clip = newAmbience.audioClip;
        ambienceSource.volume = 0;
        ambienceSource.pitch = newAmbience.pitch;
        ambienceSource.loop = newAmbience.loop;
        ambienceSource.playOnAwake = false;
        ambienceSource.Play();

        ambienceFadeIn = StartCoroutine(FadeInAmbience());

        ambienceTrackChanging = null;
    }

    private IEnumerator ChangeBonusMusicTrack(ScSoundData newBonusMusic)
    {
        // If nothing is playing, the fade handle was already cleared by StopBonusMusicCoroutines,
        // so the wait below ends at once.
        if (bonusMusicSource.isPlaying)
        {
            bonusMusicFadeOut = StartCoroutine(FadeOutBonusMusic());
        }

        while (bonusMusicFadeOut != null) { yield return null; }

        currentBonusMusic = newBonusMusic;

        if (currentBonusMusic != null)
        {
            bonusMusicSource.clip = newBonusMusic.audioClip;
            bonusMusicSource.volume = 0;
            bonusMusicSource.pitch = newBonusMusic.pitch;
            bonusMusicSource.loop = newBonusMusic.loop;
            bonusMusicSource.playOnAwake = false;
            bonusMusicSource.Play();

            bonusMusicFadeIn = StartCoroutine(FadeInBonusMusic());
        }

        bonusMusicTrackChanging = null;
    }

    // Standard fade out - coroutine until the base value hits 0
    private IEnumerator FadeOutMusic()
    {
        float startVolume = musicSource.volume;

        while (musicSource.volume > 0)
        {
            // A linear fade that loses startVolume over the duration; for example, 0.8 over 2 s
            // drops 0.4 per second.
            musicSource.volume -= startVolume * Time.deltaTime / musicFadeDuration;
            yield return null;
        }

        musicFadeOut = null;
    }

    // Standard fade in - coroutine up until we hit the target track volume
    private IEnumerator FadeInMusic()
    {
        float endVolume = currentMusic.volume;

        while (musicSource.volume < endVolume)
        {         
            // Gains endVolume over the duration and may overshoot the target by up to one frame's
            // step.
            musicSource.volume += endVolume * Time.deltaTime / musicFadeDuration;
            yield return null;
        }

        musicFadeIn = null;
    }

    private IEnumerator FadeOutAmbience()
    {
        float startAmbienceVolume = ambienceSource.volume;

        while (ambienceSource.volume > 0)
        {
            ambienceSource.volume -= startAmbienceVolume * Time.deltaTime / musicFadeDuration;
            yield return null;
        }

        ambienceFadeOut = null;
    }

    private IEnumerator FadeInAmbience()
    {
        float endAmbienceVolume = currentAmbience.volume;

        while (ambienceSource.volume < endAmbienceVolume)
        {
            ambienceSource.volume += endAmbienceVolume * Time.deltaTime / musicFadeDuration;
            yield return null;
        }

        ambienceFadeIn = null;
    }

    private IEnumerator FadeOutBonusMusic()
    {
        float startVolume = bonusMusicSource.volume;

        while (bonusMusicSource.volume > 0)
        {
            // Bonus music uses its own fade duration, not musicFadeDuration.
            bonusMusicSource.volume -= startVolume * Time.deltaTime / bonusMusicFadeDuration;
            yield return null;
        }

        bonusMusicFadeOut = null;
    }

    private IEnumerator FadeInBonusMusic()
    {
        float endVolume = currentBonusMusic.volume;

        while (bonusMusicSource.volume < endVolume)
        {
            bonusMusicSource.volume += endVolume * Time.deltaTime / bonusMusicFadeDuration;
            yield return null;
        }

        bonusMusicFadeIn = null;
    }

    // Check if this song has been played today, add it if not
    // There will be a lot of times when the track was already played. Future me does not need to warn new me this is intended
    private void SetUpInitialTimerIfNew(ScMusicData musicToSet)
    {
        if (musicToSet != null)
        {
            // Keyed by asset name, so two music assets sharing a name share one tracer.
            if (!musicTracerDict.ContainsKey(musicToSet.name))
            {
                ScMusicTracer newTracer = new ScMusicTracer(musicToSet);
                musicTracerDict.Add(musicToSet.name, newTracer);
            }
        }
    }

    // Did we just add a new pending timer for this song after it stopped playing. 
    private bool CheckForPendingTimer(ScMusicData musicToCheck)
    {
        // The null and RunTimer checks short-circuit before the dictionary lookup.
        return musicToCheck != null && musicToCheck.RunTimer() && musicTracerDict[musicToCheck.name].CheckForPendingTimer();
    }

    // This music track is limited to play X times today. There is a query on the data object for exempting certain tracks from this.
    // If the song is past the play count, we can't play it today, disallow this.
    private bool HasMusicTimerExpired(ScMusicData musicToCheck)
    {
        if (musicToCheck != null && musicToCheck.RunTimer())
        {
            // Compares an integer count with a float setting; with 2, a third play is blocked.
            if (musicTracerDict[musicToCheck.name].GetMusicPlayCount() >= maxMusicRestartsPerDay)
            {
                return true;
            }

            // Zero or less seconds left means the track is exhausted for today.
            return musicTracerDict[musicToCheck.name].GetMusicTimer() <= 0f;
        }
        return false;
    }

    // We are switching track, store the current timer (and track position) to how much time we have left on this track.
    // We can get the total time back later by using the play count
    private void RecordCurrentTrackDetails()
    {
        if (currentMusic != null && currentMusic.RunTimer())
        {
            musicTracerDict[currentMusic.name].SetMusicTimer(musicTimeRemaining);
        }
        else
        {
            // -1 marks an untimed track, so StartTimerIfNeeded will not run a timer.
            musicTimeRemaining = -1f;   // This title does not track time
        }
    }

    // Switching to a new track.
    // We want to set the timer in the music sound data object for how long we have left from where we left off. This is lost every day switch.
    private void StartCurrentTrackTracer()
    {
        if (currentMusic != null && currentMusic.RunTimer())
        {
            musicTimeRemaining = musicTracerDict[currentMusic.name].GetMusicTimer();
            // For example, 12 s left becomes 30. Exactly 0 stays 0 and counts as expired.
            if (musicTimeRemaining > 0 && musicTimeRemaining < 30)
            {
                musicTimeRemaining = 30;    // We don't want something to be super short, so add half a minute on in that case, otherwise the game is only going to play the music super quick when we switch scenes.
            }

            StartTimerIfNeeded();
        }
    }

    private void StartTimerIfNeeded()
    {
        // Runs only for an active, timed, current track with time left.
        if (musicActive && currentMusic != null && currentMusic.RunTimer() && musicTimeRemaining > 0)
        {
            runMusicTimer = true;
        }
    }

    // New day last cleared the variable to allow it to start a new song, so add in all those queued timers you've added from your last play.
    // Call from new day.
    private void ResetAllMusicTracers(bool resetPlayCounts)
    {
        runMusicTimer = false;
        runMusicBreakTimer = false;

        foreach (ScMusicTracer tracer in musicTracerDict.Values)
        {
            // Shared by NewDay, which passes true, and the end of a break, which passes false.
            tracer.AddPendingMusicTimer();
            tracer.ResetMusicTrackPosition();

            if (resetPlayCounts)
            {
                tracer.ResetMusicPlayCount();
            }
        }
        StartTimerIfNeeded();
    }

    private void SetTimestampWhenMusicEnded()
    {
        if (currentMusic != null) {      // Record our track position in seconds
            musicTracerDict[currentMusic.name].SetMusicTrackPosition(musicSource.time);
        }
    }

    private float GetTimestampWhenMusicEnded()
    {
        if (resetTrackPosition) // If this scene calls for reset the track position, do that here
        {
            // Reached only with currentMusic set, from the non-null branch of ChangeMusicTrack.
            musicTracerDict[currentMusic.name].ResetMusicTrackPosition();
            resetTrackPosition = false;
        }

        return musicTracerDict[currentMusic.name].GetMusicTrackPosition();
    }

    private void IncreaseMusicPlayCount()
    {
               // Called only from the running timer, which requires a timed currentMusic.
               musicTracerDict[currentMusic.name].IncreaseMusicPlayCount();
    }

    private bool IsMusicQueuedForRestart(ScMusicData musicToCheck)
    {
        // Short-circuits before the lookup, so null or untimed tracks never index the dictionary.
        return musicToCheck != null && musicToCheck.RunTimer() && musicTracerDict[musicToCheck.name].IsQueuedForRestart();
    }

    private void QueuedTrackRestarted(ScMusicData musicToCheck)
    {
        musicTracerDict[musicToCheck.name].QueuedTrackRestarted();
    }

    private void StopMusicCoroutines()
    {
        if (musicTrackChanging != null)
        {
            StopCoroutine(musicTrackChanging);
            musicTrackChanging = null;
        }
        if (musicFadeOut != null)
        {
            StopCoroutine(musicFadeOut);
            musicFadeOut = null;
        }
        if (musicFadeIn != null)
        {
            StopCoroutine(musicFadeIn);
            musicFadeIn = null;
        }
    }

    private void StopAmbienceCoroutines()
    {
        if (ambienceTrackChanging != null)
        {
            StopCoroutine(ambienceTrackChanging);
            ambienceTrackChanging = null;
        }
        if (ambienceFadeOut != null)
        {
            StopCoroutine(ambienceFadeOut);
            ambienceFadeOut = null;
        }
        if (ambienceFadeIn != null)
        {
            StopCoroutine(ambienceFadeIn);
            ambienceFadeIn = null;
        }
    }

    private void StopBonusMusicCoroutines()
    {
        if (bonusMusicTrackChanging != null)
        {
            StopCoroutine(bonusMusicTrackChanging);
            bonusMusicTrackChanging = null;
        }
        if (bonusMusicFadeOut != null)
        {
            StopCoroutine(bonusMusicFadeOut);
            bonusMusicFadeOut = null;
        }
        if (bonusMusicFadeIn != null)
        {
            StopCoroutine(bonusMusicFadeIn);
            bonusMusicFadeIn = null;
        }
    }

    public void SetDefaultsIfNotSet()
    {
        if (sceneMusic == null)
        {
            Debug.LogWarning("Set music for loaded scene on scene controller. Using default music.");
            sceneMusic = defaultMusic;
        }
        if (sceneDayAmbience == null)
        {
            Debug.LogWarning("Set day ambience for loaded scene on scene controller. Using default ambience.");
            sceneDayAmbience = defaultAmbience;
        }
        if (sceneNightAmbience == null)
        {
            Debug.LogWarning("Set night ambience for loaded scene on scene controller. Using default ambience.");
            sceneNightAmbience = defaultAmbience;
        }
    }
}
