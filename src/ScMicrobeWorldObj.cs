/*
 * A microbe in the world that the detector finds. On Start it picks a random collider radius and a
 * random hit distance from its ranges. Each scan calls SetDistanceAndDirection, which stores the
 * distance to the player and either Hit or the main direction from the player to the microbe. When
 * the detector tool stops, a Hit reports the find to the manager and destroys this object.
 */
using UnityEngine;

public class ScMicrobeWorldObj : ScInteractable
{
    [SerializeField] private ScFloatRange radiusRange;
    [SerializeField] private CircleCollider2D circleCollider;
    [SerializeField] private ScFloatRange detectRange;

    protected MicrobeResults microbeScanResult;

    private ScPlayerController playerController;
    private ScMicrobeManager microbeManager;
    private float hitDistance;
    private float distanceFromPlayer;

    public float GetDistanceFromPlayer()
    {
        return distanceFromPlayer;
    }

    void Start()
    {
        microbeManager = ScGameManager.Instance.GetMicrobeManager();
        // The find happens in Start, so the manager is cached before any scan or tool use reaches
        // this object.
        doNotFace = true;
        circleCollider.radius = radiusRange.RandomFloat;
        hitDistance = detectRange.RandomFloat;
    }

    public MicrobeResults GetMicrobeState()
    {
        return microbeScanResult;
    }

    public override Tools GetToolNeeded()
    {
        return Tools.MicrobeDetector;
    }

    public void SetDistanceAndDirection()
    {
        // We don't want this looking for the player every time, only once when we know it's needed.
        if (playerController == null)
        {
            playerController = ScGameManager.Instance.GetPlayerController();
        }

        // Uses 2D distance, so z is ignored.
        distanceFromPlayer = Vector2.Distance(transform.position, playerController.transform.position);
        if (Mathf.Abs(distanceFromPlayer) <= hitDistance)        
        {
            microbeScanResult = MicrobeResults.Hit;
            return;
        }
        
        // Points from the player toward the microbe. A tie goes to the horizontal axis: an offset
        // of (3, -3) gives NearbyRight.
        Vector2 dirForThePlayer = (transform.position - playerController.transform.position).normalized;

        if (Mathf.Abs(dirForThePlayer.x) >= Mathf.Abs(dirForThePlayer.y))
        {
            if (dirForThePlayer.x < 0)
            {
                microbeScanResult = MicrobeResults.NearbyLeft;
                return;
            }
            microbeScanResult = MicrobeResults.NearbyRight;
            return;
        }

        if (dirForThePlayer.y < 0)
        {
            microbeScanResult = MicrobeResults.NearbyDown;
            return;
        }
        microbeScanResult = MicrobeResults.NearbyUp;
    }

    public override void InteractWithToolStop()
    {
        if (microbeScanResult == MicrobeResults.Hit)
        {
            MicrobeFound();
            return;
        }
        // A non-Hit result calls MicrobeNearby, which does nothing.
        MicrobeNearby();
    }

    public void MicrobeNearby()
    {
    }

    public void MicrobeFound()
    {
        // Passes localPosition, which the manager compares with the position stored in its active
        // list.
        microbeManager.MicrobeFound(transform.localPosition);
        Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        // Yellow shows the collider radius and green shows the hit distance.
        Gizmos.color = new Color(1f, 0.87f, 0.07f, 0.5f);
        Gizmos.DrawSphere(transform.position, circleCollider.radius);
        Gizmos.color = new Color(0.16f, 1f, 0.07f, 0.5f);
        Gizmos.DrawSphere(transform.position, hitDistance);
    }

}
