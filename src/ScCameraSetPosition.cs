/*
 * Moves this object straight to a given position, without easing.
 */
using UnityEngine;

public class ScCameraSetPosition : MonoBehaviour
{
    public void SnapToPlayerPosition(Vector3 position)
    {
        transform.position = position;
    }
}
