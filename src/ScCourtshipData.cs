/*
 * Describes one courtship date as a Unity asset: which of two cinematics to play, and which name
 * and sprite to show. The name and sprite depend on whether an optional gating upgrade has been
 * completed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/NPC/New Courtship")]
public class ScCourtshipData : ScSaveIDData
{
    [SerializeField] private ScCinematicData courtshipCine01;
    [SerializeField] private ScCinematicData courtshipCine02;
    [SerializeField] private Sprite dateSpriteUnlocked;
    [SerializeField] private Sprite dateSpriteLocked;
    [SerializeField] private ScUpgradeData lockedByUpgrade;

    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "courtship_";
        return saveIDPrefix;
    }

    const string LOCKED_ICON_KEY = "courtship_locked";

    public ScCinematicData GetCourtshipCineDate(int previousNumberOfDates)
    {
        // Date counts 0 and 1 play the first cinematic; from previousNumberOfDates 2 upward (the
        // third date on) the second one plays.
        if(previousNumberOfDates < 2)
        {
            return courtshipCine01;
        }
        return courtshipCine02;
    }
    public string GetCourtshipName()
    {
        if(IsCourtshipUnlocked())
        {
            return ScLocalizationManager.Instance.GetUIText(saveID).InterfaceText;
        }
        return ScLocalizationManager.Instance.GetUIText(LOCKED_ICON_KEY).InterfaceText;
    }
    public Sprite GetCourtshipSprite()
    {
        if(IsCourtshipUnlocked())
        {
            return dateSpriteUnlocked;
        }
        return dateSpriteLocked;
    }
    public bool IsCourtshipUnlocked()
    {
        // Unity's object truth test treats an unassigned upgrade as false, so an ungated courtship
        // counts as unlocked.
        if(lockedByUpgrade)
        {
            if(!ScGameManager.Instance.GetUpgradeManager().IsUpgradeCompleted(lockedByUpgrade))
            {
                return false;
            }
        }
        return true;
    }
}
