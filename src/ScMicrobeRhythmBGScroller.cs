/*
 * Moves a background by speedX and speedY units per second and sets each axis back to zero once
 * its distance from zero reaches the grid size, so a pattern that repeats every grid cell loops
 * without a seam. On every enable it goes back to startingPos.
 */
using UnityEngine;

public class ScMicrobeRhythmBGScroller : MonoBehaviour
{
    public Vector3 startingPos;
    public float speedX;
    public float speedY;
    public Vector2 gridSizeInUnits;

    private void OnEnable()
    {
        transform.localPosition = startingPos;
    }

    private void Update()
    {
        transform.localPosition += new Vector3(speedX * Time.deltaTime, speedY * Time.deltaTime, 0);
        // With a grid x of 2 and speedX of -1, x reaches -2 after two seconds and is set back to
        // 0. A reset on either axis also sets z to 0.
        if (Mathf.Abs(transform.localPosition.x) >= gridSizeInUnits.x)
        {
            transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
        }
        if (Mathf.Abs(transform.localPosition.y) >= gridSizeInUnits.y)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
        }
    }
}
