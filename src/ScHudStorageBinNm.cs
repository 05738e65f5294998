using UnityEngine;
using TMPro;

/// <summary>
/// Shows the name of the storage bin in the HUD, hiding the box when there is no name.
/// </summary>
public class ScHudStorageBinNm : MonoBehaviour
{
    [SerializeField] private GameObject storageBinNameBox;
    [SerializeField] private TextMeshProUGUI storageBinName;

    private void OnAwake()
    {
        DeactivateHudStorageBinNm();
    }

    public void UpdateStorageBinName(string binName)
    {
        storageBinName.text = binName;

        // Only an exactly empty name hides the box. Any other value, null included, shows it. The
        // text is assigned either way.
        if(binName == string.Empty)
        {
            //Hide the hud
            DeactivateHudStorageBinNm();
        }
        else
        {
            //Show the hud
            ActivateHudStorageBinNm();
        }
    }

    private void ActivateHudStorageBinNm()
    {
        //Show the HUD storage bin name
        storageBinNameBox.SetActive(true);
    }

    private void DeactivateHudStorageBinNm()
    {
        //Hide the HUD storage bin name
        storageBinNameBox.SetActive(false);
    }
}
