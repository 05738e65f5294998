/*
 * Spins the object about its z axis by rotationSpeed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class ScMiniGameWheel : MonoBehaviour
{
    [SerializeField] private float rotationSpeed;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float rotationAmount = rotationSpeed * Time.deltaTime;
        // Negating the angle turns the wheel clockwise for a positive speed when the z axis points
        // away from the camera.
        gameObject.transform.Rotate(Vector3.forward * -rotationAmount);
    }
}
