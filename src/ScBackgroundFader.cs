using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades a sprite between fully transparent (day) and fully opaque (night). It registers with the
/// ambience controller in Start and deregisters in OnDisable.
/// </summary>
public class ScBackgroundFader : MonoBehaviour
{
    //We'll want to transition between two backgrounds
    [SerializeField] private SpriteRenderer spacebkgToFade;

    private Color zeroAlpha = new Color(1.0f, 1.0f, 1.0f, 0.0f); //We will want to trade the background alphas back and forth, and keep them cached here.
    private Color fullAlpha = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private float fadeDuration; //to know how long it takes to fade.

    private ScAmbience ambience;

    private Color startAlpha;
    private Color endAlpha;
    private Color newColorValue;
    private Coroutine fadeCoroutine;

    private void OnDisable()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }

        ambience.RemoveBackgroundToFade();
    }

    void Start()
    {
        ambience = ScGameManager.Instance.GetAmbienceController();
        // Registering makes the ambience snap this sprite to the current state immediately.
        ambience.AddBackgroundToFade(this);
    }

    //Instant transition
    public void SetBackgroundFader(bool isNight)
    {
        if(isNight)
        {
            spacebkgToFade.color = fullAlpha;
        }
        else
        {
            spacebkgToFade.color = zeroAlpha;
        }
    }

    public void StartFadeBackground(float duration, bool fadeToNight)
    {
        fadeDuration = duration;

        if (fadeToNight)
        {
            startAlpha = zeroAlpha;
            endAlpha = fullAlpha;
        }
        else
        {
            startAlpha = fullAlpha;
            endAlpha = zeroAlpha;
        }

        // The fade always begins from the fixed start alpha for its direction, not from the
        // sprite's current colour.
        fadeCoroutine = StartCoroutine(FadeBackground());
    }

    //Fades the background alpha over the fade duration.
    IEnumerator FadeBackground()
    {
        float timeElapsed = 0.0f; // Lerping < 1 will interpolate based on how much time has passed, if we have lerped < 1.0f interval 0.5f, than half the time has passed.

        newColorValue = startAlpha;

        // Two alphas, one is an end destination, and the other acts like where we are currently, we will just lerp back and forth based on how light/dark we went before.
        while (newColorValue != endAlpha)
        {
            // Lerp clamps t, so the loop ends after fadeDuration. With a duration of 4, fading to
            // night, after 1 second the alpha is 0.25.
            newColorValue = Color.Lerp(startAlpha, endAlpha, timeElapsed / fadeDuration); //start, end, interval. This helps set the value to something we can interpolate from our current time stamp.
            timeElapsed += Time.deltaTime; // how much time has passed, helps us interpolate and  everytime we loop, we add the time that's passed since our last frame, increasing the timer variable, this is how we know how much time has passed.
            spacebkgToFade.color = newColorValue; 
            yield return null;
        }

        fadeCoroutine = null;
    }


}
