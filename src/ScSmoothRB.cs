/*
 * Smooths a physics-moved object on screen. The position is recorded at each fixed step, and each
 * frame the render position is interpolated between that and the current position. A separate body
 * transform is moved there, and sorting order is set from the sort group's height.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ScSmoothRB : MonoBehaviour
{
    [SerializeField] protected Transform bodyToOffset;
    [SerializeField] protected UnityEngine.Rendering.SortingGroup sortGroup;

    protected Vector3 renderPos;
    protected Vector3 previousPos;
    protected Transform thisTransform;
    protected Transform sortTransform;

    void Awake()
    {
        thisTransform = transform;
        sortTransform = sortGroup.transform;
    }

    // Update is called once per frame
    void Update()
    {
        InterpolateRenderPosition();
        ApplyOffset();
    }

    void FixedUpdate()
    {
        previousPos = thisTransform.position;
    }

    void  InterpolateRenderPosition()
    {
        // Gives the fraction of the fixed step that has passed. For example, a time of 1.03, fixed
        // time of 1.02 and step of 0.02 give 0.5, or halfway.
        float interpolatedT = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
        renderPos = Vector3.Lerp(previousPos, thisTransform.position, interpolatedT);
    }

    protected virtual void ApplyOffset()
    {
        bodyToOffset.position = renderPos;
        sortGroup.sortingOrder = Mathf.RoundToInt(sortTransform.position.y * 100) * -1;
    }

}
