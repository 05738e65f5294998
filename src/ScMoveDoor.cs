/*
 * Each time this component is enabled, it moves the door object to newCoordinates.
 */
using UnityEngine;

public class ScMoveDoor : MonoBehaviour
{
    [SerializeField]
    private GameObject doorToMove;
    [SerializeField]
    private Vector3 newCoordinates;

    private void OnEnable()
    {
        doorToMove.transform.position = newCoordinates;
    }
}
