/*
 * Room door that opens for NPCs walking into its zone, or when the player interacts and passes any
 * friendship check. Interaction also disables the collision box so the player can walk through. A
 * list of objects in the zone, fed by a trigger component, decides when the door closes and the
 * collision box comes back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScDoorInteriorRoom : ScInteractable
{
    [SerializeField] private Animator anim = null;

    [SerializeField] private BoxCollider2D raycastBox = null;
    [SerializeField] private BoxCollider2D collisionBox = null;
    [SerializeField] private ScSoundData sfxOpenDoor = null;

    [Header("OPTIONAL")]
    [SerializeField] private ScDoorFriendshipRestrict friendRestrict = null;

    /// <summary>
    /// Objects currently in the trigger zone; the pet subclass also reads and edits it.
    /// </summary>
    [HideInInspector] public List<GameObject> objectInRange = new List<GameObject>();

    private bool doorOpen;

    public override void InteractPrimary()
    {
        if (friendRestrict == null || friendRestrict.PassFriendRequirement())
        {
            OpenDoor();
            collisionBox.enabled = false;
        }
    }

    public virtual void ObjectEnterDoorZone(GameObject obj)
    {
        objectInRange.Add(obj);

        // The player entering alone does not open the door; the player has to interact.
        if (obj.tag == "NPC")
        {
            OpenDoor();
        }
    }

    public virtual void ObjectExitDoorZone(GameObject obj)
    {
        objectInRange.Remove(obj);

        if (objectInRange.Count == 0)
        {
            CloseDoor();
            collisionBox.enabled = true;
        }
        else if (objectInRange.Count == 1)
        {
            if (objectInRange[0].tag == "Player" && collisionBox.enabled)
            {
                CloseDoor();
            }
        }
    }

    public void OpenDoor()
    {
        if (!doorOpen)
        {
            doorOpen = true;

            // The raycast box is off while the door is open and back on when it closes.
            if (raycastBox != null)
            {
                raycastBox.enabled = false;
            }

            sfxOpenDoor.PlaySound();
            anim.SetBool("doorOpen", doorOpen);
        }
    }

    public void CloseDoor()
    {
        if (doorOpen)
        {
            doorOpen = false;

            if (raycastBox != null)
            {
                raycastBox.enabled = true;
            }

            anim.SetBool("doorOpen", doorOpen);
        }
    }
}
