/*
 * Museum sign that shows a mini collection's sign text, with its "$amountCompare" placeholder
 * replaced by the donated count, such as "3/5".
 */
using UnityEngine;

public class ScCollectionSign : ScInteractable
{
    [SerializeField]
    private ScCollectionMiniData miniCollectionForSign;

    private ScGeneralText signMiniCollectionText;
    private ScCollectionMiniSave miniCollectionSave;

    #region Sign Interaction
    public override void InteractPrimary()
    {
        //We want to cache and update every first time the player interacts with it
        if (signMiniCollectionText == null)
        {
            // The text is built only while nothing is cached. Later interactions reuse it, so the
            // count shown is the one from this instance's first successful interaction.
            miniCollectionSave = ScGameManager.Instance.GetCollectionManager().GetMiniCollectionSave(miniCollectionForSign.saveID);

            //grab text, do smart text on it and cache it
            ScGeneralText miniCollectionText = miniCollectionForSign.GetMuseumText(MuseumText.collection_sign);

            if (miniCollectionText != null)
            {
                signMiniCollectionText = ScUIManager.Instance.ReplaceSmartText(miniCollectionText,
                    "$amountCompare",
                    miniCollectionSave.GetCompletionText()
                    );
            }
        }

        // When the text is missing, nothing is cached, so the lookup is retried on the next
        // interaction.
        if (signMiniCollectionText != null)
        {
            ScUIManager.Instance.CreateTextBox(signMiniCollectionText, null);
        }
        else
        {
            Debug.LogWarning("K: This sign is requesting text that does not exist. Add sign text for " +
                "this museum collection in the collection JSON.");
        }
    }
    #endregion
}
