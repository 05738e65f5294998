/*
 * Shows either the warp background or the orbit background, chosen once in Start from the location
 * manager. Any value other than Warp shows the orbit background, and SetOrbitSpeed or SetWarpSpeed
 * can switch it later.
 */
using UnityEngine;

public class ScSpaceBkgdController : MonoBehaviour
{
    [SerializeField] private GameObject inOrbitObj;
    [SerializeField] private GameObject inWarpObj;

    ScLocationManager locManager;

   
    void Start()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        if(locManager.GetSpaceBackground() == SpaceBackground.Warp)
        {
            SetWarpSpeed();
        }
        else
        { 
            SetOrbitSpeed();
        }

    }


    public void SetOrbitSpeed()
    {
        inWarpObj.SetActive(false);
        inOrbitObj.SetActive(true);
    }
    public void SetWarpSpeed()
    {
        inWarpObj.SetActive(true);
        inOrbitObj.SetActive(false);
    }
}
