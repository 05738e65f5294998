/*
 * Draws a counter as an image fill plus an optional number, reusing the base counter's animation,
 * which calls the overridden UpdateValue each frame. The fill is the current value divided by a
 * stored maximum, so the maximum must be set before values are pushed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A counter shown as a filled bar (energy, health, captain level stats, microbe power).
/// </summary>
public class ScCounterBar : ScCounter
{
    [SerializeField] private Image barFill;

    private float maxValue;

    public void SetUpCounterBar(float startValue, float newMaxValue)
    {
        StopCounterCoroutine();

        maxValue = newMaxValue;
        endValue = startValue;
        UpdateValue(startValue);
    }

    public override void UpdateValue(float newValue)
    {
        curValue = newValue;
        // For example, value 30 with maximum 120 gives a fill of 0.25.
        barFill.fillAmount = curValue / maxValue;

        // The number text is optional for a bar, so a bar with no text only moves its fill.
        if (counterText != null)
        {
            counterText.text = Mathf.RoundToInt(curValue).ToString();
        }
    }

    public void UpdateBarCounterByStat(ScStatBase stat, bool animate)
    {
        // The maximum is set before the counter starts, so every animated frame uses the new
        // maximum.
        maxValue = stat.maxValue;

        if (animate)
        {
            StartCounter(stat.baseValue, false);
        }
        else
        {
            // A running animation is stopped first so it cannot overwrite this value on its next
            // frame.
            StopCounterCoroutine();
            endValue = stat.baseValue;
            UpdateValue(stat.baseValue);
        }
    }

    public void SetCustomSpriteForFill(Sprite fillSprite)
    {
        barFill.sprite = fillSprite;
    }
}
