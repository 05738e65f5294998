/*
 * Holds one upgrade's settings: preview image, construction days, material and credit costs, store
 * items, email, stat reward and NPC walk schedules. Localized text is not serialized. BuildText
 * must run before the name, category, description or purchase-response getters, because they read
 * upgradeText. Unlock is the completion hook that subclasses extend. It reports to the tracker,
 * queues the optional email and updates walk schedules.
 */
using UnityEngine;

public class ScUpgradeData : ScSaveIDData
{
    [SerializeField] Sprite previewImage;
    [SerializeField] int constructionDays;

    [SerializeField] ScItemAmount[] upgradeMaterials;
    [SerializeField] int creditAmount;

    [SerializeField] bool hasLockedTooltipOnMap;

    [SerializeField] ScStoreItemData[] storeItemsToAddWhenCompleted;

    [SerializeField] ScEmailData emailWhenUpgraded;

    /// <summary>
    /// Defaults to true, so GetStatReward warns about a missing reward unless this is cleared.
    /// </summary>
    [SerializeField] bool hasStatReward = true;
    [SerializeField] ScStatReward statReward;

    [SerializeField] ScWalkSchedule[] updateWalkSchedules;

    /// <summary>
    /// Not serialized; it is set only by BuildText, from localization keyed by saveID.
    /// </summary>
    ScUpgradeText upgradeText;

    public Sprite GetUpgradeImage()
    {
        return previewImage;
    }

    public string GetUpgradeName()
    {
        return upgradeText.UpgradeName;
    }

    public string GetUpgradeCategory()
    {
        return upgradeText.UpgradeCategory;
    }

    public string GetUpgradeDescription()
    {
        return upgradeText.UpgradeDescription;
    }

    public ScGeneralText GetPurchaseResponse()
    {
        return upgradeText.PurchaseResponse;
    }

    public int GetConstructionDays()
    {
        return constructionDays;
    }

    // need item name and amount
    public ScItemAmount[] GetSuppliesNeeded()
    {
        return upgradeMaterials;
    }
    
    public int GetCreditsAmount()
    {
        return creditAmount;
    }

    public bool HasTooltipLock()
    {
        return hasLockedTooltipOnMap;
    }

    // need item name, quantity of items, owner, unlock to add to store
    public ScStoreItemData[] GetStoreItemsToUnlock()
    {
        return storeItemsToAddWhenCompleted;
    }

    public override string GetSaveIDPrefix()
    {
        // The prefix is stored in the inherited saveIDPrefix field as well as returned.
        saveIDPrefix = "upgrade_";
        return saveIDPrefix;
    }

    public void BuildText()
    {
        upgradeText = ScLocalizationManager.Instance.GetUpgradeText(saveID);
    }

    /// <summary>
    /// Base upgrades are never restricted; subclasses override this.
    /// </summary>
    public virtual bool Restricted()
    {
        return false;
    }

    public virtual void Unlock()
    {
        ScTrackerManager.Instance.UpgradeFinished(this);
        if (emailWhenUpgraded != null)
        {
            ScGameManager.Instance.GetEmailManager().AddEmail(emailWhenUpgraded);
        }
        UpdateWalkingSchedules();
    }

    public ScStatReward GetStatReward()
    {
        // Only warns; the missing reward is still returned.
        if (hasStatReward && statReward == null)
        {
            Debug.LogWarning("K: You are completing an upgrade that does not have a stat reward associated with it. Add a stat reward to the upgrade data file.: " + this.name);
        }
        return statReward;
    }

    public void UpdateWalkingSchedules()
    {
        // NPCs already on the target schedule are skipped. Unlocked NPCs change through the NPC
        // manager, while locked ones only get the schedule's saveID written to their save.
        if (updateWalkSchedules != null && updateWalkSchedules.Length > 0)
        {
            ScNPCManager npcMan = ScGameManager.Instance.GetNPCManager();
            for (int i = 0; i < updateWalkSchedules.Length; i++)
            {
                ScNPCSave npcSave = npcMan.GetNPCSave(updateWalkSchedules[i].GetNPCOwner());
                if (npcSave.GetWalkSchedule() != updateWalkSchedules[i])
                {
                    if (npcSave.IsUnlocked())
                    {
                        npcMan.ChangeWalkSchedule(updateWalkSchedules[i]);
                    }
                    else
                    {
                        npcSave.ChangeWalkingSchedule(updateWalkSchedules[i].saveID);
                    }
                }
            }
        }
    }
}
