/*
 * Shows the player, ship and cat names on the settings tab and offers renaming. Each rename button
 * records which name to change and closes the captain window. That window's AfterClosing reads
 * GetRenameOption and opens the naming window. Refreshing resets the choice to None, and the cat
 * option is shown only while the cat NPC is on the crew.
 */
using TMPro;
using UnityEngine;

public class ScWndCaptainTabSettings : ScWindowBhvrTab
{
    [SerializeField] ScWndCaptain wndCaptn;
    [SerializeField] ScNPCData catData;

    [SerializeField] GameObject catRenameOption;

    [SerializeField] private TextMeshProUGUI playerText;
    [SerializeField] private TextMeshProUGUI shipText;
    [SerializeField] private TextMeshProUGUI catText;

    private ScNPCManager npcManager;
    /// <summary>
    /// Stays None until a rename button sets it; it is read once the captain window has closed.
    /// </summary>
    private CustomNames renameOption = CustomNames.None;

    #region UISetup
    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow(); 
        npcManager = ScGameManager.Instance.GetNPCManager();
    }

    public void RefreshCaptainSettings()
    {
        RefreshCaptnSettingsOptions();
    }
    #endregion

    #region Setup
    private void RefreshCaptnSettingsOptions()
    {
        renameOption = CustomNames.None;

        // npcManager comes from SetUpTabWindow, which must run before any refresh.
        bool isCatOnCrew = npcManager.GetNPCSave(catData).OnCrew();
        catRenameOption.SetActive(isCatOnCrew);

        ScPlayerStatsSave playerStatsSave = ScPlayerStats.Instance.GetPlayerStatsSave();
        playerText.text = playerStatsSave.GetPlayerName();
        shipText.text = playerStatsSave.GetShipName();
        catText.text = playerStatsSave.GetCatName();
    }
    #endregion

    #region Renaming
    public void RenamePlayer()
    {
        renameOption = CustomNames.Player;
        wndCaptn.CloseSelf();
    }

    public void RenamePet()
    {
        renameOption = CustomNames.Cat;
        wndCaptn.CloseSelf();
    }

    public void RenameShip()
    {
        renameOption = CustomNames.Ship;
        wndCaptn.CloseSelf();
    }

    public CustomNames GetRenameOption()
    {
        return renameOption;
    }
    #endregion
}
