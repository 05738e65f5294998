/*
 * Grass tile that sorts by height, reacts when the player touches it, and is cut by projectiles. A
 * tile that is already explored moves to the background layer and loses its trigger, shadow and
 * animator. A projectile hit drops loot and starts the destroy animation. RemoveObjectFromMap
 * completes exploration and removes the animator.
 */
using UnityEngine;

public class ScFloorBhvrGrass : ScFloorBhvr
{
    [SerializeField]
    private GameObject shadow;
    [SerializeField]
    protected Animator objAnimator;
    [SerializeField]
    private GameObject collisionTrigger;

    public override void SetUpInheritingSortOrder()
    {
        if (explored)
        {
            GrassAlreadyExplored();
        }
        else
        {
            // Example: a y of 2.5 gives order -250.
            sortGroup.sortingOrder = Mathf.RoundToInt(storedCoordinates.y * 100f) * -1;
        }
    }

    public override void TouchingPlayer()
    {
        // The sound is tied to the animator, so grass without one stays silent.
        if (objAnimator != null)
        {
            floorData.PlaySFXTouching();
            objAnimator.SetTrigger("isHit");
        }
    }

    public override void InteractWithFloor()
    {
        // do nothing. this object is tool dependent.
    }

    private void GrassAlreadyExplored()
    {
        sortGroup.sortingLayerName = "BackgroundObjs_NS";
        sortGroup.sortingOrder = 2;

        if (collisionTrigger != null)
        {
            Destroy(collisionTrigger);
        }
        Destroy(shadow);
        Destroy(objAnimator);
    }

    public override void ProjectileHitFloor()
    {
        sortGroup.sortingLayerName = "MidGroundShadows_NS";
        sortGroup.sortingOrder = 0;
        DropLoot();
        Destroy(shadow);
        objAnimator.SetTrigger("destroy");
    }

    public void RemoveObjectFromMap()
    {
        SharedFloorExplored();
        Destroy(objAnimator);
    }
}
