/*
 * World item drop that flies out, settles and gets pulled to the player. Awake gives it a random
 * launch velocity, adds a disabled floor collider, sets sorting from height and starts a delayed
 * coroutine that enables the pickup trigger. SetUpItemDrop assigns the item and chooses building,
 * crop or default behaviour. A player trigger or click calls TryToPickup. If the inventory accepts
 * the stack, CalculateMove drops physics and Update homes in until PickUp finishes. If not, the
 * drop joins the inventory manager's wait list until the player leaves, the object is disabled, or
 * RetryPickup succeeds. The move flag gates every step.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UIElements;

public class ScItemPickup : MonoBehaviour
{
    [SerializeField] ScItemData itemData;
    [SerializeField] int amtInStack = 1;
    [SerializeField] TextMeshPro amtText;
    [SerializeField] ScIntRange offsetRange;
    [SerializeField] SpriteRenderer spriteRenderer;
    [SerializeField] SortingGroup sortGroup;
    [SerializeField] GameObject collisionFloorObj;
    [SerializeField] GameObject collisionClickTrigger;
    [SerializeField] ScSoundData sfxItemDrop;
    [SerializeField] ScSoundData sfxItemPickup;
    [SerializeField] float collisionOnDelay;
    [SerializeField] ScFloatRange xVelocityRange;
    [SerializeField] ScFloatRange yVelocityRange;
    CircleCollider2D itemCollision;
    CircleCollider2D myCollider;
    Rigidbody2D rb;

    bool move;
    /// <summary>
    /// pickupDuration is the target flight time in seconds. pickupRadius is the trigger radius that
    /// CollisionOn uses, raised to 2 for buildings and crops.
    /// </summary>
    float pickupDuration = 0.15f;
    float pickupRadius = 1.0f;
    Vector3 goalPosition;
    Vector3 verticalOffset = new Vector3(0, 1f, 0);
    ScPlayerController player;
    float stepSpeed;
    bool oneTimeForce;
    /// <summary>
    /// True while this drop is registered on the inventory manager's wait list, so it can be
    /// removed on exit or disable.
    /// </summary>
    bool addToInventoryWaitList;
    TrackAction actionWhenPickedUp;
    ScObjectSpawner objSpawner;
    bool useClickCollision;

    public ScItemData GetPickupItem()
    {
        return itemData;
    }

    public int GetPickupItemAmt()
    {
        return amtInStack;
    }

    public TrackAction GetPickupItemAction()
    {
        return actionWhenPickedUp;
    }

    public Vector3 GetPickupItemPosition()
    {
        return transform.position;
    }

    private void OnDisable()
    {
        // Removes a disabled drop from the wait list and lets the manager recheck it, so no stale
        // entry remains.
        if (addToInventoryWaitList)
        {
            ScInventoryManager.Instance.RemoveItemPickupFromWaitList(this);
            ScInventoryManager.Instance.RecheckWaitList();
            addToInventoryWaitList = false;
        }
    }

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(xVelocityRange.RandomFloat, yVelocityRange.RandomFloat);
        itemCollision = collisionFloorObj.AddComponent<CircleCollider2D>();
        itemCollision.radius = 0.2f;
        itemCollision.enabled = false;
        // Objects lower on screen draw in front. y=3.456 gives RoundToInt(345.6)=346, so the order
        // is -346.
        sortGroup.sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;
        // Started by name so StopOneTimeForce can stop it with StopCoroutine(string), which only
        // affects coroutines started through the string overload.
        StartCoroutine("TurnOnCollision");
    }

    public void SetUpItemDrop(ScItemData itemDataToSet, int numberInStack, TrackAction actionToSave, ScObjectSpawner objSpawn, bool withBurst)
    {
        this.itemData = itemDataToSet;
        this.amtInStack = numberInStack;
        this.actionWhenPickedUp = actionToSave;
        this.objSpawner = objSpawn;
        if (amtInStack > 1)
        {
            amtText.text = this.amtInStack.ToString();
            amtText.enabled = true;
        }
        else
        {
            amtText.enabled = false;
        }
        name = itemDataToSet.name;
        // Setting pickupRadius here, before CollisionOn reads it, is why the drop type is chosen
        // before StopOneTimeForce at the end.
        if (itemData.isBuildable)
        {
            SetUpBuildingDrop();
        }
        else if (itemData.itemType == ItemType.Crop)
        {
            SetUpCropDrop();
        }
        else
        {
            SetUpDefaultDrop();
        }
        spriteRenderer.sprite = itemDataToSet.itemSprite;
        // Without a burst the drop lands still: no launch velocity, no random force, and the
        // trigger enabled at once.
        if (!withBurst)
        {
            StopOneTimeForce();
        }
    }

    void SetUpBuildingDrop()
    {
        useClickCollision = true;
        pickupRadius = 2f;
    }

    void SetUpCropDrop()
    {
        useClickCollision = true;
        sortGroup.sortingLayerName = "ForegroundObjs";
        pickupRadius = 2f;
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        sfxItemDrop.SetUpLocalSound(audioSource);
        audioSource.Play();
    }

    void SetUpDefaultDrop()
    {
        collisionClickTrigger.SetActive(false);
    }

    /// <summary>
    /// Setting oneTimeForce makes FixedUpdate skip its random push.
    /// </summary>
    void StopOneTimeForce()
    {
        StopCoroutine("TurnOnCollision");
        CollisionOn();
        rb.velocity = Vector2.zero;
        oneTimeForce = true;
    }

    void Update()
    {
        if (move)
        {
            // The goal is recomputed every frame because the player keeps moving. Arriving within
            // 0.1 units completes the pickup.
            goalPosition = player.GetPlayerTransform().position + verticalOffset;
            float step = stepSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, goalPosition, step);
            if (Vector3.Distance(transform.position, goalPosition) < 0.1f)
            {
                PickUp();
            }
        }
    }

    void FixedUpdate()
    {
        // Adds one random push on the first physics step, then never again.
        if (!oneTimeForce)
        {
            rb.AddForce(new Vector2(Random.Range(offsetRange.minimumNum, offsetRange.maxiumNum), Random.Range(offsetRange.minimumNum, offsetRange.maxiumNum)));
            oneTimeForce = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignores the player while already flying, so a moving drop is not added to the inventory
        // twice.
        if (collision.gameObject.tag == "Player" && move == false)
        {
            TryToPickup(collision.GetComponent<ScPlayerController>(), false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving the trigger takes the drop off the wait list, so a full inventory stops retrying
        // it once the player walks away.
        if (addToInventoryWaitList && collision.gameObject.tag == "Player")
        {
            ScInventoryManager.Instance.RemoveItemPickupFromWaitList(this);
            addToInventoryWaitList = false;
        }
    }

    public void TryToPickup(ScPlayerController playerControllerToSet, bool clicked)
    {
        if (!move)
        {
            player = playerControllerToSet;
            // The whole stack has to fit. Only then does the drop start moving.
            bool fullyStacked = ScInventoryManager.Instance.AddItemToInventory(itemData, amtInStack, actionWhenPickedUp, false);
            if (fullyStacked)
            {
                collisionClickTrigger.SetActive(false);
                CalculateMove();
            }
            else
            {
                ScNotificationManager.Instance.AddNotificationInventoryFull();
                // Clicked pickups only show the inventory-full notice. They are never wait-listed,
                // because no trigger exit will ever remove them.
                if (!clicked)
                {
                    ScInventoryManager.Instance.AddItemPickupToWaitList(this);
                    addToInventoryWaitList = true;
                }
            }
        }
    }

    /// <summary>
    /// Same inventory check without the notification. It returns true once the stack fits and the
    /// flight has started.
    /// </summary>
    public bool RetryPickup()
    {
        bool fullyStacked = ScInventoryManager.Instance.AddItemToInventory(itemData, amtInStack, actionWhenPickedUp, false);
        if (fullyStacked)
        {
            CalculateMove();
            return true;
        }
        return false;
    }

    IEnumerator TurnOnCollision()
    {
        yield return new WaitForSeconds(collisionOnDelay);
        CollisionOn();
        // Waiting a frame lets a pickup started by the new trigger set move first, so the click
        // trigger is not re-enabled on a drop that is already flying.
        yield return new WaitForEndOfFrame();
        if (!move)
        {
            if (useClickCollision)
            {
                collisionClickTrigger.SetActive(true);
            }
        }
    }

    void CollisionOn()
    {
        itemCollision.enabled = true;
        // Adds a new trigger collider on each call, sized from pickupRadius.
        myCollider = gameObject.AddComponent<CircleCollider2D>();
        myCollider.radius = pickupRadius;
        myCollider.isTrigger = true;
    }

    void CalculateMove()
    {
        // Removing the Rigidbody stops physics from fighting the manual MoveTowards movement in
        // Update.
        Destroy(rb);
        player = ScGameManager.Instance.GetPlayerController();
        goalPosition = player.GetPlayerTransform().position + verticalOffset;
        float distanceToTravel = Vector3.Distance(transform.position, goalPosition);
        // Flight speed is at least 1 above the player's run speed, so the drop always catches up.
        // At distance 1.5 and run speed 5 the speed is max(10, 6)=10. At distance 0.3 it is max(2,
        // 6)=6.
        stepSpeed = Mathf.Max(distanceToTravel / pickupDuration, player.GetRunSpeed() + 1f);
        move = true;
        // The floor collider is off during flight, so the drop passes through obstacles.
        itemCollision.enabled = false;
    }

    void PickUp()
    {
        bool pickupItem = ScPlayerEquippedManager.Instance.SuckUpItem(itemData, amtInStack, actionWhenPickedUp);
        if (pickupItem)
        {
            sfxItemPickup.PlaySound();
            objSpawner.RemoveItemPickupFromSaveList(this);
            Destroy(gameObject);
        }
        else
        {
            itemCollision.enabled = true;
        }
        move = false;
    }
}
