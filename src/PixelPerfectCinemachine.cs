/*
 * Caches the virtual camera component on this object at start.
 */
using Cinemachine;
using UnityEngine;

public class PixelPerfectCinemachine : MonoBehaviour
{
    private CinemachineVirtualCamera vCam;

    void Start()
    {
        vCam = GetComponent<CinemachineVirtualCamera>();
    }
}
