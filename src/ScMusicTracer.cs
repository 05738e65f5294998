/*
 * Holds the playback state of one music track: seconds of timed play left, where it stopped, a
 * daily play count and a restart flag. The timer starts at clip length times loop count, and
 * AddPendingMusicTimer stages another of that size that CheckForPendingTimer later swaps in while
 * clearing the stored position. A pending value of -1 means nothing is staged.
 */
using UnityEngine;

[System.Serializable]
public class ScMusicTracer
{
    private float musicTimer;
    private float trackEnd;

    private ScMusicData musicData;
    private int musicPlayCount;

    private float pendingTimer = -1;

    /// <summary>
    /// Starts true; raising or resetting the play count sets it again, and QueuedTrackRestarted
    /// clears it.
    /// </summary>
    private bool queuedForRestart = true;

    public ScMusicTracer(ScMusicData musicDataToSet)
    {
        musicData = musicDataToSet;
        // For example, a 120-second clip with loop count 3 gives 360 seconds.
        musicTimer = musicData.audioClip.length * musicData.GetLoopCount();
        pendingTimer = -1;
        trackEnd = 0f;
    }

    public void AddPendingMusicTimer()
    {
        pendingTimer = musicData.audioClip.length * musicData.GetLoopCount();
    }

    public float GetMusicTimer() { return musicTimer; }
    public void SetMusicTimer(float timeRemain)
    {
        musicTimer = timeRemain;
    }

    public bool CheckForPendingTimer()
    {
        if (pendingTimer > -1)
        {
            musicTimer = pendingTimer;
            pendingTimer = -1;
            trackEnd = 0f;

            return true;
        }
        return false;
    }


    public float GetMusicTrackPosition() { return trackEnd;  }
    public void SetMusicTrackPosition(float seconds)
    {
        trackEnd = seconds;
    }

    public void ResetMusicTrackPosition()
    {
        trackEnd = 0f;
    }

    public int GetMusicPlayCount()
    {
        return musicPlayCount;
    }

    public void IncreaseMusicPlayCount()
    {
        musicPlayCount += 1;
        queuedForRestart = true;
    }

    public void ResetMusicPlayCount()
    {
        musicPlayCount = 0;
        queuedForRestart = true;
    }

    public bool IsQueuedForRestart()
    {
        return queuedForRestart;
    }

    public void QueuedTrackRestarted()
    {
        queuedForRestart = false;
    }
}
