/*
 * Tracks when a Projectile-tagged collider is inside the hot zone by setting the scanner's
 * triggerZoneActive flag, which the radar game reads on each click. It also flashes the zone on a
 * hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScMiniGameRadarHotZoneTrigger : MonoBehaviour
{
    [SerializeField] private ScMiniGameRadarScanner scanner;
    [SerializeField] private SpriteRenderer zoneRenderer;

    [SerializeField] private Color hitColor;
    [SerializeField] private Color defaultColor;

    private Coroutine hitCoroutine;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Projectile")
        {
            scanner.triggerZoneActive = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Projectile")
        {
            scanner.triggerZoneActive = false;
        }
    }

    public void HitZone()
    {
        // A new hit cancels any flash still running, so the colours never overlap.
        if(hitCoroutine != null)
        {
            StopCoroutine(hitCoroutine);
        }

        hitCoroutine = StartCoroutine(HitZoneSequence());
    }

    public IEnumerator HitZoneSequence()
    {
        zoneRenderer.color = hitColor;
        // The hit colour lasts only until the end of the current frame.
        yield return new WaitForEndOfFrame();
        zoneRenderer.color = defaultColor;
    }

}
