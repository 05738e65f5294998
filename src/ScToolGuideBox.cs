/*
 * One guide box that shows when the requested area is at least its minimum width and height, and
 * is hidden otherwise. When turned off, a successful watering keeps it active to show a water
 * effect in place of its sprite. TurnOnBoxIfInRange hides that effect again when the box is next
 * shown.
 */
using UnityEngine;

public class ScToolGuideBox : MonoBehaviour
{
    [SerializeField] int minWidth;
    [SerializeField] int minHeight;
    [SerializeField] SpriteRenderer spriteRender;
    [SerializeField] GameObject waterVFX;
    [SerializeField] UnityEngine.Rendering.SortingGroup sortGroup;

    #region Data Setter
    public bool IsBoxActive()
    {
        return gameObject.activeSelf;
    }

    public void TurnOnBoxIfInRange(int width, int height)
    {
        if (width >= minWidth && height >= minHeight)
        {
            transform.eulerAngles = Vector3.zero;
            // Lower boxes draw in front. For example, y = 2.3 gives (1.8 × 100) × -1 = -180.
            sortGroup.sortingOrder = Mathf.RoundToInt((transform.position.y - .5f) * 100) * -1;
            waterVFX.SetActive(false);
            gameObject.SetActive(true);

            // A 1 by 1 request keeps the box active for position queries but hides its sprite.
            if (width == 1 && height == 1)
            {
                spriteRender.enabled = false;
            }
            else
            {
                spriteRender.enabled = true;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void TurnOffBox(Tools toolVFXToPlay, bool waterSuccess)
    {
        if (toolVFXToPlay == Tools.WateringPack && waterSuccess)
        {
            // The object stays active, so IsBoxActive still reports true while the water effect
            // shows.
            PlayWaterVFX();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void PlayWaterVFX()
    {
        waterVFX.SetActive(true);
        spriteRender.enabled = false;
    }

    public void TurnOffGuideBox()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
