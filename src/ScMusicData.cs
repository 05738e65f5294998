/*
 * Adds a timer flag and loop count to a sound asset; tracers multiply clip length by the count.
 */
using UnityEngine;

public class ScMusicData : ScSoundData
{
    [Header("MUSIC ONLY: RUN TIMER TO LIMIT LOOPS")]
    [SerializeField] private bool runTimer;
    [SerializeField] private float loopCount;

    public bool RunTimer()
    {
        return runTimer;
    }

    public float GetLoopCount()
    {
        return loopCount;
    }
}
