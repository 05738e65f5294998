/*
 * Writes a location's display name into a TextMeshPro field at Start when no text key is set; with
 * a text key this component does nothing.
 */
using UnityEngine;
using TMPro;

public class ScSetText : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI textField;

    [Header("PICK ONE SECTION")]
    [SerializeField] private string textKey = string.Empty;
    [SerializeField] private ScLocationData locationData;
	
	void Start () {
        if(textKey == string.Empty) {
            // locationData must be assigned whenever textKey is empty.
            ScLocationSave locationSave = ScGameManager.Instance.GetLocationManager().GetLocationSave(locationData);
            textField.text = locationSave.GetLocationName ();
        }
	}
	
	void Update () {
		
	}
}
