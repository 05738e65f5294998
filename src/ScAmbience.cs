using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the day/night look: camera background colour, an optional background fader and every
/// registered auto light. A change of state either snaps at once or, on an exact transition hour,
/// fades over duration.
/// </summary>
public class ScAmbience : MonoBehaviour
{
    [Header("Military hours only.")]
    [SerializeField] private Camera lightsCam;

    [SerializeField] private Color cameraNightColor;
    [SerializeField] private Color cameraDayColor;

    [SerializeField] private int ambienceTransDay; // We want these values in military hours, and the 24 hour days will give us that time, so set it for military and we'll convert it to seconds.
    [SerializeField] private int ambienceTransNight;

    [SerializeField] private float duration;

    [SerializeField] private ScNPCTextSpecial firstNightSpecialText;

    [SerializeField] private ScTime timeManager;

    private bool isNight;
    private Color startingValue; // like translate
    private Color endingValue; // like destination
    private Color newColorValue; // like current location
    private bool subscribeToTime;
    private Coroutine fadeCoroutine;

    private AmbientState curAmbientState;
    private bool notificationsOn;
    private  ScBackgroundFader backgroundFader;

    private List<ScLightAutoSwitch> autoLights = new List<ScLightAutoSwitch>();

    /// <summary>
    /// The hour setting times 60 is compared directly with ScTime timestamps. For example, a day
    /// value of 6 gives 360 and a night value of 18 gives 1080.
    /// </summary>
    private float AmbienceDayTime { get { return ambienceTransDay * 60; } }
    private float AmbienceNightTime { get { return ambienceTransNight * 60; } }

    public bool IsAmbienceNight()
    {
        return isNight;
    }

    private void OnDisable()
    {
        CancelActiveCoroutines();
    }

    public void AddBackgroundToFade(ScBackgroundFader bkgdFade)
    {
        backgroundFader = bkgdFade;
        UpdateBackgroundFader(false);
    }

    public void RemoveBackgroundToFade()
    {
        backgroundFader = null;
    }

    public void UpdateAmbienceScene(AmbientState ambienceStateToSet, bool withNotifications)
    {
        notificationsOn = withNotifications;

        if (curAmbientState != ambienceStateToSet)
        {
            curAmbientState = ambienceStateToSet;

            // A change of state re-evaluates at the current time, so switching to DayOnly or
            // NightOnly applies at once.
            UpdateAmbienceByTime(timeManager.GetTime());
        }
        else //Otherwise if we have the same AmbientState, just make sure the bkdg is ok.
            UpdateBackgroundFader(false);
    }

    public void UpdateAmbienceByTime(float lastTimeStamp)
    {
        // Float equality, so this is true only on the exact transition tick. Only that tick fades
        // and posts notifications; any other time snaps straight to the state.
        bool exactHour = lastTimeStamp == AmbienceDayTime || lastTimeStamp == AmbienceNightTime;

        switch (curAmbientState)
        {
            case AmbientState.DayOnly:
                SetDayAmbience(false, true);
                break;
            case AmbientState.NightOnly:
                SetNightAmbience(false, true);
                break;
            default:
                // Day is the half-open window [day, night). With 360 and 1080, a timestamp of 1079
                // is day and 1080 or 0 is night. If the day value is not below the night value, it
                // is always night.
                if (lastTimeStamp >= AmbienceDayTime && lastTimeStamp < AmbienceNightTime)
                {
                    SetDayAmbience(exactHour, false);
                }
                else
                {
                    SetNightAmbience(exactHour, false);
                }
                break;
        }
    }
    public void SetDayAmbience(bool exactHour, bool forceDay)
    {
        // Only a real change of state, or a forced one, restarts visuals and lights, so repeated
        // ticks don't restart a fade. The notification below still fires on an exact hour either
        // way.
        if(isNight || forceDay)
        {
            isNight = false;
            // Cancels first so an older fade or pause subscription can't keep writing the previous
            // colour.
            CancelActiveCoroutines();
            if (exactHour)
            {
                // isNight is already updated, so the fader and lights read the new state.
                Transition(isNight);
            }
            else
            {
                lightsCam.backgroundColor = cameraDayColor;
                UpdateBackgroundFader(false);
            }

            UpdateLights();
        }

        if (exactHour && notificationsOn)
        {
            ScNotificationManager.Instance.AddNotificationDay();
        }
    }

