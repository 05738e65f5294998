/*
 * Relays a CreditsFinished call to the assigned credits logic's EndScrollCredits.
 */
using UnityEngine;

public class ScScrollAnimReceiver : MonoBehaviour
{
    [SerializeField] private ScCinematicCredits customCineLogic;

    public void CreditsFinished()
    {
        customCineLogic.EndScrollCredits();
    }
}
