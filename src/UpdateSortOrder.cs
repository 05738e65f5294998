using UnityEngine;

/* Attach to parent object of sprite with a particle system to change rendering order in the layer from sorting layers 
 */
[ExecuteInEditMode]
public class UpdateSortOrder : MonoBehaviour
{
    // the custom layer we should target for sorting
    public PickLayer layerToSet;

    // list of sorting layers
    public enum PickLayer
    {
        /// <summary>
        /// Default is the first enum value, so new components start with it selected.
        /// </summary>
        Default,
        ForegroundObjs,
        MidGroundObjs_NS,
    };
}
