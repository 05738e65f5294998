/*
 * Recolors the player by palette swap: a 256x256 point-filtered lookup texture is shared by the
 * body, arm, hair and facial hair sprite materials, and each palette entry writes a new color at
 * an (x, y) cell of it. Awake builds a default save from the directory indexes, fills the texture
 * and applies every palette and attachment, and LoadSave later replaces that save and reapplies
 * everything. Setters for colors, attachments, gender and tile textures first record the choice in
 * the save and then refresh the visuals. Unlocking marks an item's data as unlocked, records it in
 * the save and, when the item was new, raises a notification.
 */
using System.Collections;
using UnityEngine;

public class ScPlayerCustomize : MonoBehaviour
{
    [SerializeField] bool startAsFemale;
    [SerializeField] SpriteRenderer bodyFemaleSprite;
    [SerializeField] SpriteRenderer armsFemaleSprite;
    [SerializeField] SpriteRenderer bodyMaleSprite;
    [SerializeField] SpriteRenderer armsMaleSprite;
    [SerializeField] SpriteRenderer bodySpacesuitSprite;
    [SerializeField] SpriteRenderer armsSpacesuitSprite;
    [SerializeField] SpriteRenderer hairSprite;
    [SerializeField] SpriteRenderer facialHairSprite;

    [SerializeField] ScPlayerAttachment hatAttachment;
    [SerializeField] ScPlayerAttachment helmetAttachment;
    [SerializeField] ScPlayerAttachment hairAttachment;
    [SerializeField] ScPlayerAttachment accessoryAttachment;
    [SerializeField] ScPlayerAttachment facialHairAttachment;

    /// <summary>
    /// Holds every selectable item array, and the current index into each, that Awake reads to
    /// build the default save.
    /// </summary>
    [SerializeField] ScCustomDirectoryData customDataDirectory;
    [SerializeField] ScPlayerController playerController;
    /// <summary>
    /// Single source of current choices; replaced wholesale by LoadSave, so other components should
    /// fetch it through GetPlayerCustomizationSave rather than caching it.
    /// </summary>
    ScPlayerCustomizeSave customizeSave;

    /// <summary>
    /// Lookup texture shared by all eight sprite materials; a cell still black counts as unassigned
    /// for the duplicate check.
    /// </summary>
    Texture2D swapTex;
    const int COLOR_PALETTE_WIDTH = 256;
    const int COLOR_PALETTE_HEIGHT = 256;
    string[] colorListHex;
    /// <summary>
    /// When true, SwapColor warns if it writes to a cell that is no longer black; on only from the
    /// initial fill until the end of Awake's first SetAllColors.
    /// </summary>
    bool checkColorValues;

    const string NOTIFYATTACHMENT = "new_customize_player";
    const string NOTIFYDECO = "new_customize_area";

    ScMapManager mapManager;


    public Texture2D GetSwapColors()
    {
        return swapTex;
    }

    public ScPlayerCustomizeSave GetPlayerCustomizationSave()
    {
        return customizeSave;
    }

    public string GetSkinID()
    {
        return customizeSave.GetSkinSaveID();
    }

