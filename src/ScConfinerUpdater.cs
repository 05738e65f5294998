/*
 * Feeds the Cinemachine confiner a working polygon copied from the current map boundary. When the
 * camera view is wider or taller than the map, the polygon is widened so the confiner can still
 * hold the view. UpdateConfiner sets or clears the boundary, and ResizeUpdate re-runs the fit.
 * Whenever the points change, the confiner's path cache is invalidated.
 */
using Cinemachine;
using UnityEngine;

public class ScConfinerUpdater : MonoBehaviour
{
    [SerializeField]
    private CinemachineConfiner cineConfine = null;
    [SerializeField]
    private PolygonCollider2D polygonCollider = null;
    [SerializeField]
    private ScWindowResize windowResizer = null;

    /// <summary>
    /// This is the map's own collider, kept as the source. polygonCollider is the copy the confiner
    /// actually uses.
    /// </summary>
    private PolygonCollider2D originalMapBoundary = null;

    /// <summary>
    /// Records whether the working polygon already matches the map, so repeated resizes can skip
    /// rewriting it.
    /// </summary>
    private bool isOriginalSize = false;

    public void UpdateConfiner(PolygonCollider2D collider)
    {
        // A null or destroyed collider turns the confiner off instead.
        if (collider)
        {
            originalMapBoundary = collider;

            if (!cineConfine.m_ConfineScreenEdges)
            {
                cineConfine.m_ConfineScreenEdges = true;
            }

            polygonCollider.points = collider.points;
            TryResizeCollider();
            // The cache is invalidated so Cinemachine rebuilds its path from the new points.
            cineConfine.InvalidatePathCache();
        }
        else
        {
            TurnOffConfiner();
        }
    }

    public void TurnOffConfiner()
    {
        originalMapBoundary = null;
        cineConfine.m_ConfineScreenEdges = false;
        cineConfine.InvalidatePathCache();
    }

    /// <summary>
    /// Example: a map 10 units wide in a 16-unit-wide view gives xChange = (16 - 10) / 2 = 3, which
    /// pushes the left and right edges out by 3 each. The boundary must have at least four points
    /// in the order top-left, bottom-left, bottom-right, top-right. The method returns true
    /// whenever the working points changed.
    /// </summary>
    private bool TryResizeCollider()
    {
        float xCameraUnits = windowResizer.GetCameraXUnits();
        float yCameraUnits = windowResizer.GetCameraYUnits();

        float xChange = 0;
        float yChange = 0;

        if (originalMapBoundary.bounds.extents.x * 2 < xCameraUnits)
        {
            xChange = (xCameraUnits - (originalMapBoundary.bounds.extents.x * 2)) / 2;
        }

        if(originalMapBoundary.bounds.extents.y * 2 < yCameraUnits)
        {
            yChange = (yCameraUnits - (originalMapBoundary.bounds.extents.y * 2)) / 2;
        }

        if(xChange > 0 || yChange > 0)
        {
            Vector2[] pointsArray = new Vector2[4];
            pointsArray[0] = new Vector2(originalMapBoundary.points[0].x - xChange, originalMapBoundary.points[0].y + yChange);
            pointsArray[1] = new Vector2(originalMapBoundary.points[1].x - xChange, originalMapBoundary.points[1].y - yChange);
            pointsArray[2] = new Vector2(originalMapBoundary.points[2].x + xChange, originalMapBoundary.points[2].y - yChange);
            pointsArray[3] = new Vector2(originalMapBoundary.points[3].x + xChange, originalMapBoundary.points[3].y + yChange);

            polygonCollider.SetPath(0, pointsArray);

            isOriginalSize = false;
            return true;
        }

        // Returning false when the polygon already matches the map lets ResizeUpdate skip
        // invalidating the cache.
        if (isOriginalSize)
        {
            return false;
        }

        polygonCollider.points = originalMapBoundary.points;
        isOriginalSize = true;
        return true;
    }

    public void ResizeUpdate()
    {
        // Runs only while confinement is on and a boundary is set.
        if(cineConfine.m_ConfineScreenEdges && originalMapBoundary != null)
        {
            if (TryResizeCollider())
            {
                cineConfine.InvalidatePathCache();
            }
        }
    }
}
