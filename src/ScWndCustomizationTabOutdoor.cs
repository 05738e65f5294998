/*
 * Runs the outdoor customization tab: helmet, spacesuit colour and shuttle are each a list index
 * stepped by arrow buttons. It keeps a saved snapshot and a preview copy of each index, like the
 * indoor tab. Each step is passed at once to playerCustomize and shown in a label, with the model
 * or the shuttle preview refreshed. ResetChanges restores the snapshot taken at the last
 * ResetTabWindow. SetUpTabWindow has to run before ResetTabWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScWndCustomizationTabOutdoor : ScWindowBhvrTab
{
    [SerializeField] private ScWndCustomization wndCustomization;
    [SerializeField] private ScCustomDirectoryData customDataDirectory;
    [SerializeField] private TextMeshProUGUI helmetText;
    [SerializeField] private TextMeshProUGUI spacesuitText;
    [SerializeField] private TextMeshProUGUI shuttleText;
    [SerializeField] private ScWndUIPlayer uiplayerModel;
    [SerializeField] private Image shuttlePreview;

    private ScPlayerCustomize playerCustomize;
    private ScPlayerCustomizeSave customSave;
    /// <summary>
    /// Snapshot taken in ResetTabWindow. The three new* fields below hold the indices being
    /// previewed.
    /// </summary>
    private int helmetIndex;
    private int spacesuitIndex;
    private int shuttleIndex;
    private int newHelmetIndex;
    private int newSpacesuitIndex;
    private int newShuttleIndex;


    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();
        playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
    }

    /// <summary>
    /// Reads the current save and copies its three indices into the snapshot, then syncs the
    /// previews and labels to it.
    /// </summary>
    public override void ResetTabWindow()
    {
        base.ResetTabWindow();
        customSave = playerCustomize.GetPlayerCustomizationSave();
        helmetIndex = customSave.helmetData.indexInList;
        spacesuitIndex = customSave.spacesuitColorPalette.indexInList;
        shuttleIndex = customSave.shuttleData.indexInList;
        SetAllNextIndexesToSavedIndexes();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }

    /// <summary>
    /// Re-applies only parts that differ from the snapshot, then resyncs, because each Update
    /// method writes its label from the preview index rather than from its argument.
    /// </summary>
    public void ResetChanges()
    {
        if(newHelmetIndex != helmetIndex)
        {
            UpdateHelmet(helmetIndex);
        }
        if(newSpacesuitIndex != spacesuitIndex)
        {
            UpdateSpacesuitPalette(spacesuitIndex);
        }
        if(newShuttleIndex != shuttleIndex)
        {
            UpdateShuttle(shuttleIndex);
        }
        SetAllNextIndexesToSavedIndexes();
    }

    /// <summary>
    /// The shuttle preview image is set only in UpdateShuttle, so this method leaves that image as
    /// it was.
    /// </summary>
    private void SetAllNextIndexesToSavedIndexes()
    {
        newHelmetIndex = helmetIndex;
        helmetText.text = newHelmetIndex.ToString();
        newSpacesuitIndex = spacesuitIndex;
        spacesuitText.text = newSpacesuitIndex.ToString();
        newShuttleIndex = shuttleIndex;
        shuttleText.text = newShuttleIndex.ToString();
    }

    public void IncreaseHelmet()
    {
        newHelmetIndex = wndCustomization.GetAttachmentIndexIncrease(customDataDirectory.helmets, newHelmetIndex);
        UpdateHelmet(newHelmetIndex);
    }

    public void DecreaseHelmet()
    {
        newHelmetIndex = wndCustomization.GetAttachmentIndexDecrease(customDataDirectory.helmets, newHelmetIndex);
        UpdateHelmet(newHelmetIndex);
    }

    /// <summary>
    /// Stores the helmet attachment, then rebuilds the helmet on the model from customSave.
    /// </summary>
    private void UpdateHelmet(int index)
    {
        helmetText.text = newHelmetIndex.ToString();
        playerCustomize.SaveNewAttachment(CustomParts.Helmet, customDataDirectory.helmets[index]);
        uiplayerModel.SetHelmetAttachment(customSave);
    }

    public void IncreaseSpacesuitPalette()
    {
        newSpacesuitIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.spacesuitColors, newSpacesuitIndex);
        UpdateSpacesuitPalette(newSpacesuitIndex);
    }

    public void DecreaseSpacesuitPalette()
    {
        newSpacesuitIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.spacesuitColors, newSpacesuitIndex);
        UpdateSpacesuitPalette(newSpacesuitIndex);
    }

    /// <summary>
    /// The helmet on the model is rebuilt after a suit colour change as well, so the model is
    /// refreshed from the updated save.
    /// </summary>
    private void UpdateSpacesuitPalette(int index)
    {
        spacesuitText.text = newSpacesuitIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.Spacesuit, customDataDirectory.spacesuitColors[index]);
        uiplayerModel.SetHelmetAttachment(customSave);
    }

    public void IncreaseShuttle()
    {
        newShuttleIndex = wndCustomization.GetAttachmentIndexIncrease(customDataDirectory.shuttleCrafts, newShuttleIndex);
        UpdateShuttle(newShuttleIndex);
    }

    public void DecreaseShuttle()
    {
        newShuttleIndex = wndCustomization.GetAttachmentIndexDecrease(customDataDirectory.shuttleCrafts, newShuttleIndex);
        UpdateShuttle(newShuttleIndex);
    }

    private void UpdateShuttle(int index)
    {
        shuttleText.text = newShuttleIndex.ToString();
        playerCustomize.SaveNewAttachment(CustomParts.Shuttle, customDataDirectory.shuttleCrafts[index]);
        // Shuttles without a side sprite hide the preview image instead of keeping the previous
        // one.
        if(customSave.shuttleData.GetSideSprite() != null)
        {
            shuttlePreview.sprite = customSave.shuttleData.GetSideSprite();
            shuttlePreview.enabled = true;
        }
        else
        {
            shuttlePreview.enabled = false;
        }
    }
}
