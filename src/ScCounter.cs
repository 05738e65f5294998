using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// A number that counts from its current value to a new one over a short time (credits, power supply, sales).
/// </summary>
public class ScCounter : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI counterText;
    [SerializeField] protected float durationCounter;
    [SerializeField] protected Animator animCounter;
    [SerializeField] protected ScSoundData sfxCounter;

    protected float curValue;
    protected float endValue;
    protected bool counterSFX;

    protected Coroutine counterOn;

    /// <summary>
    /// Stopping here snaps the value to its target and turns off the animation and sound, instead
    /// of leaving them mid-count.
    /// </summary>
    protected virtual void OnDisable()
    {
        StopCounterCoroutine();
    }

    public virtual void UpdateValue(float newValue)
    {
        curValue = newValue;
        // Shown rounded, e.g. 12.6 displays as 13.
        counterText.text = Mathf.RoundToInt(curValue).ToString();
    }

    public void ResetCounter()
    {
        StopCounterCoroutine();
        endValue = 0;
        UpdateValue(0);
    }

    public void StartCounter(float newValue, bool playSFX)
    {
        StopCounterCoroutine();

        endValue = newValue;
        counterSFX = playSFX;

        counterOn = StartCoroutine(AnimateCounter());
    }

    /// <summary>
    /// Starts the counter and only returns once it has reached the new value.
    /// </summary>
    public IEnumerator StartCounterAndWait(float newValue, bool playSFX)
    {
        StartCounter(newValue, playSFX);

        // (a counter already at its value finishes inside StartCounter: its coroutine is done at once)
        yield return counterOn;
    }

    public IEnumerator AnimateCounter()
    {
        CounterAnimation(true);

        float abortCounter = 0;
        // Speed is set so the whole gap is covered in durationCounter seconds, e.g. 0 to 100 over
        // 2 s moves 50 per second.
        float counterSpeed = Mathf.Abs(curValue - endValue) / durationCounter;
        // abortCounter caps the loop at durationCounter seconds, however the steps land.
        while (!Mathf.Approximately(curValue, endValue) && abortCounter < durationCounter)
        {
            UpdateValue(Mathf.MoveTowards(curValue, endValue, counterSpeed * Time.deltaTime));
            abortCounter += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact target, since the loop can end short of it.
        UpdateValue(endValue);

        CounterAnimation(false);

        // Cleared so StopCounterCoroutine does not try to stop a finished coroutine.
        counterOn = null;
    }

    public void CounterAnimation(bool turnOn)
    {
        if (animCounter != null)
        {
            animCounter.SetBool("counterActive", turnOn);
        }

        // counterSFX keeps the flag from the latest StartCounter, so the stop call matches the
        // start.
        if (counterSFX && sfxCounter != null)
        {
            if (turnOn)
            {
                sfxCounter.PlaySound();
            }
            else
            {
                sfxCounter.StopSound();
            }
        }
    }

    public void StopCounterCoroutine()
    {
        if (counterOn != null)
        {
            StopCoroutine(counterOn);
            counterOn = null;

            CounterAnimation(false);

            UpdateValue(endValue);
        }
    }
}
