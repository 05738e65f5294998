/*
 * Drives a DNA progress bar with two fills: the DNA fill shows progress, while the void fill and a
 * divider mark how much DNA is still out of reach. SetUpDNABar resets both. StartDNACounterSetup
 * animates the void down to reveal the required amount, and StartDNACounter animates the DNA fill
 * toward each new total through a coroutine that any newer call replaces. Fill amounts are values
 * divided by maxValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScMiniGameDNABar : MonoBehaviour
{
    [SerializeField] private int maxDNAValue;
    [SerializeField] private Image dnaFill;
    [SerializeField] private Image voidFill;
    [SerializeField] private RectTransform dividerTransform;
    [SerializeField] private float durationCounter;
    [SerializeField] private float introCounter;

    [SerializeField] private Animator animCounter;

    [SerializeField] private Sprite colorGood;
    [SerializeField] private Sprite colorNeutral;
    [SerializeField] private Sprite colorBad;
    [SerializeField] private Sprite colorWild;

    [SerializeField] private ScSoundData sfxCounter;
    [SerializeField] private ScSoundData sfxVoidCounter;
    [SerializeField] private ScSoundData sfxCompleteBar;





    private float maxValue;

    public float curValue;
    private float endValue;

    private Coroutine counterOn;

    private float voidEndValue;
    private float voidCurValue;
    private Coroutine voidCounterOn;

    public void SetUpDNABar(MicrobeType microbeType)
    {
        maxValue = maxDNAValue;

        voidFill.fillAmount = 1;

        switch (microbeType)
        {
            case MicrobeType.Good:
                dnaFill.sprite = colorGood;
                break;
            case MicrobeType.Bad:
                dnaFill.sprite = colorBad;
                break;
            case MicrobeType.Neutral:
                dnaFill.sprite = colorNeutral;
                break;
            case MicrobeType.Wild:
                dnaFill.sprite = colorWild;
                break;
            default:
                dnaFill.sprite = colorGood;
                break;
        }

        // -5 is where UpdateVoidValue places the divider when the void equals maxValue: (0 - 25) *
        // 0.2.
        dividerTransform.anchoredPosition = new Vector2(-5f, 0);


        UpdateValue(0);
    }

    public void StartDNACounterSetup(float startingValue, float amountRequired)
    {
        voidCurValue = maxValue;
        // The void ends at whatever lies beyond the requirement. Example: a maxValue of 100 with
        // 60 required leaves the void at 40.
        voidEndValue = maxValue - amountRequired;

        voidCounterOn = StartCoroutine(AnimateVoidBar());
    }


    public void UpdateValue(float newValue)
    {
        curValue = newValue;
        dnaFill.fillAmount = curValue / maxValue;       
    }

    public void StartDNACounter(float newValue)
    {
        // Stopping first snaps the bar to the previous target before endValue is overwritten. In
        // the other order, a running count would jump straight to the new value and the animation
        // would have nothing to cover.
        StopDNACounterCoroutine();

        endValue = newValue;

        counterOn = StartCoroutine(AnimateCounter());
    }

    public IEnumerator AnimateCounter()
    {
        CounterAnimation(true);

        float abortCounter = 0;
        // The speed is chosen so the whole gap closes in durationCounter seconds. The abort timer
        // ends the loop after that long anyway, and the value is then snapped to endValue.
        // Example: going from 10 to 30 with durationCounter 0.5 moves 40 per second.
        float counterSpeed = Mathf.Abs(curValue - endValue) / durationCounter;
        while (!Mathf.Approximately(curValue, endValue) && abortCounter < durationCounter)
        {
            curValue = Mathf.MoveTowards(curValue, endValue, counterSpeed * Time.deltaTime);
            UpdateValue(curValue);
            abortCounter += Time.deltaTime;
            yield return null;
        }

        UpdateValue(endValue);

        CounterAnimation(false);

        counterOn = null;
    }

    public void CounterAnimation(bool turnOn)
    {
        bool useAnim = turnOn;

        // A falling value never starts the counter animation or sound.
        if (endValue < curValue)
        {
            useAnim = false;
        }

        if (animCounter != null)
        {
            animCounter.SetBool("counterActive", useAnim);
        }

        if (sfxCounter != null)
        {
            if (useAnim)
            {
                sfxCounter.PlaySound();
            }
            else
            {
                sfxCounter.StopSound();
            }
        }
    }

    public void StopDNACounterCoroutine()
    {
        if (counterOn != null)
        {
            StopCoroutine(counterOn);
            counterOn = null;

            CounterAnimation(false);

            UpdateValue(endValue);
        }
    }

    public void DNABarFilled()
    {
        animCounter.SetTrigger("completedBar");
        sfxCompleteBar.PlaySound();
    }


    public IEnumerator AnimateVoidBar()
    {
        VoidCounterAnimation(true);

        float abortCounter = 0;
        // Uses the same timing as AnimateCounter, spread over introCounter seconds.
        float voidSpeed = Mathf.Abs(voidCurValue - voidEndValue) / introCounter;
        while (!Mathf.Approximately(voidCurValue, voidEndValue) && abortCounter < introCounter)
        {
            voidCurValue = Mathf.MoveTowards(voidCurValue, voidEndValue, voidSpeed * Time.deltaTime);
            UpdateVoidValue(voidCurValue);
            abortCounter += Time.deltaTime;
            yield return null;
        }

        UpdateVoidValue(voidEndValue);

        VoidCounterAnimation(false);

        voidCounterOn = null;
    }

    public void VoidCounterAnimation(bool turnOn)
    {
        if(animCounter != null)
        {
            animCounter.SetBool("counterActive", turnOn);
        }
        
        if(sfxVoidCounter != null)
        {
            if (turnOn)
            {
                sfxVoidCounter.PlaySound();
            }
            else
            {
                sfxVoidCounter.StopSound();
            }
        }
    }

    private void UpdateVoidValue(float newVoidValue)
    {
        voidCurValue = newVoidValue;
        voidFill.fillAmount = voidCurValue / maxValue;

        // The divider follows the void edge. Example: a maxValue of 100 and a void of 40 give (100
        // - 40 - 25) * 0.2 = 7.
        dividerTransform.anchoredPosition = new Vector2((maxValue - newVoidValue - 25f) * .2f, 0);
    }
}