    public void SetNightAmbience(bool exactHour, bool forceNight)
    {
        if(!isNight || forceNight)
        {
            isNight = true;

            CancelActiveCoroutines();
            if (exactHour)
            {
                Transition(isNight);
            }
            else
            {
                lightsCam.backgroundColor = cameraNightColor;
                UpdateBackgroundFader(false);
            }

            UpdateLights();
        }

        if (exactHour && notificationsOn)
        {
            // The special dialogue is queued ahead of the night notification only until
            // FirstNightMessage reports true.
            if(ScPlayerStats.Instance.FirstNightMessage() == false)
            {
                ScNotificationManager.Instance.AddAvailableDialogue(firstNightSpecialText.GetDialogue(), firstNightSpecialText.GetNPCData(), true);
            }
            ScNotificationManager.Instance.AddNotificationNight();
        }
    }

    private void UpdateBackgroundFader(bool transition)
    {
        if (backgroundFader != null)
        {
            if(transition)
            {
                backgroundFader.StartFadeBackground(duration, isNight);
            }
            else
            {
                backgroundFader.SetBackgroundFader(isNight);
            }
            
        }
    }

    public void CancelActiveCoroutines()
    {
        if(fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }

        if (subscribeToTime)
        {
            UnsubscribeToPause();
        }
    }

    public void Transition(bool toNight)
    {
        // The fade starts from whatever colour is showing, so a fade interrupted midway continues
        // from there instead of jumping.
        startingValue = lightsCam.backgroundColor;
        newColorValue = startingValue;

        if (toNight)
        {
            endingValue = cameraNightColor;
        }
        else
        {
            endingValue = cameraDayColor;
        }

        // Subscribing transition to the timer coming off pause, so if we fade at 6am, and fading doesn't so if we son't do it til 7 pause, we just need to make sure we set it to fade at 7am when that happens.
        if (!subscribeToTime)
        {
            timeManager.TimePausedListeners += PauseTime;
            subscribeToTime = true;
        }

        fadeCoroutine = StartCoroutine(TransitionAmbience());

        UpdateBackgroundFader(true);
    }

    IEnumerator TransitionAmbience()
    {
        float timeElapsed = 0.0f; // Lerping < 1 will interpolate based on how much time has passed, if we have lerped < 1.0f interval 0.5f, than half the time has passed.

        //Run the while loop until the color is equal to the end color
        while (newColorValue != endingValue)
        {
            // Color.Lerp clamps t to 0..1, so the loop ends once timeElapsed reaches duration.
            // With a duration of 4, after 1 second the colour is a quarter of the way to
            // endingValue.
            newColorValue = Color.Lerp(startingValue, endingValue, timeElapsed / duration); //start, end, interval. This helps set the value to something we can interpolate from our current time stamp.
            timeElapsed += Time.deltaTime; // how much time has passed, helps us interpolate and  everytime we loop, we add the time that's passed since our last frame, increasing the timer variable, this is how we know how much time has passed.
            lightsCam.backgroundColor = newColorValue;
            yield return null;
        }

        fadeCoroutine = null;
        UnsubscribeToPause();
    }

    /// <summary>
    /// On pause, the fade stops and its reached colour becomes the new start. On resume, the
    /// coroutine restarts with timeElapsed at zero, so the remaining change takes a full duration
    /// again.
    /// </summary>
    public void PauseTime(bool paused)
    {
        if(paused)
        {
            if(fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
                fadeCoroutine = null;
                startingValue = newColorValue;
            }
        }
        else
        {
            if(fadeCoroutine == null)
            {
                fadeCoroutine = StartCoroutine(TransitionAmbience());
            }
        }
    }

    private void UnsubscribeToPause()
    {
        timeManager.TimePausedListeners -= PauseTime;
        subscribeToTime = false;
    }

    /** Every light in the game that has a day being different from a night needs to say "Register with the ambience" when on start, and add themselves to a list in the ambience script.
    *   Then next time the ambience switched, it can goes through the list and flip all the lights on and off, so each one doesn't have to register indepedently.
    **/
    public void AddLightToList(ScLightAutoSwitch lightToAdd)
    {
        autoLights.Add(lightToAdd);
    }

    public void RemoveLightFromList(ScLightAutoSwitch lightToRemove)
    {
        autoLights.Remove(lightToRemove);
    }

    /// <summary>
    /// Every registered light is told the current isNight, including on forced re-applies of the
    /// same state.
    /// </summary>
    public void UpdateLights()
    {
        for (int i = 0; i < autoLights.Count; i++)
        {
            autoLights[i].AutoLightChange(isNight);
        }
    }
}
