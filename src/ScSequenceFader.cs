/*
 * Fades a sprite, mirrored onto an optional light sprite, and a canvas group between transparent
 * and opaque. Awake snaps both to startAlpha. ForceFadeUp fades to alpha 0 and ForceFadeDown to
 * alpha 1, each running the sprite fade and then the canvas fade in sequence. Every fade moves at
 * a constant rate over fadeDuration and snaps to the target at the end.
 */
using System.Collections;
using UnityEngine;

public class ScSequenceFader : MonoBehaviour
{
    [Header("USED FOR WORLD OBJECT FADES")]
    [SerializeField] private SpriteRenderer spriteRendererFader = null;
    [SerializeField] private SpriteRenderer spriteLightFader = null;
    [Header("USED FOR CANVAS FADES")]
    [SerializeField] private CanvasGroup imageFader = null;
    [Range(0f, 1f)]
    [SerializeField] private int startAlpha = 1;
    [SerializeField] private float fadeDuration = 1f;

    
    

    public void Awake()
    {
        if (spriteRendererFader != null)
        {
            // Only a mismatch is corrected, and the light sprite receives the main sprite's full
            // color, not just its alpha.
            if (spriteRendererFader.color.a != startAlpha)
            {
                Color startingColor = spriteRendererFader.color;
                startingColor.a = startAlpha;
                spriteRendererFader.color = startingColor;

                AdjustSpriteLight(startingColor);
            }
        }

        if (imageFader != null)
        {
            if (imageFader.alpha != startAlpha)
            {
                imageFader.alpha = startAlpha;
            }
        }
    }
    public IEnumerator ForceFadeUp()
    {
        if (spriteRendererFader != null)
        {
            // Yielding on StartCoroutine waits for the fade to finish, so a caller yielding on
            // ForceFadeUp resumes only once both fades are done.
            yield return StartCoroutine(FadeTilemapSprite(0f));
        }
        if (imageFader != null)
        {
            yield return StartCoroutine(FadeTilemapImage(0));
        }

        if (spriteRendererFader == null && imageFader == null)
        {
            Debug.LogWarning("No sprite renderer or image component is assigned in the ScCinematicFader script on this game object: " + this.gameObject.name);
        }
    }
    public IEnumerator ForceFadeDown()
    {
        if (spriteRendererFader != null)
        {
            yield return StartCoroutine(FadeTilemapSprite(1f));
        }
        if (imageFader != null)
        {
            yield return StartCoroutine(FadeTilemapImage(1));
        }

        if (spriteRendererFader == null && imageFader == null)
        {
            Debug.LogWarning("No sprite renderer or image component is assigned in the ScCinematicFader script on this game object: " + this.gameObject.name);
        }
    }
    public IEnumerator FadeTilemapSprite(float alphaValue)
    {
        float abortCounter = 0f;

        // The speed is chosen so the whole distance takes fadeDuration seconds; for example, from
        // alpha 1 to 0 with a duration of 2, that is 0.5 per second.
        float fadeSpeed = Mathf.Abs(spriteRendererFader.color.a - alphaValue) / fadeDuration;

        // The counter ends the loop after fadeDuration seconds even if the alpha has not
        // converged, and the snap below then sets it exactly. With a fadeDuration of zero the loop
        // is skipped entirely and the alpha is set directly.
        while (!Mathf.Approximately(spriteRendererFader.color.a, alphaValue) && abortCounter < fadeDuration)
        {
            Color newColor = spriteRendererFader.color;
            newColor.a = Mathf.MoveTowards(spriteRendererFader.color.a, alphaValue, fadeSpeed * Time.deltaTime);
            spriteRendererFader.color = newColor;

            AdjustSpriteLight(newColor);

            abortCounter += Time.deltaTime;
            yield return null;
        }

        if (spriteRendererFader.color.a != alphaValue)
        {
            Color newColor = spriteRendererFader.color;
            newColor.a = alphaValue;
            spriteRendererFader.color = newColor;

            AdjustSpriteLight(newColor);
        }
    }
    public void AdjustSpriteLight(Color newColor)
    {
        if (spriteLightFader != null)
        {
            spriteLightFader.color = newColor;
        }
    }
    public IEnumerator FadeTilemapImage(int alphaValue)
    {
        float abortCounter = 0f;
        // The canvas group blocks raycasts while it fades, whatever the target alpha, and is set
        // back to false only once the fade ends.
        imageFader.blocksRaycasts = true;

        float fadeSpeed = Mathf.Abs(imageFader.alpha - alphaValue) / fadeDuration;

        while (!Mathf.Approximately(imageFader.alpha, alphaValue) && abortCounter < fadeDuration)
        {
            imageFader.alpha = Mathf.MoveTowards(imageFader.alpha, alphaValue, fadeSpeed * Time.deltaTime);

            abortCounter += Time.deltaTime;
            yield return null;
        }

        if (imageFader.alpha != alphaValue)
        {
            imageFader.alpha = alphaValue;
        }

        imageFader.blocksRaycasts = false;
    }
}
