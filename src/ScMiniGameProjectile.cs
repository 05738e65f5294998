using UnityEngine;

public class ScMiniGameProjectile : MonoBehaviour
{

    void Start()
    {

    }

    /// <summary>
    /// ScMiniGameTarget calls this when a projectile hits a shown target.
    /// </summary>
    public void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
