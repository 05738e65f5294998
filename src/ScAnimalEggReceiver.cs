/*
 * Forwards EggHatchingComplete calls on this object to the linked incubator.
 */
using UnityEngine;

public class ScAnimalEggReceiver : MonoBehaviour
{
    [SerializeField]
    private ScIncubator incubator;

    public void EggHatchingComplete()
    {
        incubator.HatchingAnimComplete();
    }
}
