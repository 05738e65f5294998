using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

public class ScEnemyAttackProjectile : ScEnemyAttack
{
    [SerializeField] private GameObject enemyProjectilePrefab;
    [SerializeField] private GameObject enemyProjectileVertPrefab;
    [SerializeField] private SortingGroup sortGroup;
    [SerializeField] private bool onlyCardinalDirection; //When the enemy is facing, should the attack follow 4 directions or 8 around the player.
    [SerializeField] private int numProjectilesInAttack;
    [SerializeField] private float projectileSpeed;
    [SerializeField] private bool fireAllProjectilesAtOnce; //should all of them fire at the same time?
    [SerializeField] private float projectileSpread;
    [SerializeField] private Vector3 projectileOffsetRight;
    [SerializeField] private Vector3 projectileOffsetLeft;
    [SerializeField] private Vector3 projectileOffsetUp;
    [SerializeField] private Vector3 projectileOffsetDown;
    [SerializeField] private float damageAmt;
    [Header("SFX")]
    [SerializeField] private ScSoundData sfxFireProjectile;
    [SerializeField] private AudioSource localFireProjectile;

    /// <summary>
    /// The normal and vertical pools always grow together, one of each per
    /// AddProjectileToObjectPool call.
    /// </summary>
    List<ScEnemyProjectile> enemyProjectiles = new List<ScEnemyProjectile>(); //used when facing one of 4 directions.
    List<ScEnemyProjectile> enemyProjectilesVert = new List<ScEnemyProjectile>(); //Needs a different one because of the FOV offset in the z.
    //Shoot type settings
    Transform projectilesParent;
    bool useVertical; //when the vertical prefab is needed for the front fov offsetting
    Vector3 projectileTarget;
    Vector2 projectileDirection;
    Vector3 projectileSpawnPoint;
    float speedX;
    float speedY;


