using UnityEngine;

public class ScLocationPlanetOrbit : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer planetOrbitSprite;
    [SerializeField]
    private Rigidbody2D rb;
    [SerializeField]
    private float startXPos;
    [SerializeField]
    private float endXPos;

    private bool planetMoving;

    private Transform thisTransform;
    private ScTime time;

    private float planetSpeed;
    private float xUnits;
    private float xMove;

    private void Start()
    {
        ScLocationSave saveData = ScGameManager.Instance.GetLocationManager().GetCurLocationSave();

        if (saveData.locationData.GetLocation() != Location.space)
        {
            planetOrbitSprite.sprite = saveData.locationData.GetLocationSpriteLarge();
            SetUpPlanetMovement();
        }
        else
        {
            planetOrbitSprite.sprite = null;
        }
    }

    /// <summary>
    /// Times here use a 1440-per-day clock. The moving span runs from NewDayTime to Bedtime across
    /// midnight: with NewDayTime 360 and Bedtime 60 it is 1440 - 360 + 60 = 1140. Speed is the x
    /// distance divided by that span.
    /// </summary>
    public void SetUpPlanetMovement()
    {
        thisTransform = this.gameObject.transform;
        time = ScGameManager.Instance.GetTimeManager();

        // get x distance and determine speed
        float dayTime = 1440 - time.NewDayTime + time.Bedtime;
        xUnits = Mathf.Abs(endXPos - startXPos);
        planetSpeed = xUnits / dayTime;

        // subtract the time it's been to know where to start and end the duration
        float curTime = time.GetRunningTime();
        float timeSinceStart = curTime - time.NewDayTime;

        // Early times are shifted forward by a full day so the elapsed time continues past
        // midnight.
        if (curTime < 120)
        {
            timeSinceStart += 1440;
        }

        if (startXPos < endXPos) // start on the left
        {
            xMove = 1; // move positive
        }
        else // start on the right, animate towards left
        {
            xMove = -1;
        }

        // The planet starts at the point of its path that matches the time already passed today.
        Vector3 curPos = new Vector3(startXPos + xMove * timeSinceStart * planetSpeed, thisTransform.position.y, thisTransform.position.z);
        thisTransform.position = curPos;

        planetMoving = true;

    }

    private void FixedUpdate()
    {
        if (planetMoving)
        {
            // start -x, end +x using (pathThatWasCompleted + x) / distanceHasToMove * max distance to determine position
            Vector3 curPos = new Vector3(thisTransform.position.x + (xMove * planetSpeed * Time.deltaTime), thisTransform.position.y, thisTransform.position.z);
            rb.MovePosition(curPos);
        }
    }

    
}
