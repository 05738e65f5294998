/*
 * One row in the museum debug list. SetUpDebugMiniCollection stores the owner and the mini
 * collection, shows its name and prefills the amount with the collection's item count, and
 * DonateItems sends the parsed amount back through UnlockMuseumMiniCollection.
 */
using UnityEngine;
using TMPro;

public class ScDebugMuseumTools : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI miniCollectionName;
    [SerializeField] private TMP_InputField pointsInputField;

    private ScDebugGameFunctions debugGameFunctions;
    private ScCollectionMiniData miniCollectionData;

    public void SetUpDebugMiniCollection(ScDebugGameFunctions debugFunctions, ScCollectionMiniData miniCollect)
    {
        debugGameFunctions = debugFunctions;
        miniCollectionData = miniCollect;
        miniCollectionName.text = miniCollectionData.name;
        if (pointsInputField != null)
        {
            pointsInputField.text = miniCollectionData.GetItemsToCollect().Length.ToString();
        }
    }

    public void DonateItems()
    {
        // SetUpDebugMiniCollection must run first; text that is not a number makes int.Parse
        // throw.
        int amount = int.Parse(pointsInputField.text);
        debugGameFunctions.UnlockMuseumMiniCollection(miniCollectionData, amount);
    }

}
