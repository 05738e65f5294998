/*
 * Supplies the map's boundary polygon, falling back to a PolygonCollider2D on this object when the
 * field is unassigned, and caching it.
 */
using UnityEngine;

public class ScMapBoundary : MonoBehaviour
{
    [SerializeField]    private PolygonCollider2D mapBoundary;

    public PolygonCollider2D GetMapBoundary()
    {
        if (mapBoundary == null)
        {
            Debug.LogWarning("K: Drag the polygon collider in the map boundary to the ScMapBoundary script field.");
            mapBoundary = GetComponent<PolygonCollider2D>();
        }

        return mapBoundary;
    }
}
