/*
 * Door with only the base behavior: its interaction and zone hooks do nothing, leaving the spawn
 * position and facing.
 */
using UnityEngine;

public class ScDoorSpawnPoint : ScDoor
{ }
