using UnityEngine;
using TMPro;
using UnityEngine.UI;

//   This is for location setups in the preview scene only. Its set up based on the current location so you can see the scene as created
//   per location.

public class ScPlanetUISetup : MonoBehaviour
{
    [SerializeField] private ScLocationData locationToUse;
    [SerializeField] private TextMeshProUGUI locationText;
    [SerializeField] private Image locationImage;

    // Start is called before the first frame update
    void Start()
    {
        locationImage.sprite = locationToUse.GetLocationSprite(true);
        locationText.text = locationToUse.GetLocationName(true);
    }
}
