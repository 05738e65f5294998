/*
 * Keeps the camera's orthographic size scaled to the screen height for pixel-perfect rendering and
 * eases the camera toward the object named "PlayerCharacter". Both steps run every physics step.
 */
using UnityEngine;

public class ScCameraFollow : MonoBehaviour
{
    //Pixel stuff
    public float myPixelsPerUnit = 96f;
    public float myCamSizeDivisor = 2f;

    private GameObject player;
    private Transform target;
    private Camera myCam;
    public float myLerpSpeed;

    // Start is called before the first frame update
    void Start()
    {
        myCam = GetComponent<Camera>();
        // If no object has this name, FixedUpdate throws when it reads player.
        player = GameObject.Find("PlayerCharacter");
    }
    /// <summary>
    /// A larger divisor gives a smaller orthographic size, which zooms in. The new value takes
    /// effect on the next FixedUpdate.
    /// </summary>
    public void ChangeZoom(float zoomMaster)
    {
        myCamSizeDivisor = zoomMaster;
    }
    void FixedUpdate()
    {
        //Update Pixel stuff
        myCam.orthographicSize = (Screen.height / myPixelsPerUnit) / myCamSizeDivisor;


        //Camera follow
        transform.position = Vector3.Lerp(transform.position, player.transform.position + new Vector3(0, 0, -10), myLerpSpeed);
    }
}
