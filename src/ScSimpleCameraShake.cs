using Cinemachine;
using UnityEngine;

public class ScSimpleCameraShake : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera;
    public float shakeDuration = 0.3f;          // Time the Camera Shake effect will last
    public float shakeAmplitude = 1.5f;         // Cinemachine Noise Profile Parameter
    public float shakeFrequency = 1.0f;         // Cinemachine Noise Profile Parameter

    // Cinemachine Shake
    private CinemachineBasicMultiChannelPerlin virtualCameraNoise;

    void Start()
    {
        // Get Virtual Camera Noise Profile
        if (virtualCamera != null)
        {
            // The noise component may be absent, and then virtualCameraNoise stays null.
            virtualCameraNoise = virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        }
    }
}
