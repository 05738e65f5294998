using UnityEngine;

public class ScNPCPathVisual : MonoBehaviour
{
    [SerializeField] private Color debugColor = Color.blue;
    [SerializeField] public ScWalkDayData walkDayData = default;
    [SerializeField] public int walkPathNumber = default;

    /// <summary>
    /// Children are drawn in sibling order and joined by lines. The first line runs from child 0 to
    /// itself.
    /// </summary>
    private void OnDrawGizmos()
    {
        // See if there are any children to start off from. If not, no point in drawing.
        if (transform.childCount > 0)
        {
            Vector3 prevPosition = transform.GetChild(0).position;


            foreach (Transform child in transform)
            {
                Gizmos.color = debugColor;
                Gizmos.DrawSphere(child.position, 0.2f);
                Gizmos.DrawIcon(child.position, "CharacterLineUp_101", true);
                Gizmos.DrawLine(prevPosition, child.position);
                prevPosition = child.position;
            }
        }
    }
}