    void Awake()
    {
        // Must run before the save is built, since the constructor arguments read the index fields
        // this sets.
        customDataDirectory.SetIndexes(startAsFemale);
        customizeSave = new ScPlayerCustomizeSave(startAsFemale, 
            customDataDirectory.skinColors[customDataDirectory.skinIndex], customDataDirectory.spacesuitColors[customDataDirectory.spacesuitIndex],
            customDataDirectory.shirtColors[customDataDirectory.shirtIndex], customDataDirectory.pantColors[customDataDirectory.pantIndex], customDataDirectory.shoeColors[customDataDirectory.shoeIndex],
            customDataDirectory.eyeColors[customDataDirectory.eyeIndex], customDataDirectory.hairColors[customDataDirectory.hairColorIndex], customDataDirectory.hairStyles[customDataDirectory.hairStyleIndex],
            customDataDirectory.hats[customDataDirectory.hatIndex], customDataDirectory.helmets[customDataDirectory.helmetIndex], customDataDirectory.accessories[customDataDirectory.accessoryIndex],
            customDataDirectory.facialHairStyles[customDataDirectory.facialHairIndex], customDataDirectory.facialColors[customDataDirectory.facialColorIndex], 
            customDataDirectory.laserColors[customDataDirectory.laserIndex], customDataDirectory.shovelColors[customDataDirectory.shovelIndex],
            customDataDirectory.restorationColors[customDataDirectory.restorationIndex], customDataDirectory.waterpackColors[customDataDirectory.waterpackIndex],
            customDataDirectory.microbeToolColors[customDataDirectory.microbeToolIndex], customDataDirectory.shuttleCrafts[customDataDirectory.shuttleIndex]);

        // Dictionaries are set up before SetAllAttachments below, which asks these attachments to
        // show the saved items.
        hatAttachment.SetUpDictionary();
        helmetAttachment.SetUpDictionary();
        hairAttachment.SetUpDictionary();
        accessoryAttachment.SetUpDictionary();
        facialHairAttachment.SetUpDictionary();

        // The order matters: the texture is filled and its duplicate check is turned on in
        // CreateSwapTex, the player palettes are then checked against the non-editable ones, and
        // only then is checking switched off so later recolors can overwrite cells silently.
        CreateSwapTex();
        SetAllColors();
        checkColorValues = false;
        SetAllAttachments();
    }

    void Start()
    {
        // The map manager is only assigned here, so SaveNewTexture must not run before Start.
        mapManager = ScGameManager.Instance.GetMapManager();
        UpdateGender();
    }

    void CreateSwapTex()
    {
        // 256 by 256 gives one cell for each possible x and y byte. The warning in
        // CheckForDuplicateColor names x as red and y as green.
        swapTex = new Texture2D(COLOR_PALETTE_WIDTH, COLOR_PALETTE_HEIGHT, TextureFormat.RGBA32, false);
        swapTex.filterMode = FilterMode.Point;

        for (int x = 0; x < swapTex.width; x++)
        {
            for (int y = 0; y < swapTex.height; y++)
            {
                // Fills every cell with black before checking is enabled, so the fill itself
                // raises no warnings and black marks cells not yet assigned.
                SwapColor(x, y, Color.black);
            }
        }
        checkColorValues = true;
        // Colors no player choice can change are written first, with checking on, so a player
        // palette reusing one of their cells is reported.
        SwapColorPalette(customDataDirectory.noneditableColors.GetReplaceColors());

        // Every renderer gets the same texture object, so a later SetPixel and Apply recolors all
        // of them at once.
        bodyFemaleSprite.material.SetTexture("_SwapTex", swapTex);
        armsFemaleSprite.material.SetTexture("_SwapTex", swapTex);
        bodyMaleSprite.material.SetTexture("_SwapTex", swapTex);
        armsMaleSprite.material.SetTexture("_SwapTex", swapTex);
        bodySpacesuitSprite.material.SetTexture("_SwapTex", swapTex);
        armsSpacesuitSprite.material.SetTexture("_SwapTex", swapTex);
        hairSprite.material.SetTexture("_SwapTex", swapTex);
        facialHairSprite.material.SetTexture("_SwapTex", swapTex);

    }

    /// <summary>
    /// Runs as a coroutine but does all its work on the first step; the single yield only ends it a
    /// frame later for callers that wait on it.
    /// </summary>
    public IEnumerator LoadSave(ScPlayerSave save)
    {
        this.customizeSave = save.GetPlayerCustomizationSave();
        // Links the loaded save to the directory's data, then reloads its unlocked pieces, before
        // any visuals are refreshed from it.
        customizeSave.LinkData(customDataDirectory);
        customizeSave.LoadUnlockedCustomizationPieces(customDataDirectory);
        UpdateGender();
        SetAllColors();
        SetAllAttachments();
        yield return null;
    }

    /// <summary>
    /// Palettes are written in this order, so if two share a cell the later one, for example
    /// microbe tool over hair, wins.
    /// </summary>
    void SetAllColors()
    {
        SwapColorPalette(customizeSave.skinColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.spacesuitColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.shirtColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.pantColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.shoeColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.eyeColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.hairColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.facialColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.laserColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.shovelColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.restorationColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.waterpackColorPalette.GetReplaceColors());
        SwapColorPalette(customizeSave.microbeColorPalette.GetReplaceColors());
    }

