/*
 * Places and toggles the radar minigame's hot zone, giving it a random height and a random x
 * position each time it is generated.
 */
using UnityEngine;

public class ScMiniGameRadarHotZone : MonoBehaviour
{
    [SerializeField] private ScFloatRange sizeRange;
    [SerializeField] private ScFloatRange xPosRange;

    [SerializeField] private ScMiniGameRadarHotZoneTrigger hotZone;

    public void TurnOffHotZone()
    {
        hotZone.gameObject.SetActive(false);
    }

    public void GenerateHotZone()
    {
        float size = sizeRange.RandomFloat;
        Vector3 localScaling = hotZone.transform.localScale;
        localScaling.y = size;
        hotZone.transform.localScale = localScaling;

        // The half-size inset keeps the whole zone inside xPosRange. Example: a range of 0 to 10
        // with size 2 gives an x between 1 and 9.
        float offset = size / 2;
        float xPos = Random.Range(xPosRange.minimumNum + offset, xPosRange.maxiumNum - offset);
        Vector3 position = hotZone.transform.position;
        position.x = xPos;
        hotZone.transform.position = position;

        hotZone.gameObject.SetActive(true);
    }

    public void HotZoneHit()
    {
        hotZone.HitZone();
    }
}
