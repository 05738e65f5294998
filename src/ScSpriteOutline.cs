/*
 * Defines a MonoBehaviour component that can be attached to scene objects.
 */
using UnityEngine;

public class ScSpriteOutline : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

}
