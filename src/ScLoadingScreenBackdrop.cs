/*
 * Shows or hides the loading screen's night backdrop each time it is enabled. It sets the sprite
 * to full white or fully transparent based on the ambience controller, which is fetched once in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScLoadingScreenBackdrop : MonoBehaviour
{
    [SerializeField] private SpriteRenderer nightBkgrd;
    private ScAmbience ambience;

    Color alphaZero = new Color(0, 0, 0, 0);
    Color fullAlpha = new Color(1, 1, 1, 1);

    private void Awake()
    {
        ambience = ScGameManager.Instance.GetAmbienceController();
    }

    private void OnEnable()
    {
        if (ambience.IsAmbienceNight())
        {
            nightBkgrd.color = fullAlpha;
        }
        else
        {
            nightBkgrd.color = alphaZero;
        }
    }
}
