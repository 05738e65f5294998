/*
 * Handles an enemy's reaction to hits. It gates damage with a timed immunity window, pushes the
 * body along the dominant axis of the incoming velocity and flashes the sprites.
 * ScEnemyBhvr.HitEnemy calls CanBeDamagedSetImmunity and then Knockback. The death variant of the
 * knockback ends by calling EnemyDead on the behaviour. Only one knockback coroutine runs at a
 * time.
 */
using System.Collections;
using UnityEngine;

public class ScEnemyDamageHandler : MonoBehaviour
{
    /// <summary>
    /// Seconds the enemy stays immune after an accepted hit.
    /// </summary>
    [SerializeField] float immunityTimer;
    [SerializeField] private ScEnemyMotion enemyMotion;
    [SerializeField] private ScEnemyBhvr enemyBhvr;
    [SerializeField] private SpriteRenderer[] sprites;
    [SerializeField] private ScSoundData sfxHitReact;
    [SerializeField] private bool ignoreKnockbacks;

    private Vector3 hitOffset = new Vector3(0, .5f, 0);
    private Vector3 knockbackForce = new Vector3(0f, 0f, 0f);
    private Color whiteFlash = new Color(10f, 10, 10, 1f);
    private Color redFlash = new Color(3f, 0, 0, 1f);
    private Color transparent = new Color(0f, 0f, 0f, 0f);
    private Color defaultColor = new Color(1f, 1f, 1f, 1f);
    private Rigidbody2D rb;
    private Transform thisTransform;
    private bool isImmune;
    private float immunityRunningTime;
    private Coroutine knockbackCoroutine;

    private void Awake()
    {
        thisTransform = transform;
        rb = thisTransform.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Counts the immunity window; when it elapses, the timer resets and the enemy can be damaged
    /// again.
    /// </summary>
    void Update()
    {
        if (isImmune)
        {
            immunityRunningTime += Time.deltaTime;

            if (immunityRunningTime >= immunityTimer)
            {
                immunityRunningTime = 0;
                isImmune = false;
            }
        }
    }
    /// <summary>
    /// Returns whether a hit may land and sets immunity in the same call. A call during immunity
    /// returns false without restarting the timer, so the window still ends on schedule.
    /// </summary>
    public bool CanBeDamagedSetImmunity()
    {
        bool canBeDamaged = !isImmune;
        isImmune = true;
        return canBeDamaged;
    }
    /// <summary>
    /// Cancels any running knockback and clears its velocity, so pushes do not stack. The push is a
    /// unit vector on the dominant axis of velocity, with ties going to x. For example, velocity
    /// (-3, 2) gives (-1, 0), which is then scaled by force.
    /// </summary>
    public void Knockback(Vector3 velocity, float force, bool withDeath)
    {
        if(knockbackCoroutine != null)
        {
            StopCoroutine(knockbackCoroutine);
            rb.velocity = Vector3.zero;
        }
        IsHit(true);
        if (Mathf.Abs(velocity.x) >= Mathf.Abs(velocity.y))
        {
            if(velocity.x >= 0)
            {
                knockbackForce.x = 1f;
                knockbackForce.y = 0f;
            }
            else
            {
                knockbackForce.x = -1f;
                knockbackForce.y = 0f;
            }
        }
        else
        {
            if(velocity.y >= 0)
            {
                knockbackForce.x = 0;
                knockbackForce.y = 1f;
            }
            else
            {
                knockbackForce.x = 0;
                knockbackForce.y = -1f;
            }
        }
        knockbackForce *= force;
        if (withDeath)
        {
            knockbackCoroutine = StartCoroutine(DeathKnockback(knockbackForce));
        }
        else
        {
            knockbackCoroutine = StartCoroutine(BasicKnockback(knockbackForce));
        }      
    }
    /// <summary>
    /// Plays the hit sound and applies the impulse unless knockbacks are ignored. It then flashes
    /// white and red for 0.1 s each, stops the body and restores the sprite colours.
    /// </summary>
    public IEnumerator BasicKnockback(Vector3 force)
    {
        if (sfxHitReact != null)
        {
            sfxHitReact.PlaySound();
        }

        if (!ignoreKnockbacks)
        {
            rb.AddRelativeForce(force, ForceMode2D.Impulse);
        }
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.color = whiteFlash;
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.color = redFlash;
        }

        yield return new WaitForSeconds(0.1f);

        IsHit(false);
        rb.velocity = Vector3.zero;
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.color = defaultColor;
        }
        knockbackCoroutine = null;
    }
    /// <summary>
    /// Applies the same push and white flash as a normal hit. After stopping the body it waits a
    /// further 0.2 s and then starts the death sequence; sprite colours are not restored.
    /// </summary>
    private IEnumerator DeathKnockback(Vector3 force)
    {
        if (sfxHitReact != null)
        {
            sfxHitReact.PlaySound();
        }

        if (!ignoreKnockbacks)
        {
            rb.AddRelativeForce(force, ForceMode2D.Impulse);
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.color = whiteFlash;
        }

        yield return new WaitForSeconds(0.1f);

        IsHit(false);
        rb.velocity = Vector3.zero;

        yield return new WaitForSeconds(0.2f);
        knockbackCoroutine = null;
        enemyBhvr.EnemyDead();
    }
    /// <summary>
    /// Copies the hit flag to the motion component for the length of the knockback.
    /// </summary>
    void IsHit(bool isHit)
    {
        enemyMotion.isHit = isHit;
    }
}
