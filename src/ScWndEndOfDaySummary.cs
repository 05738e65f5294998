/*
 * Builds the end-of-day summary. SetUpWindow caches the managers, and SetUpEODWindow must run
 * after it because it reads the location and open quest count through them and credits the day's
 * sales. The sell bin list kept from that step feeds the animated sales counter after opening and
 * the deposit overlay, and is dropped when the window closes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndEndOfDaySummary : ScWindowBhvr
{
    [SerializeField]
    ScCounter salesText;
    [SerializeField]
    TextMeshProUGUI locationsText; //the number of locations left to discover and show
    [SerializeField]
    Image locationImage;
    [SerializeField]
    TextMeshProUGUI questRemainingText;
    [SerializeField]
    ScDateHeader dateHeader;
    [SerializeField]
    ScWndEndOfDayOverlayDeposit overlayDeposit;

    List<ScItemSave> activeSellBin = new List<ScItemSave>();
    int money;
    ScLocationSave locationSave;

    ScQuestManager questManager;
    ScBuildablesManager buildingManager;
    ScLocationManager locManager;
    ScCalendar calendar;
    ScSummaryController summaryController;

    public override void SetUpWindow()
    {
        questManager = ScGameManager.Instance.GetQuestManager();
        buildingManager = ScGameManager.Instance.GetBuildablesManager();
        locManager = ScGameManager.Instance.GetLocationManager();
        calendar = ScGameManager.Instance.GetCalendarManager();
    }

    public void SetUpEODWindow(ScSummaryController summaryControl)
    {
        summaryController = summaryControl;
        // Runs first so that money and activeSellBin are ready for AfterOpening and
        // OpenDepositDetails.
        ProcessSellBin();

        //Locations are done in the location manager
        locationSave = locManager.GetCurLocationSave();
        locationsText.text = locationSave.GetLocationName();
        locationImage.sprite = locationSave.GetLocationSprite();
        // Resizes the image to the sprite's own pixel size so differing location art keeps its
        // proportions.
        locationImage.SetNativeSize();

        //quests are in the quest manager
        questRemainingText.text = questManager.GetOpenQuestsList().Count.ToString();

        dateHeader.UpdateDateEODSummary();
    }
  
    public void ProcessSellBin()
    {
        activeSellBin = buildingManager.GetSellBinList();
        // Each call credits the whole bin again, e.g. entries of 3 at sell value 5 and 2 at sell
        // value 10 give 15 + 20 = 35 credits.
        money = 0;
        for (int i = 0; i < activeSellBin.Count; i++)
        {
            int saleValue = activeSellBin[i].itemAmt * activeSellBin[i].item.sellValue;
            money += saleValue;
        }
        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, money);
    }

    public void OpenDepositDetails()
    {
        overlayDeposit.UpdateDepositBoxes(activeSellBin);
        ScUIManager.Instance.OpenWindowOverlay(overlayDeposit);
    }

    public override void BeforeOpening()
    {
        base.BeforeOpening();
    }
    public override void AfterOpening()
    {
        base.AfterOpening();
        salesText.ResetCounter();
        // With no sales the counter stays at its reset value instead of animating.
        if (money > 0)
        {
            salesText.StartCounter(money, true);
        }
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);

        base.SetFirstSelection();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        // Assigning a new list rather than calling Clear leaves the list returned by the building
        // manager unchanged.
        activeSellBin = new List<ScItemSave>();
    }
}