    public void SetAllAttachments()
    {
        SetAttachment(CustomParts.HairStyle);
        SetAttachment(CustomParts.Hat);
        SetAttachment(CustomParts.Helmet);
        SetAttachment(CustomParts.Accessory);
        SetAttachment(CustomParts.FacialHair);
    }

    /// <summary>
    /// Records the palette and recolors at once; the old palette's cells stay as they were unless
    /// the new one writes the same cells.
    /// </summary>
    public void SaveNewColorPalette(CustomParts part, ScItemDataCustomize colorPalette)
    {
        customizeSave.SetColorPalette(part, colorPalette);
        SwapColorPalette(colorPalette.GetReplaceColors());
        // A shirt change also rebuilds the accessory, which is otherwise only set up from the skin
        // ID.
        if(part == CustomParts.Shirt)
        {
            SetAttachment(CustomParts.Accessory);
        }
    }

    /// <summary>
    /// Sets every cell first and calls Apply once, since pixel writes only reach the GPU copy on
    /// Apply; an empty palette just re-applies the texture.
    /// </summary>
    void SwapColorPalette(ScColorReplace[] palette)
    {
        for (int i = 0; i < palette.Length; i++)
        {
            SwapColor(palette[i].GetColorToReplaceX(), palette[i].GetColorToReplaceY(), palette[i].GetNewColor());
        }
        swapTex.Apply();
    }

    void SwapColor(int indexX, int indexY, Color colorToSwap)
    {
        if(checkColorValues)
        {
            CheckForDuplicateColor(indexX, indexY);
        }
        swapTex.SetPixel(indexX, indexY, colorToSwap);
    }

    /// <summary>
    /// Compares against black exactly, so a cell first set to pure black is never reported as a
    /// duplicate.
    /// </summary>
    public void CheckForDuplicateColor(int indexX, int indexY)
    {
        if (swapTex.GetPixel(indexX, indexY) != Color.black)
        {
            Debug.LogWarning("You are setting up more than one base colors with the same red and green values. Adjust so it is unquie: RED: " + indexX.ToString() + " GREEN: " + indexY.ToString());
        }
    }

    /// <summary>
    /// Stores the item in the save before SetAttachment reads it back from there.
    /// </summary>
    public void SaveNewAttachment(CustomParts attachPart, ScItemDataCustomize newAttachmentItem)
    {
        customizeSave.SetAttachData(attachPart, newAttachmentItem);
        SetAttachment(attachPart);
    }

    /// <summary>
    /// Helmet and accessory are built to match a color ID, the spacesuit's and the skin's
    /// respectively; parts not listed here are ignored.
    /// </summary>
    public void SetAttachment(CustomParts attachPart)
    {
        switch(attachPart)
        {
            case CustomParts.HairStyle:
                hairAttachment.SetUpAttachment(customizeSave.hairStyleData);
                break;
            case CustomParts.Hat:
                hatAttachment.SetUpAttachment(customizeSave.hatData);
                break;
            case CustomParts.Helmet:
                helmetAttachment.SetUpAttachmentMatchColor(customizeSave.helmetData, customizeSave.GetSpacesuitSaveID());
                break;
            case CustomParts.Accessory:
                accessoryAttachment.SetUpAttachmentMatchColor(customizeSave.accessoryData, customizeSave.GetSkinSaveID());
                break;
            case CustomParts.FacialHair:
                facialHairAttachment.SetUpAttachment(customizeSave.facialHairData);
                break;
        }
    }

    //=========== Tilemaps =============================================================================

    public void SaveNewTexture(CustomParts textureType, ScCustomTilemapSave tilemapSave, ScItemDataCustomize textureData)
    {
        // The texture is written to the given tile area save first, then only the active tilemaps
        // for that area and texture type are redrawn.
        tilemapSave.SetTileTexture(textureType, textureData);
        mapManager.RefreshActiveTilemaps(tilemapSave.tileAreaData, textureType);
    }

