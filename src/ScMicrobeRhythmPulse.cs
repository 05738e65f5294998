/*
 * Drives the shrinking ring of the rhythm minigame and grades each stop. Each round, the ring's
 * scale falls from startingScale at a speed rolled from the range. StopRadar, called from a click
 * or when the scale reaches zero, maps the current scale to a grade, calls the matching Hit method
 * on the main board and resets into a cooldown. After cooldownInSec the start animation is
 * triggered again, and scaling resumes only after RadarReadyToScale.
 */
using UnityEngine;

public class ScMicrobeRhythmPulse : MonoBehaviour
{
    [SerializeField] private Animator animPulse;
    [SerializeField] private Transform localPulseTransform;
    [SerializeField] private Transform startingScale;

    [SerializeField] private float cooldownInSec;

    [SerializeField] private SpriteRenderer circleRenderer;

    [SerializeField] private ScVFXLifetime vfxPulse;

    [SerializeField] private Color perfectColor;
    [SerializeField] private Color goodColor;
    [SerializeField] private Color regularColor;
    [SerializeField] private Color missColor;

    [SerializeField] private SpriteRenderer trackerSprite;
    [SerializeField] private ParticleSystem particleEffect;

    private ScMicrobeRhythmMain gameMain;

    private ScFloatRange speedRange;

    private bool gameActive;

    private float speed;
    private bool inCooldown;
    private float timePassed;

    /// <summary>
    /// Set by RadarReadyToScale and cleared on reset; until then the ring holds its starting scale.
    /// </summary>
    private bool radarReady;

    public void PrepPulse(ScFloatRange speedRangeToSet, ScMicrobeRhythmMain mainGame)
    {
        gameMain = mainGame;

        speedRange = speedRangeToSet;
        speed = speedRange.RandomFloat;

        timePassed = 0;
    }

    public void StartPulse()
    {
        gameActive = true;
        StartRadar();
    }

    public void StopPulse()
    {
        gameActive = false;
    }

    void Update()
    {
        if (gameActive)
        {
            if (inCooldown)
            {
                timePassed += Time.deltaTime;
                if (timePassed >= cooldownInSec)
                {
                    inCooldown = false;
                    timePassed = 0;

                    circleRenderer.enabled = true;

                    StartRadar();

                }
            }
            else
            {
                // Reaching zero without a click counts as a miss with hasHit false.
                if (localPulseTransform.localScale.x <= 0)
                {
                    StopRadar(false);
                }
                else
                {
                    if (radarReady)
                    {
                        ScaleRadar();
                    }
                }
            }
        }
    }

    public void StartRadar()
    {
        animPulse.SetTrigger("startPulse");
    }

    public void RadarReadyToScale()
    {
        radarReady = true;
    }

    public void ScaleRadar()
    {
        // Both axes shrink by the same amount per second, so the scale reaches zero after
        // startingScale.x / speed seconds.
        float passed = speed * Time.deltaTime;

        localPulseTransform.localScale -= new Vector3(passed, passed, 0);
    }

    public void StopRadar(bool hasHit)
    {
        // Calls made during a cooldown or after StopPulse are ignored, so each round is graded
        // only once.
        if (gameActive && !inCooldown)
        {
            // Bands are checked widest first around a perfect zone of 0.9 to 1.09. Example: scale
            // 1.2 lies inside the miss and regular limits but above 1.09, so it grades as good; a
            // scale of 0.6 is a regular hit.
            if (localPulseTransform.localScale.x > 1.45f || localPulseTransform.localScale.x < 0.53f)
            {
                particleEffect.gameObject.SetActive(false);
                trackerSprite.color = missColor;
                gameMain.HitMiss(hasHit);
            }
            else if (localPulseTransform.localScale.x > 1.27f || localPulseTransform.localScale.x < 0.72f)
            {
                particleEffect.gameObject.SetActive(false);
                trackerSprite.color = regularColor;
                gameMain.HitRegular();
            }
            else if (localPulseTransform.localScale.x > 1.09f || localPulseTransform.localScale.x < 0.9f)
            {
                particleEffect.gameObject.SetActive(false);
                trackerSprite.color = goodColor;
                gameMain.HitGood();
            }
            else
            {
                trackerSprite.color = perfectColor;
                particleEffect.gameObject.SetActive(true);
                gameMain.HitPerfect();
            }


            vfxPulse.transform.localScale = localPulseTransform.localScale;

            vfxPulse.StartVFX();

            ResetController();
        }
    }

    
    /// <summary>
    /// Rerolls the speed, so each round can shrink at a different rate. It also hides the circle
    /// until the cooldown ends.
    /// </summary>
    private void ResetController()
    {
        inCooldown = true;
        radarReady = false;
        speed = speedRange.RandomFloat;
        localPulseTransform.localScale = startingScale.localScale;
        circleRenderer.enabled = false;
    }

}
