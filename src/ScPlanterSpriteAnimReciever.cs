/*
 * Relays TurnOffPlant to the linked planter, which clears its plant sprite.
 */
using UnityEngine;

public class ScPlanterSpriteAnimReciever : MonoBehaviour
{
    [SerializeField] private ScPlanter planter;

    public void TurnOffPlant()
    {
        planter.DestroyPlant();
    }
}
