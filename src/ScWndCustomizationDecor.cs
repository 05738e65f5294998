/*
 * Lets the player pick wall and floor textures for each tilemap area. UpdateArea loads the area's
 * tilemap save, records its saved wall and floor indexes, and copies them into the pending new
 * indexes. Each wall or floor step writes the chosen texture straight into the save through
 * SaveNewTexture, so the preview is live, while the recorded indexes let ResetChanges write the
 * originals back. Closing asks for confirmation through a message box. closeAfterOverlayCloses is
 * set before the answer arrives, so the window closes on the next SetFirstSelection whatever the
 * answer. Area steps skip areas locked by an upgrade, and texture steps skip locked textures.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndCustomizationDecor : ScWindowBhvr
{
    [SerializeField] private ScCustomDirectoryData customDataDirectory;
    [SerializeField] private string confirmKey;


    [SerializeField] private Image wallImage;
    [SerializeField] private Image floorImage;
    [SerializeField] private TextMeshProUGUI areaText;
    [SerializeField] private TextMeshProUGUI wallText;
    [SerializeField] private Image wallDisplay;
    [SerializeField] private TextMeshProUGUI floorText;
    [SerializeField] private Image floorDisplay;

    //get player customizaiton
    private ScPlayerCustomize playerCustomize;

    private bool subscribed;
    private bool closeAfterOverlayCloses;
    private bool closeBtnPressed;


    //access to save for tilemap, as well as tilemapdata
    private ScCustomTilemapSave activeTilemapSave;

    //index save
    private int areaIndex;
    /// <summary>
    /// Wall and floor indexes as they were when the area was loaded; ResetChanges restores these.
    /// </summary>
    private int wallIndex;
    private int floorIndex;
    /// <summary>
    /// Pending choices the player is stepping through; they start equal to the saved indexes.
    /// </summary>
    private int newWallIndex;
    private int newFloorIndex;


    private void OnDisable()
    {
        if (subscribed)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ApplyChangesOption;
        }
    }

    /// <summary>
    /// UpdateArea and the texture methods use playerCustomize, so this setup must run before any
    /// area is shown.
    /// </summary>
    public override void SetUpWindow()
    {
        playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
    }

    /// <summary>
    /// Jumps straight to an area by index, with no lock check, and reloads its saved textures.
    /// </summary>
    public void UpdateStationIndex(int indexToSet)
    {
        areaIndex = indexToSet;
        UpdateArea(areaIndex);
    }

    public override void BeforeOpening()
    {
        closeAfterOverlayCloses = false;
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        if (closeAfterOverlayCloses)
        {
            CloseSelf();
            return;
        }

        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        base.SetFirstSelection();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
    }

    public override void GoBackOrClose()
    {
        ApplyChanges(true);
    }

    public void ApplyChanges(bool closeBtn)
    {
        ScUIManager.Instance.CreateMessageBox(confirmKey);
        ScUIManager.Instance.OptionSelectedListeners += ApplyChangesOption;
        subscribed = true;
        // The flag is raised here rather than in ApplyChangesOption, so option 2 and every other
        // answer both lead to closing.
        closeAfterOverlayCloses = true;
        closeBtnPressed = closeBtn;
    }

    public void ApplyChangesOption(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= ApplyChangesOption;
        subscribed = false;

        if (optionSelected == 2)
        {
            return;
        }

        // GoBackOrClose always passes true, so any answer other than 2 reverts the live textures
        // to the values saved on area load.
        if (closeBtnPressed)
        {
            ResetChanges();
        }
    }

    public void ResetChanges()
    {
        //only do operations where index was changed
        if (newWallIndex != wallIndex)
        {
            UpdateWallTexture(wallIndex);
        }

        if (newFloorIndex != floorIndex)
        {
            UpdateFloorTexture(floorIndex);
        }

        // Afterwards the pending indexes equal the saved ones, and both labels and images are
        // redrawn.
        SetAllNextIndexesToSavedIndexes();
    }

    private void SetAllNextIndexesToSavedIndexes()
    {
        newWallIndex = wallIndex;
        UpdateWallDisplay();
        newFloorIndex = floorIndex;
        UpdateFloorDisplay();
    }

    public void IncreaseAreaIndex()
    {
        areaIndex = GetAreaIndexIncrease(customDataDirectory.tilemapAreasData, areaIndex);
        UpdateArea(areaIndex);
    }

    public void DecreaseAreaIndex()
    {
        areaIndex = GetAreaIndexDecrease(customDataDirectory.tilemapAreasData, areaIndex);
        UpdateArea(areaIndex);
    }

    private void UpdateArea(int index)
    {
        //Init values
        activeTilemapSave = playerCustomize.GetCustomTilemap(customDataDirectory.tilemapAreasData[index]);
        // The saved texture data carries its own position in the list, and that position seeds
        // both the saved and the pending indexes.
        wallIndex = activeTilemapSave.wallTextureData.indexInList;
        floorIndex = activeTilemapSave.floorTextureData.indexInList;

        areaText.text = activeTilemapSave.tileAreaData.GetNameOfArea();

        SetAllNextIndexesToSavedIndexes();

    }

    public void IncreaseWallIndex()
    {
        // Searches from the pending index, not the saved one, so repeated presses keep moving
        // along the list.
        newWallIndex = GetTextureIndexIncrease(customDataDirectory.wallTextures, newWallIndex);
        UpdateWallTexture(newWallIndex);
    }

    public void DecreaseWallIndex()
    {
        newWallIndex = GetTextureIndexDecrease(customDataDirectory.wallTextures, newWallIndex);
        UpdateWallTexture(newWallIndex);
    }

    private void UpdateWallTexture(int index)
    {
        // The save is changed at once; only wallIndex still holds the value to go back to.
        playerCustomize.SaveNewTexture(CustomParts.WallTexture, activeTilemapSave, customDataDirectory.wallTextures[index]);
        UpdateWallDisplay();
    }

    private void UpdateWallDisplay()
    {
        // The label shows the pending index number, while the sprite is read back from the save
        // after the write.
        wallText.text = newWallIndex.ToString();
        // A save with no wall texture hides both the swatch and the larger display.
        if (activeTilemapSave.wallTextureData != null)
        {
            wallImage.sprite = activeTilemapSave.wallTextureData.itemSprite;
            wallDisplay.sprite = wallImage.sprite;
            wallImage.enabled = true;
            wallDisplay.enabled = true;
        }
        else
        {
            wallImage.enabled = false;
            wallDisplay.enabled = false;
        }

    }

    public void IncreaseFloorIndex()
    {
        newFloorIndex = GetTextureIndexIncrease(customDataDirectory.floorTextures, newFloorIndex);
        UpdateFloorTexture(newFloorIndex);
    }

    public void DecreaseFloorIndex()
    {
        newFloorIndex = GetTextureIndexDecrease(customDataDirectory.floorTextures, newFloorIndex);
        UpdateFloorTexture(newFloorIndex);
    }

    private void UpdateFloorTexture(int index)
    {
        playerCustomize.SaveNewTexture(CustomParts.FloorTexture, activeTilemapSave, customDataDirectory.floorTextures[index]);
        UpdateFloorDisplay();
    }

    private void UpdateFloorDisplay()
    {
        floorText.text = newFloorIndex.ToString();
        if (activeTilemapSave.floorTextureData != null)
        {
            floorImage.sprite = activeTilemapSave.floorTextureData.itemSprite;
            floorDisplay.sprite = floorImage.sprite;
            floorImage.enabled = true;
            floorDisplay.enabled = true;
        }
        else
        {
            floorImage.enabled = false;
            floorDisplay.enabled = false;
        }

    }


    private int GetTextureIndexIncrease(ScItemDataCustomize[] textureData, int startingIndex)
    {
        // Cycles forward past locked textures. With a length of 5, a start of 4, and index 0
        // unlocked, the first loop is empty and the wrap returns 0.
        for (int i = (startingIndex + 1); i < textureData.Length; i++)
        {
            if (!textureData[i].locked)
            {
                return i;
            }
        }

        // The wrap reaches startingIndex, so a single unlocked texture returns itself, and an
        // all-locked list returns the start.
        for (int i = 0; i <= startingIndex; i++)
        {
            if (!textureData[i].locked)
            {
                return i;
            }
        }
        return startingIndex;
    }


    private int GetTextureIndexDecrease(ScItemDataCustomize[] textureData, int startIndex)
    {
        // Cycles backward; from index 0 the first loop is skipped and the search wraps from the
        // last entry down to startIndex.
        for (int i = (startIndex - 1); i >= 0; i--)
        {
            if (!textureData[i].locked)
            {
                return i;
            }
        }

        for (int i = (textureData.Length - 1); i >= startIndex; i--)
        {
            if (!textureData[i].locked)
            {
                return i;
            }
        }
        return startIndex;
    }

    private int GetAreaIndexIncrease(ScCustomTilemapData[] tilemapData, int startIndex)
    {
        // Areas are skipped when IsLockedByUpgrade reports true; otherwise the search follows the
        // same forward wrap as the texture helper.
        for (int i = (startIndex + 1); i < tilemapData.Length; i++)
        {
            if (!tilemapData[i].IsLockedByUpgrade())
            {
                return i;
            }
        }

        for (int i = 0; i <= startIndex; i++)
        {
            if (!tilemapData[i].IsLockedByUpgrade())
            {
                return i;
            }
        }
        return startIndex;
    }


    private int GetAreaIndexDecrease(ScCustomTilemapData[] tilemapData, int startIndex)
    {
        for (int i = (startIndex - 1); i >= 0; i--)
        {
            if (!tilemapData[i].IsLockedByUpgrade())
            {
                return i;
            }
        }

        // The backward wrap stops at startIndex, so when no other area is available the current
        // area is kept.
        for (int i = (tilemapData.Length - 1); i >= startIndex; i--)
        {
            if (!tilemapData[i].IsLockedByUpgrade())
            {
                return i;
            }
        }
        return startIndex;
    }


}
