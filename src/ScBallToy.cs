/*
 * Each frame after movement, re-sorts the ball by its height and moves its shadow onto the ball.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScBallToy : MonoBehaviour
{
    [SerializeField]
    private SortingGroup ballSortGroup;
    [SerializeField]
    private GameObject ballObj;
    [SerializeField]
    private GameObject ballShadow;

    private void LateUpdate()
    {
        // A y of 1.234 gives order -123, so balls lower on screen draw in front.
        ballSortGroup.sortingOrder = Mathf.RoundToInt(ballObj.transform.position.y * 100f) * -1;
        ballShadow.transform.position = ballObj.transform.position;
    }
}
