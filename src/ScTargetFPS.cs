using UnityEngine;

/// <summary>
/// Sets the target frame rate.
/// </summary>
public class ScTargetFPS : MonoBehaviour
{
    void Start()
    {
        //balancing tool can step through a bit faster
        Application.targetFrameRate = 60;
        // Unity ignores targetFrameRate while vSyncCount is non-zero, so vSync is turned off here.
        QualitySettings.vSyncCount = 0;
    }
}
