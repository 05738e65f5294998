/*
 * Each time this object is enabled, it tells the 2D physics engine to ignore contacts between its
 * two box colliders.
 */
using UnityEngine;

public class ScAnimalCollider : MonoBehaviour
{
    [SerializeField] private BoxCollider2D dynamicCollider;
    [SerializeField] private BoxCollider2D kinematicCollider;

    public void OnEnable()
    {
        Physics2D.IgnoreCollision(dynamicCollider, kinematicCollider);
    }
}
