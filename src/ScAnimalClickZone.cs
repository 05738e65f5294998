/*
 * Lets a separate collider forward clicks to the animal behaviour: affection first, and the
 * details window only when no affection is given.
 */
using UnityEngine;

public class ScAnimalClickZone : ScInteractable
{
    [SerializeField]
    private ScAnimalBhvr animalBhvr;

    public override void InteractPrimary()
    {
        if (!animalBhvr.GiveAffection())
            animalBhvr.OpenAnimalDetailsWindow();
    }

    public override void InteractSecondary()
    {
        if (!animalBhvr.GiveAffection())
            animalBhvr.OpenAnimalDetailsWindow();
    }
}
