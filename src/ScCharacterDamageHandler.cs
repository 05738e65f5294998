/*
 * Runs a character's hit reaction. A caller first asks CanBeDamagedSetImmunity whether the damage
 * lands, which also starts an immunity window, and then calls Knockback. Knockback snaps the
 * attack direction to one of four axes, scales it by force and starts a coroutine that pushes the
 * body with an impulse and flashes the sprites. While that coroutine runs, the character's isHit
 * flag pauses its own movement. Update counts down the immunity window, and the non-lethal
 * knockback keeps blinking the sprites until the window ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScCharacterDamageHandler : MonoBehaviour
{
    /// <summary>
    /// Length of the immunity window, in seconds.
    /// </summary>
    [SerializeField] private float immunityTimer;
    [SerializeField] private ScCharacter characterController;
    [SerializeField] private SpriteRenderer[] sprites;
    [SerializeField] private ScSoundData sfxHitReact;

    private Rigidbody2D rb;
    private Transform thisTransform;
    private Vector3 knockbackForce= new Vector3(0,0,0);
    /// <summary>
    /// whiteFlash uses components of 10, well above the usual 0 to 1 colour range.
    /// </summary>
    private Color whiteFlash = new Color(10,10,10,1);
    private Color redFlash = new Color(3, 0, 0, 1);
    private Color transparent = new Color(0, 0, 0, 0);
    private Color defaultColor = new Color(1, 1, 1, 1);
    private bool isImmune=false;
    private float immunityRunningTime;

    private Coroutine knockbackCoroutine;

    private void Awake()
    {
        thisTransform = transform;
        rb = thisTransform.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isImmune)
        {
            immunityRunningTime += Time.deltaTime;
            if(immunityRunningTime>= immunityTimer)
            {
                immunityRunningTime = 0;
                isImmune = false;
            }
        }
    }

    /// <summary>
    /// Returns true only when not already immune, and always sets immunity. The first call starts
    /// the window and later calls inside it return false. A later call does not restart the running
    /// time.
    /// </summary>
    public bool CanBeDamagedSetImmunity()
    {
        bool damagable = !isImmune;
        isImmune = true;
        return damagable;
    }

    public void Knockback(Vector3 directionOfAttack, float force, bool withDeath)
    {
        // A running knockback is stopped and its velocity cleared, so two impulses never stack.
        if(knockbackCoroutine != null)
        {
            StopCoroutine(knockbackCoroutine);
            rb.velocity = Vector3.zero;
        }
        IsHit(true);
        //If true, direction of attack is prominent in the x direction
        if (Mathf.Abs(directionOfAttack.x)>= Mathf.Abs(directionOfAttack.y))
        {
            if (directionOfAttack.x>=0)
            {
                knockbackForce.x = 1;
                knockbackForce.y = 0;
            } else
            {
                knockbackForce.x = -1;
                knockbackForce.y = 0;
            }
        //Else prominent in the y direction
        } else
        {
            if(directionOfAttack.y >=0)
            {
                knockbackForce.x = 0;
                knockbackForce.y = 1;
            }
             else 
            {
                knockbackForce.x = 0;
                knockbackForce.y = -1;
             }
        }
        knockbackForce = knockbackForce * force; 

        if(withDeath)
        {
            knockbackCoroutine = StartCoroutine(DeathKnockback(knockbackForce));
        } else
        {
            knockbackCoroutine = StartCoroutine(BasicKnockback(knockbackForce));
        }
       
    }

    public IEnumerator BasicKnockback(Vector3 force)
    {
        if (sfxHitReact != null)
        {
            sfxHitReact.PlaySound();
        }
        // AddRelativeForce applies the impulse in the body's local space, so it follows the body's
        // rotation.
        rb.AddRelativeForce(force, ForceMode2D.Impulse);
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
        // After 0.2 s the character can move again and any leftover velocity is cleared.
        IsHit(false);
        rb.velocity = Vector3.zero;
        // Blinks in 0.4 s cycles until Update clears isImmune. Each cycle ends on defaultColor, so
        // the sprites are visible when the loop exits.
        while (isImmune)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].material.color = transparent;
            }
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].material.color = defaultColor;
            }
            yield return new WaitForSeconds(0.2f);
        }
        // Cleared so the next Knockback does not try to stop a finished coroutine.
        knockbackCoroutine = null;
    }

    /// <summary>
    /// The lethal variant gives one white flash, restores the default colour and frees movement
    /// after 0.1 s, with no blinking. It keeps its handle for a further 0.5 s.
    /// </summary>
    private IEnumerator DeathKnockback(Vector3 force)
    {
        if (sfxHitReact != null)
        {
            sfxHitReact.PlaySound();
        }
        rb.AddRelativeForce(force, ForceMode2D.Impulse);
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.color = whiteFlash;
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.color = defaultColor;
        }
        IsHit(false);
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        knockbackCoroutine = null;
    }

    private void IsHit(bool isHit)
    {
        // This is the flag that ScCharacter.FixedUpdate reads before moving.
        characterController.isHit = isHit;
    }

}
