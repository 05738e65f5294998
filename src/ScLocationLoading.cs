/*
 * On enable, shows only the planet icon for the current location, using its order index minus one
 * as the array position; an index outside the array turns every icon off.
 */
using UnityEngine;

public class ScLocationLoading : MonoBehaviour
{
    [SerializeField]
    private GameObject[] planetIconsInOrder;

    private ScLocationManager locationManager;

    private void Awake()
    {
        locationManager = ScGameManager.Instance.GetLocationManager();
    }

    private void OnEnable()
    {
        TurnOnPlanetIcon(locationManager.GetCurLocationIndex() - 1);
    }

    private void TurnOnPlanetIcon(int planetIndex)
    {
        for (int i = 0; i < planetIconsInOrder.Length; i++)
        {
            planetIconsInOrder[i].SetActive(planetIndex == i);
        }
    }
}
