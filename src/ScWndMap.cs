/*
 * Deck map window that shows one of seven floor maps and keeps the matching deck button
 * highlighted. When the window opens, it reads the last floor visited from the scene manager,
 * switches to that floor's map, refreshes the upgrade tooltips, and selects that floor's button.
 * After opening, it forces that button's rollover hold. Floors are numbered 1 to 7 while deck
 * buttons are indexed from 0, so floor n uses deckBtns[n-1].
 */
using UnityEngine;
using UI;

public class ScWndMap : ScWindowBhvr
{
    [Header("WND MAP")]
    [SerializeField] private GameObject bridgeMap;
    [SerializeField] private GameObject viewingMap;
    [SerializeField] private GameObject livingQuartersMap;
    [SerializeField] private GameObject shopsMap;
    [SerializeField] private GameObject recreationMap;
    [SerializeField] private GameObject cargoMap;
    [SerializeField] private GameObject engineMap;
    [SerializeField] private ScBtnRolloverHold[] deckBtns;
    [SerializeField] private ScBtnMapTip[] mapTipsWithUpgrades;

    ScSceneManager sceneManager;
    ScUpgradeManager upgradeManager;
    ScNPCManager npcManager;

    /// <summary>
    /// The map currently shown; it starts as the bridge so ToggleMap always has a map to hide.
    /// </summary>
    GameObject activeMap;

    /// <summary>
    /// One-based floor number.
    /// </summary>
    int lastFloorVisit = 1;

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        npcManager = ScGameManager.Instance.GetNPCManager();

        activeMap = bridgeMap;
    }

    public override void BeforeOpening()
    {
        lastFloorVisit = sceneManager.GetLastFloorVisited();
        ToggleMap(lastFloorVisit);
        UpdateIconsAndTooltips();
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // Clamps a floor beyond the button count to the last button; e.g. floor 9 with 7 buttons
        // becomes 7.
        if (lastFloorVisit - 1 > (deckBtns.Length - 1))
        {
            Debug.LogWarning("K: The last floor visited was set out of the deck button array length: " + lastFloorVisit + ". Defaulting to last floor");
            lastFloorVisit = deckBtns.Length;
        }
        ScInputManager.Instance.SetSelectable(deckBtns[lastFloorVisit - 1]);
        base.SetFirstSelection();
    }

    public override void AfterOpening()
    {
        base.AfterOpening();
        // The hold is forced only after the window has finished opening.
        ForceRolloverHold(lastFloorVisit);
    }


    public void ToggleMap(int floorNumber)
    {
        activeMap.SetActive(false);
        // A floor outside 1–7 matches no case, so the previous map stays active and is shown
        // again.
        switch (floorNumber)
        {
            case 1:
                activeMap = bridgeMap;
                break;
            case 2:
                activeMap = viewingMap;
                break;
            case 3:
                activeMap = livingQuartersMap;
                break;
            case 4:
                activeMap = shopsMap;
                break;
            case 5:
                activeMap = recreationMap;
                break;
            case 6:
                activeMap = cargoMap;
                break;
            case 7:
                activeMap = engineMap;
                break;

        }
        activeMap.SetActive(true);
        // Converts the one-based floor to a zero-based button index.
        DeckButtonSelected(floorNumber - 1);
    }

    public void UpdateIconsAndTooltips()
    {
        for(int i = 0; i < mapTipsWithUpgrades.Length; i++)
        {
            mapTipsWithUpgrades[i].RefreshMapTipUpgrade(upgradeManager, npcManager);
        }
    }

    public void DeckButtonSelected(int activeIndex)
    {
        // Ends the hold on every button except the active one, which is left as it is.
        for (int i = 0; i < deckBtns.Length; i++)
        {
            if (activeIndex != i)
            {
                deckBtns[i].RolloverHoldEnd();
            }
        }
    }

    public void ForceRolloverHold(int activeIndex)
    {
        // Takes a one-based floor, unlike DeckButtonSelected, which takes a zero-based index.
        deckBtns[activeIndex - 1].RolloverHoldForceStart();
    }
}
