/*
 * Component whose Start and Update methods are empty, adding no behaviour.
 */
using UnityEngine;

public class ScPlanterExtras : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
