/*
 * Fills a save-slot detail panel from a loaded player save: player name, calendar date, play time,
 * credits, current location, and a preview of the player model recolored with that save's
 * palettes. UpdateSaveDetails fills every field and then shows the panel. DisableSaveBox hides it,
 * and clicking it asks the linked save box to load the file. The recolor builds a 256×256 lookup
 * texture, fills it black, writes each palette's replacement colors at their texel coordinates,
 * and passes the texture to the UI player model.
 */
using UnityEngine;
using UI;

public class ScWndMainMenuSaveDetails : ScSelectableUI
{
    [Header("SAVE SLOT DETAILS")]
    [SerializeField] private ScWndMainMenuSaveBox saveBox;
    [SerializeField] private TMPro.TextMeshProUGUI userName;
    [SerializeField] private ScDateHeader dateHeader;
    [SerializeField] private TMPro.TextMeshProUGUI playTimeHoursAmt;
    [SerializeField] private TMPro.TextMeshProUGUI playTimeMinsAmt;
    [SerializeField] private TMPro.TextMeshProUGUI credits;

    [SerializeField] private TMPro.TextMeshProUGUI locationName;
    [SerializeField] private UnityEngine.UI.Image locationIcon;

    //Set Up Color Palette
    [SerializeField] private ScWndUIPlayer uiPlayerModel;
    [SerializeField] private ScCustomDirectoryData customDirectory;
    /// <summary>
    /// Lookup texture, rebuilt on every CreateColorPaletteForSave call; SwapColor writes into it,
    /// so it must exist before any palette is swapped.
    /// </summary>
    Texture2D customTex;

    public void UpdateSaveDetails(ScPlayerSave playerLoad)
    {
        ScPlayerStatsSave playerStatSave = playerLoad.GetPlayerStatsSave();
        ScPlayerCustomizeSave customizePlayerSave= playerLoad.GetPlayerCustomizationSave();

        userName.text = playerStatSave.GetPlayerName();
        dateHeader.UpdateDateFromSave(playerLoad.GetCalendarSave());

        // Play time is stored as minutes; e.g. 135.7 minutes gives 2 hours and 15 minutes, shown
        // as "02" and "15".
        float playTimeMins = playerStatSave.GetPlaytimeMins();
        int playTimeHour = Mathf.FloorToInt((playTimeMins / 60f));
        playTimeMinsAmt.text = Mathf.FloorToInt(playTimeMins % 60).ToString("00");
        // Hours are padded to two digits only below 10; 123 hours prints "123".
        if (playTimeHour < 10)
        {
            playTimeHoursAmt.text = "0" + playTimeHour.ToString();
        }
        else
        {
            playTimeHoursAmt.text = playTimeHour.ToString();
        }

        SetLocationSaveDetails(playerLoad);

        CreateColorPaletteForSave(customizePlayerSave);

        uiPlayerModel.SetUIPlayer(customizePlayerSave);
        uiPlayerModel.SetUIPlayerMode(true);

        // The "#,###" format groups thousands with the current culture's separator, e.g. 12345
        // prints "12,345".
        credits.text = playerStatSave.GetStat(PlayerStat.Credits).ToString("#,###");

        // The panel is shown only after every field is filled.
        gameObject.SetActive(true);
    }

    public void DisableSaveBox()
    {
        gameObject.SetActive(false);
    }

    public override void ClickAction()
    {
        saveBox.LoadSaveFile();
    }

    public void SetLocationSaveDetails(ScPlayerSave playerSave)
    {
        // Resolves the current location ID to its data, then finds the matching save by that
        // data's saveID; the dictionary indexer throws KeyNotFoundException if no entry exists.
        ScLocationManager locManager = ScGameManager.Instance.GetLocationManager();
        ScNavigationSave navSave = playerSave.GetNavigationSave();
        ScLocationData locationData = locManager.GetLocationData(navSave.GetCurLocationID());
        ScLocationSave locationSave = playerSave.GetLocationSaveDict()[locationData.saveID];
        // The data reference is linked before reading the name and sprite, which come through the
        // save.
        locationSave.SetLocationDataRef(locationData);

        locationName.text = locationSave.GetLocationName();
        locationIcon.sprite = locationSave.GetLocationSprite();
       
    }


    public void CreateColorPaletteForSave(ScPlayerCustomizeSave customSave)
    {
        // No mip chain. Point filtering below makes the shader read exact texels, with no blending
        // between neighbouring palette entries.
        customTex = new Texture2D(256, 256, TextureFormat.RGBA32, false, false);
        customTex.filterMode = FilterMode.Point;
        // Any texel that no palette writes stays black.
        for (int x = 0; x < customTex.width; x++)
        {
            for (int y = 0; y < customTex.height; y++)
            {
                SwapColor(x, y, Color.black);
            }
        }

        // Links the save to the directory before its palettes are read.
        customSave.LinkData(customDirectory);

        SwapColorPalette(customSave.skinColorPalette.GetReplaceColors());
        SwapColorPalette(customSave.shirtColorPalette.GetReplaceColors());
        SwapColorPalette(customSave.pantColorPalette.GetReplaceColors());
        SwapColorPalette(customSave.shoeColorPalette.GetReplaceColors());
        SwapColorPalette(customSave.eyeColorPalette.GetReplaceColors());
        SwapColorPalette(customSave.hairColorPalette.GetReplaceColors());
        SwapColorPalette(customSave.facialColorPalette.GetReplaceColors());

        // Non-editable colors are written last, so they overwrite any palette entry at the same
        // coordinate.
        SwapColorPalette(customDirectory.noneditableColors.GetReplaceColors());

        // Create the instanced material
        uiPlayerModel.CreateInstanceMaterial();

        // Pass the custom texture to the shader
        uiPlayerModel.SetColors(customTex);
    }

    public void SwapColorPalette(ScColorReplace[] colorsToReplace)
    {
        for (int i = 0; i < colorsToReplace.Length; i++)
        {
            SwapColor(colorsToReplace[i].GetColorToReplaceX(), colorsToReplace[i].GetColorToReplaceY(), colorsToReplace[i].GetNewColor());

        }
        // SetPixel changes stay CPU-side until Apply uploads them, so each palette is uploaded
        // once all its entries are written.
        customTex.Apply();
    }

    void SwapColor(int indexX, int indexY, Color colorToSwap)
    {
        customTex.SetPixel(indexX, indexY, colorToSwap);
    }

}