    public ScCustomTilemapSave GetCustomTilemap(ScCustomTilemapData tilemapData)
    {
        // Asks the save for the stored state of this tilemap area, passing the directory along
        // with the area data.
        return customizeSave.GetTileAreaSave(tilemapData, customDataDirectory);
    }

    /// <summary>
    /// Hair and hat are swapped for the helmet while the suit is on; facial hair and accessory are
    /// left unchanged.
    /// </summary>
    public void SpaceSuitActive(bool isActive)
    {
        if (isActive)
        {
            hairAttachment.gameObject.SetActive(false);
            hatAttachment.gameObject.SetActive(false);
            helmetAttachment.gameObject.SetActive(true);
        }
        else
        {
            hairAttachment.gameObject.SetActive(true);
            hatAttachment.gameObject.SetActive(true);
            helmetAttachment.gameObject.SetActive(false);
        }
    }

    public void SetGender(bool isFemale)
    {
        customizeSave.SetGender(isFemale);
        UpdateGender();
    }

    /// <summary>
    /// Reads gender from the save rather than a parameter, so after SetGender or LoadSave the
    /// controller follows whatever the save holds.
    /// </summary>
    void UpdateGender()
    {
        playerController.SwitchGender(customizeSave.IsPlayerFemale());
    }

    /// <summary>
    /// Sorts the item by part type into texture, attachment, clothing color or hair color handling;
    /// each branch unlocks and notifies only when the save does not already hold the item, and logs
    /// a warning otherwise.
    /// </summary>
    public void UnlockCustomizationItem(ScItemData customizationItem)
    {
        CustomParts partType = customizationItem.customData.GetCustomPartType();

        if (partType == CustomParts.WallTexture || partType == CustomParts.FloorTexture)
        {
            if (!customizeSave.IsTextureUnlocked(customizationItem, partType))
            {
                UnlockTilemapTexture(customizationItem.customData);
                // Tile textures use their own notification key; all other unlocked parts share the
                // player key.
                ScNotificationManager.Instance.AddNotificationWithItemByItem(NOTIFYDECO, customizationItem, false);
            }
            else
            {
                Debug.LogWarning("K: You are trying to unlock a customization texture piece that has aleady been unlocked in the save file: " + customizationItem.name);
            }

        }
        else if (partType == CustomParts.Accessory || partType == CustomParts.Hat || partType == CustomParts.Helmet || partType == CustomParts.HairStyle || partType == CustomParts.FacialHair)
        {
            if (!customizeSave.IsAttachmentUnlocked(customizationItem, partType))
            {
                UnlockCustomizationAttachment(customizationItem.customData);
                ScNotificationManager.Instance.AddNotificationWithItemByItem(NOTIFYATTACHMENT, customizationItem, false);
            }
            else
            {
                Debug.LogWarning("K: You are trying to unlock a customization texture piece that has aleady been unlocked in the save file: " + customizationItem.name);
            }
        }
        else if (partType == CustomParts.Pant || partType == CustomParts.Shirt)
        {
            if (!customizeSave.IsColorPaletteUnlocked(customizationItem, partType))
            {
                UnlockCustomizationColor(customizationItem.customData);
                ScNotificationManager.Instance.AddNotificationWithItemByItem(NOTIFYATTACHMENT, customizationItem, false);
            }
            else
            {
                Debug.LogWarning("K: You are trying to unlock a customization color that has aleady been unlocked in the save file: " + partType + ": " + customizationItem.name);
            }
        }
        else if (partType == CustomParts.HairColor || partType == CustomParts.FacialColor)
        {
            // Hair and facial hair colors come in pairs: whichever one is unlocked, its partner is
            // found through GetPairedHairColorItem so both get unlocked.
            ScItemData hairColorMesh = null;
            ScItemData facialColorMesh = null;
            if (partType == CustomParts.HairColor)
            {
                hairColorMesh = customizationItem;
                facialColorMesh = hairColorMesh.customData.GetPairedHairColorItem();
            }
            else
            {
                facialColorMesh = customizationItem;
                hairColorMesh = facialColorMesh.customData.GetPairedHairColorItem();
            }

            if (!customizeSave.IsColorPaletteUnlocked(hairColorMesh, partType))
            {
                UnlockCustomizationColor(hairColorMesh.customData);
                // Only the hair color item produces a notification, even when the facial color was
                // the one unlocked, so one unlock gives one message.
                ScNotificationManager.Instance.AddNotificationWithItemByItem(NOTIFYATTACHMENT, hairColorMesh, false);
            }
            else
            {
                Debug.LogWarning("K: You are trying to unlock a customization color that has aleady been unlocked in the save file: " + partType + ": " + customizationItem.name);
            }

            // The partner is checked and unlocked separately, so an already unlocked partner only
            // logs a warning and does not stop the other.
            if (!customizeSave.IsColorPaletteUnlocked(facialColorMesh, partType))
            {
                UnlockCustomizationColor(facialColorMesh.customData);
            }
            else
            {
                Debug.LogWarning("K: You are trying to unlock a customization color that has aleady been unlocked in the save file: " + partType + ": " + customizationItem.name);
            }
        }
        else
        {
            Debug.LogWarning("K: Unlocking this custom part is not set up and will do nothing: " + partType + " " + customizationItem.name + " Functionalty will need to be designed if needed.");
        }


    }