    public override void Start()
    {
        base.Start();
        // The container is parented beside the enemy, not under it, so moving the enemy does not
        // drag projectiles already in flight.
        GameObject projectilesObj = new GameObject(enemyBhvr.gameObject.name + "_Projectiles");
        projectilesObj.transform.SetParent(enemyBhvr.transform.parent);
        projectilesParent = projectilesObj.transform;
        //Fill the object pool with projectiles for this attack.
        int totalProjectiles = numProjectilesInAttack * 3; //this allows for a total of three waves (that may overlap (which should be avoided));
        for (int i = 0; i < totalProjectiles; i++)
        {
            AddProjectileToObjectPool();
        }
        if (sfxFireProjectile)
        {
            sfxFireProjectile.SetUpLocalSound(localFireProjectile);
        }

    }
    /// <summary>
    /// Each call adds one projectile of each kind. Nothing calls this automatically when a pool
    /// runs out.
    /// </summary>
    public void AddProjectileToObjectPool() //Also allows for the pool to be expanded on the fly if there's not enough.
    {
        //Projectile normal
        GameObject projectileObj = Instantiate(enemyProjectilePrefab, transform.position, Quaternion.identity, projectilesParent);
        ScEnemyProjectile projectileScript = projectileObj.GetComponent<ScEnemyProjectile>();
        projectileScript.SetUpPooledProjectile(playerTarget);
        enemyProjectiles.Add(projectileScript);
        //Projectile Vert
        GameObject projectileVertObj = Instantiate(enemyProjectileVertPrefab, transform.position, Quaternion.identity, projectilesParent); //Same as above but with the other projectile prefab. Putting it in the same if runs into collision issues with the body and the projectile upward
        ScEnemyProjectile projectileVertScript = projectileVertObj.GetComponent<ScEnemyProjectile>();
        projectileVertScript.SetUpPooledProjectile(playerTarget);
        enemyProjectilesVert.Add(projectileVertScript);
    }
    /// <summary>
    /// This returns the first inactive projectile, or null when every one in the requested pool is
    /// active.
    /// </summary>
    public ScEnemyProjectile GetProjectileFromPool(bool verticalVersion)
    {
        if (verticalVersion)
        {
            for (int i = 0; i < enemyProjectilesVert.Count; i++)
            {
                if (!enemyProjectilesVert[i].gameObject.activeInHierarchy)
                {
                    return enemyProjectilesVert[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < enemyProjectiles.Count; i++)
            {
                if (!enemyProjectiles[i].gameObject.activeInHierarchy)
                {
                    return enemyProjectiles[i];
                }
            }
        }
        Debug.LogWarning("K: An enemy is requesting a pool projectile but all of the projectiles are in use. Need to up the pooling amount.");
        return null;
    }
    public override void AttackStart()
    {
        if (!enemyBhvr.IsEnemyInStartDelay())
        {
            base.AttackStart();
            // The target is captured when the attack starts, not when it fires. The shot aims
            // where the player was at the start of the animation.
            projectileTarget = playerTarget.transform.position; //Set before animation.
        }
        
    }
    public override void AttackProjectile()
    {
        // These are reset on every shot because the direction setters only assign some of these
        // fields.
        useVertical = false;
        projectileSpawnPoint = transform.position;
        speedX = 0;
        speedY = 0;
        //Decide what the ultimate speeds of the arrow are AND set the offset so its not hitting the enemy body
        if (onlyCardinalDirection) {  SetCardinalProjectile(); }
        else { SetAllDirectionsProjectile(); }
        //Fire either a wave or all in one direction
        if (fireAllProjectilesAtOnce)
        {
           
            //Increment across a given spread based on the direction its facing.
            //uses the speedX and speedY.
            float angle = Mathf.Atan2(projectileDirection.y, projectileDirection.x) * Mathf.Rad2Deg + (projectileSpread / 2f);
            float angleIncrease = projectileSpread / (float)(numProjectilesInAttack - 1);
            for (int i = 0; i < numProjectilesInAttack; i++)
            {
                //Projectile direction in relation to an Angle given by a boomerang of sorts.
                float angleSet = angle - (angleIncrease * i);
                Vector2 bulletDirection = new Vector2(Mathf.Cos(angleSet * Mathf.Deg2Rad), Mathf.Sin(angleSet * Mathf.Deg2Rad));
                // In spread mode, each bullet's direction replaces the speed set by the cardinal
                // or all-direction setup.
                SetDirectionSpeed(bulletDirection);
                CreateProjectile();
            }
        }
        else
        {
            // Single mode fires one projectile using the speed from the direction setup, whatever
            // numProjectilesInAttack is.
            CreateProjectile();
        }
    }
    private void CreateProjectile()
    {
        ScEnemyProjectile projectile = GetProjectileFromPool(useVertical);
        if (projectile != null)
        {
            projectile.transform.position = projectileSpawnPoint;
            // The enemy's sorting order is passed along so the projectile layers with its shooter.
            projectile.SetUpEnemyProjectile(new Vector3(speedX, speedY, 0), damageAmt, sortGroup.sortingOrder);
        }
        // The fire sound plays once per CreateProjectile call, so a spread of N plays it N times,
        // even when the pool returned nothing.
        if (sfxFireProjectile)
        {
            localFireProjectile.Play();
        }
    }
    /// <summary>
    /// Only one speed axis is set here. The other stays 0 from the reset in AttackProjectile.
    /// </summary>
    private void SetCardinalProjectile()
    {
        //direction is based on where the enemy is facing, vs where its headed.
        switch (enemyMotion.GetEnemyFaceDirection()) //Left and right are mathced up based on the cardinal itself, not whats left. This is because the enemy sprite is facingit
        {
            case WalkDirection.Right:
                projectileSpawnPoint += projectileOffsetRight;
                speedX = projectileSpeed;
                projectileDirection = new Vector2(1, 0);
                break;
            case WalkDirection.Left:
                projectileSpawnPoint += projectileOffsetLeft;
                speedX = -projectileSpeed;
                projectileDirection = new Vector2(-1, 0);
                break;
            case WalkDirection.Up:
                projectileSpawnPoint += projectileOffsetUp;
                speedY = projectileSpeed;
                projectileDirection = new Vector2(0, 1);
                break;
            case WalkDirection.Down:
                projectileSpawnPoint += projectileOffsetDown;
                speedY = -projectileSpeed;
                projectileDirection = new Vector2(0, -1);
                // Only the Down direction uses the vertical prefab pool.
                useVertical = true;
                break;
            default:
                break;
        }
    }
    private void SetAllDirectionsProjectile()
    {
         // The direction points from the current position toward the target captured in
         // AttackStart.
         projectileDirection = (projectileTarget - transform.position).normalized; //normalized it out for the direction.
         SetDirectionSpeed(projectileDirection);
        //Set the offset spawnpoint as if the the enemy is facing a certain direction.
        switch (enemyMotion.GetEnemyFaceDirection()) //Left and right are mathced up based on the cardinal itself, not whats left. This is because the enemy sprite is facingit
        {
            case WalkDirection.Right:
                projectileSpawnPoint += projectileOffsetRight;
                
                break;
            case WalkDirection.Left:
                projectileSpawnPoint += projectileOffsetLeft;
              
                break;
            case WalkDirection.Up:
                projectileSpawnPoint += projectileOffsetUp;
             
                break;
            case WalkDirection.Down:
                projectileSpawnPoint += projectileOffsetDown;
                
                useVertical = true;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The resulting speed has magnitude projectileSpeed only for a unit-length input. For example,
    /// (0.6,0.8) at speed 10 gives (6,8).
    /// </summary>
    private void SetDirectionSpeed(Vector3 normalizedDirection)
    {
        speedX = projectileSpeed * normalizedDirection.x;
        speedY = projectileSpeed * normalizedDirection.y;
    }
}
