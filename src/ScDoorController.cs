/*
 * Keeps the list of doors in a scene for lookup by name. Awake collects the ScDoor on each direct
 * child, and animal pod doors add and remove themselves at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScDoorController : MonoBehaviour
{
    private List<ScDoor> doors = new List<ScDoor>();

    public void Awake()
    {
        foreach (Transform child in transform)
        {
            doors.Add(child.GetComponent<ScDoor>());
        }
    }

    public void AddDoor(ScDoor doorToAdd)
    {
        doors.Add(doorToAdd);
    }

    public void RemoveDoor(ScDoor doorToRemove)
    {
        if (doors.Contains(doorToRemove))
        {
            doors.Remove(doorToRemove);
        }
    }

    /// <summary>
    /// Matches on the GameObject name; with no match it falls back to the first door, and it throws
    /// if the list is empty.
    /// </summary>
    public ScDoor GetMatchingDoor(string doorName)
    {
        for (int i = 0; i < doors.Count; i++)
        {
            if (doors[i].name == doorName)
            {
                return doors[i];
            }
        }

        return doors[0];
    }

    /// <summary>
    /// Same name match as GetMatchingDoor but without the fallback.
    /// </summary>
    public bool DoesDoorExist(string doorName) 
    {
        for (int i = 0; i < doors.Count; i++)
        {
            if (doors[i].name == doorName)
            {
                return true;
            }
        }

        return false;
    }
}
