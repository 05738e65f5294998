/*
 * A serializable holder of one Vector3 array of active area vectors.
 */
using UnityEngine;

[System.Serializable]
public class ScBuildingAreaLayout
{
    public Vector3[] activeAreas;
}
