using UnityEngine;

public class ScRotationOffset : MonoBehaviour
{
    Quaternion iniRot;

    private void Start()
    {
        // Captured once in Start, and every LateUpdate puts it back, undoing any later rotation.
        iniRot = transform.rotation;
    }

    // this is just to keep a sprite and its helper sprites/children from mirroring on the x-axis depending on animation.
    void LateUpdate()
    {
        transform.rotation = iniRot;
    }
}
