using UnityEngine;

public class ScBackgroundParallax : MonoBehaviour
{ 
    public Transform[] backgrounds; //Array of all the back/middle-grounds to be parallaxed
    public float parallaxScale; //Proportion of camera's movement to move the backgrounds by
    public float parallaxReductionFactor; //How much less each successive layer should be parallaxed
    public float smoothing; //How smooth the parallax is going to be. Make sure to set this above 0

    private ScSceneManager sceneManager;
    private Transform cam; //Reference to the main camera's transform
    private Vector3 previousCamPos;

    void Start()
    {
        SetUpParallaxCam();
    }

    private void SetUpParallaxCam()
    {
        cam = Camera.main.transform; //Assigning corresponding parallax settings in the Editor
        previousCamPos = cam.position; //Set the previousCamPos to the camera's position at the start
    }

    void Update()
    {
        if (cam != null)
        {
            Parallax();
        }
    }

    private void Parallax()
    {
        // Camera moving right gives a negative value, so backgrounds shift the opposite way. For
        // example, a camera move of +2 with scale 0.5 gives -1.
        float parallax = (previousCamPos.x - cam.position.x) * parallaxScale;
        
        if (parallax != 0)
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                // Each later layer gets a bigger share. With factor 0.5, layer 0 gets 1x the shift
                // and layer 2 gets 2x.
                float backgroundTargetPosX = backgrounds[i].position.x + parallax * (i * parallaxReductionFactor + 1);
                Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);
                // Each frame only a fraction of the gap is covered. If smoothing is 0, the
                // backgrounds never move.
                backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.deltaTime);
            }
            // This is only updated when the shift is non-zero. If parallaxScale is 0, it keeps its
            // start value.
            previousCamPos = cam.position;
        }
    }
}
