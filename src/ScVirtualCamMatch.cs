/*
 * Copies the main camera's orthographic size onto the virtual camera lens at Awake, and again on
 * any frame where the two sizes differ.
 */
using Cinemachine;
using UnityEngine;

public class ScVirtualCamMatch : MonoBehaviour
{
    [SerializeField]
    private Camera mainCam = null;
    [SerializeField]
    private CinemachineVirtualCamera virtualCam = null;

    void Awake()
    {
        UpdateLightingCamera();
    }

    private void Update()
    {
        // The sizes are compared every frame, so the lens is written only when the main camera's
        // size has changed.
        if(mainCam.orthographicSize != virtualCam.m_Lens.OrthographicSize)
        {
            UpdateLightingCamera();
        }
    }

    public void UpdateLightingCamera()
    {
        virtualCam.m_Lens.OrthographicSize = mainCam.orthographicSize;
    }
}
