/*
 * Serializable list of positions, exposed as set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ScBuildingActiveArea
{
    [SerializeField] Vector3[] activeAreas = null;

    public Vector3[] GetActiveAreas()
    {
        return activeAreas;
    }
}
