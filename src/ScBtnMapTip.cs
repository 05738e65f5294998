/*
 * Map tooltip button that shows a hand image when selected with the virtual mouse and hides it on
 * deselection or disable. RefreshMapTipUpgrade rewrites the tooltip and the optional before and
 * after icons from one upgrade's state and one NPC's crew state. The crew check runs second, so
 * its text replaces the upgrade text.
 */
using UnityEngine;

public class ScBtnMapTip : ScSelectableUI
{
    [Header("MAP TIP FIELDS")]
    [SerializeField]
    private GameObject handImage;

    [Header("OPTIONAL: UPGRADE TIP CHANGES")]
    [SerializeField]
    private GameObject beforeIcon;
    [SerializeField]
    private GameObject afterIcon;
    [SerializeField]
    private string keyInConstruction;
    [SerializeField]
    private string keyComplete;
    [SerializeField]
    private ScUpgradeData upgradeToCheck;

    [SerializeField]
    private string keyCrewActive;
    [SerializeField]
    private ScNPCData npcToCheck;

    /// <summary>
    /// Latched: each becomes true once its check succeeds or when nothing is assigned to check, and
    /// from then on it is never queried again.
    /// </summary>
    private bool upgradeComplete;
    private bool crewComplete;

    protected override void OnDisable()
    {
        base.OnDisable();
        handImage.SetActive(false);
    }

    protected override void SelectUI()
    {
        base.SelectUI();
        handImage.SetActive(ScMouse.Instance.UsingVirtualMouse());
    }

    protected override void DeselectUI()
    {
        base.DeselectUI();
        handImage.SetActive(false);
    }

    #region Map Tip Upgrade
    public void RefreshMapTipUpgrade(ScUpgradeManager um, ScNPCManager npcManager)
    {
        if (upgradeToCheck == null)
        {
            upgradeComplete = true;
        }

        if (npcToCheck == null)
        {
            crewComplete = true;
        }

        //Check for the upgrade first, which takes priority
        if (!upgradeComplete)
        {
            upgradeComplete = um.IsUpgradeCompleted(upgradeToCheck);

            //IF upgrade is complete, change tooltip and turn off not in construction symbol
            if (upgradeComplete)
            {
                ChangeIcon(true);//COMPLETE game icon
                ChangeTooltipText(keyComplete);
            } else if (um.IsUpgradeInConstruction(upgradeToCheck))
            {
                // An upgrade under construction changes only the tooltip and leaves the icons as
                // they are.
                ChangeTooltipText(keyInConstruction);
            } else
            { //set views back to up item
                ChangeIcon(false);
            }
        }

        //prioritize upgrades, then crew locations
        if (!crewComplete)
        {
            // Example: if the upgrade is complete and the NPC is on crew in the same refresh,
            // keyComplete is set first and then overwritten by keyCrewActive.
            crewComplete = npcManager.GetNPCSave(npcToCheck).OnCrew();

            if (crewComplete)
            {
                ChangeTooltipText(keyCrewActive);
            }
        }

        // Empty or null text turns the tooltip off.
        hasTooltip = tooltipText != null && tooltipText != string.Empty;
    }

    private void ChangeIcon(bool upgradeComplete)
    {
        if (beforeIcon != null)
        {
            beforeIcon.SetActive(!upgradeComplete);
        }

        if (afterIcon != null)
        {
            afterIcon.SetActive(upgradeComplete);
        }
    }

    private void ChangeTooltipText(string key)
    {
        if (key != null && key != string.Empty)
        {
            tooltipKey = key;
            tooltipText = ScLocalizationManager.Instance.GetUIText(key).InterfaceText;
        }
    }
    #endregion
}