    /// <summary>
    /// Clears the locked flag on the item data and records the item in the save; the three Unlock
    /// methods below all follow this pattern for their own save list.
    /// </summary>
    public void UnlockCustomizationAttachment(ScItemDataCustomize unlockAttachment)
    {
        unlockAttachment.locked = false;
        customizeSave.SaveUnlockedCustomAttachment(unlockAttachment);
    }

    public void UnlockTilemapTexture(ScItemDataCustomize tileTextureData)
    {
        tileTextureData.locked = false;
        customizeSave.SaveUnlockedTileTexture(tileTextureData);
    }

    public void UnlockCustomizationColor(ScItemDataCustomize colorData)
    {
        colorData.locked = false;
        customizeSave.SaveUnlockedColorPalette(colorData);
    }

    //============ Debug Unlock Items ================================
    public void UnlockAllCustomizationPieces()
    {
        UnlockAllAttachments(customDataDirectory.hats);
        UnlockAllAttachments(customDataDirectory.accessories);
        UnlockAllAttachments(customDataDirectory.hairStyles);
        UnlockAllAttachments(customDataDirectory.facialHairStyles);
        UnlockAllAttachments(customDataDirectory.helmets);

        UnlockAllColors(customDataDirectory.hairColors);
        UnlockAllColors(customDataDirectory.facialColors);
        UnlockAllColors(customDataDirectory.shirtColors);
        UnlockAllColors(customDataDirectory.pantColors);
        UnlockAllColors(customDataDirectory.spacesuitColors);

        UnlockAllTileTextures(customDataDirectory.wallTextures);
        UnlockAllTileTextures(customDataDirectory.floorTextures);
    }

    /// <summary>
    /// Items already unlocked are skipped, so the save gets no repeated entries from this loop.
    /// </summary>
    void UnlockAllAttachments(ScItemDataCustomize[] playerAttachData)
    {
        for (int i = 0; i < playerAttachData.Length; i++)
        {
            if (playerAttachData[i].locked)
            {
                UnlockCustomizationAttachment(playerAttachData[i]);
            }
        }
    }

    /// <summary>
    /// Same skip rule as the attachment loop, for wall and floor textures.
    /// </summary>
    void UnlockAllTileTextures(ScItemDataCustomize[] tileTextureItemData)
    {
        for (int i = 0; i < tileTextureItemData.Length; i++)
        {
            if (tileTextureItemData[i].locked)
            {
                UnlockTilemapTexture(tileTextureItemData[i]);
            }
        }
    }
    
    /// <summary>
    /// Same skip rule again; this one is public while the other two loops are private.
    /// </summary>
    public void UnlockAllColors(ScItemDataCustomize[] colorPaletteData)
    {
        for (int i = 0; i < colorPaletteData.Length; i++)
        {
            if (colorPaletteData[i].locked)
            {
                UnlockCustomizationColor(colorPaletteData[i]);
            }
        }
    }
}
