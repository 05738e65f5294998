/*
 * Interior room door that reacts only to objects carrying a pet component, opening when one enters
 * and closing when none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScDoorInteriorPet : ScDoorInteriorRoom
{
    public override void ObjectEnterDoorZone(GameObject obj)
    {
        // Objects already in the list are skipped, so repeated enter events add no duplicates.
        if (!objectInRange.Contains(obj))
        {
            if (obj.GetComponent<ScNPCPet>() != null)
            {
                objectInRange.Add(obj);
                OpenDoor();
            }
        }
    }

    public override void ObjectExitDoorZone(GameObject obj)
    {
        if (objectInRange.Contains(obj))
        {
            objectInRange.Remove(obj);
        }

        if (objectInRange.Count == 0)
        {
            CloseDoor();
        }
    }
}
