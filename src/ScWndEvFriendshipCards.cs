using UnityEngine;
using TMPro;

/// <summary>
/// Popup that reports how many friendship cards of each of three kinds were used.
/// </summary>
public class ScWndEvFriendshipCards : ScWindowBhvr
{
    [Header("FRIENDSHIP CARDS POPUP FIELDS")]
    [SerializeField]
    TextMeshProUGUI summaryText; //the text that is setting up how many friendship cards have been used
    [SerializeField]
    string summaryKey; //the key for the plural summary
    [SerializeField]
    string summarySingleKey; //the key for the single summary
    //used texts for the amounts of each card type
    [SerializeField]
    TextMeshProUGUI cardTotal01; //thus card total for purchased
    [SerializeField]
    TextMeshProUGUI cardTotal02; //the card total for non purchases that have been upgraded
    [SerializeField]
    TextMeshProUGUI cardTotal03; // the card total for non purchases that have not been upgraded
    [SerializeField]
    GameObject selectablePanel; //the panel that just holds the selectable


    //Sets up all the card totals with the given values for each card total
    public void SetFriendshipCards(int card01Total, int card02Total, int card03Total)
    {
        cardTotal01.text = card01Total.ToString();
        cardTotal02.text = card02Total.ToString();
        cardTotal03.text = card03Total.ToString();
        int totalCardsUsed = card01Total + card02Total + card03Total;

        // The single-card text is used only for a total of exactly 1. Zero and all larger totals
        // use the plural text with $amount filled in, for example 2+0+1 gives 3.
        if (totalCardsUsed == 1)
        {
            ScGeneralText generalText = ScLocalizationManager.Instance.GetText(summarySingleKey);
            summaryText.text = generalText.TextSet[0].Text;
        }
        else
        {
            ScGeneralText generalText = ScLocalizationManager.Instance.GetText(summaryKey);
            ScGeneralText fullAmtText = ScUIManager.Instance.ReplaceSmartText(generalText, "$amount", totalCardsUsed.ToString());
            summaryText.text = fullAmtText.TextSet[0].Text;
        }

    }

    public override void BeforeOpening()
    {
        base.BeforeOpening();
        // The selectable panel is active only between AfterOpening and BeforeClosing, so it stays
        // hidden while the window is opening or closing.
        selectablePanel.SetActive(false);
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
    }
    public override void AfterOpening()
    {
        base.AfterOpening();
        selectablePanel.SetActive(true);
    }
    public override void BeforeClosing()
    {
        base.BeforeClosing();
        selectablePanel.SetActive(false);
    }

}
