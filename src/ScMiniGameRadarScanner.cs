/*
 * Moves the radar scanner back and forth between two end transforms at a speed chosen by
 * difficulty. The hot zone trigger writes triggerZoneActive for the radar game to read.
 */
using UnityEngine;

public class ScMiniGameRadarScanner : MonoBehaviour
{

    [SerializeField] private Transform leftSide;
    [SerializeField] private Transform rightSide;

    [SerializeField] private float scannerSpeedLow;
    [SerializeField] private float scannerSpeedMedium;
    [SerializeField] private float scannerSpeedHigh;

    private float scannerSpeed;
    private bool goingRight;

    private Transform target;

    private bool scannerActive;

    [HideInInspector] public bool triggerZoneActive;

    // Update is called once per frame
    public void Update()
    {
        if (scannerActive)
        {
            // MoveTowards lands exactly on the target, so this equality check fires at each end.
            // The direction flip takes that frame, and movement resumes on the next.
            if (transform.position == target.position)
            {
                SetNewTarget();
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, target.position, scannerSpeed * Time.deltaTime);

        }

    }

    public void SetUpScanner(int difficulty)
    {
        scannerActive = false;
        // SetNewTarget flips direction; starting from the default of false, the first target is
        // the right side.
        SetNewTarget();

        switch (difficulty)
        {
            case 0:
                scannerSpeed = scannerSpeedLow;
                break;
            case 1:
                scannerSpeed = scannerSpeedMedium;
                break;
            // Any difficulty other than 0 or 1 uses the high speed.
            default:
                scannerSpeed = scannerSpeedHigh;
                break;
        }
    }

    public void StartScanner()
    {
        scannerActive = true;
    }

    public void SetNewTarget()
    {
        if (goingRight)
        {
            target = leftSide;
            goingRight = false;
        }
        else
        {
            target = rightSide;
            goingRight = true;
        }
    }

}
