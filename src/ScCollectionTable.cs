/*
 * At start, hides this object when its location is set and not yet discovered; with no location
 * set, the object is left as it is.
 */
using UnityEngine;

public class ScCollectionTable : MonoBehaviour
{
    [SerializeField]
    private ScLocationData locationDependent;

    void Start()
    {
        //This object is dependent on a non-static location
        if (locationDependent != null)
        {
            ScLocationManager locationManager = ScGameManager.Instance.GetLocationManager();
            gameObject.SetActive(locationManager.IsLocationDiscovered(locationDependent));
        }
    }
}
