/*
 * Directory asset listing every customization option: color palettes, attachments such as hair,
 * hats and helmets, shuttle crafts, tile textures and tilemap areas. It also holds male and female
 * default indexes and the player's current selection indexes. SetIndexes resets the current
 * indexes to one set of defaults and tells each entry of every palette array its own position. The
 * lookup methods choose an array from a CustomParts value, scan it for a matching saveID, and fall
 * back to the array's first entry with a warning when nothing matches. Callers therefore get an
 * entry back whenever the chosen array is not empty.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Customization/Directory")]
public class ScCustomDirectoryData : ScriptableObject
{
    //ALLOWED COLORS FOR PLAYERS
    public ScItemDataCustomize[] skinColors;
    public ScItemDataCustomize[] spacesuitColors;
    public ScItemDataCustomize[] shirtColors;
    public ScItemDataCustomize[] pantColors;
    public ScItemDataCustomize[] shoeColors;
    public ScItemDataCustomize[] eyeColors;
    public ScItemDataCustomize[] hairColors;

    //ALLOWED HAIR STYLES
    public ScItemDataCustomize[] hairStyles;

    //HATS AND HELMETS
    public ScItemDataCustomize[] hats;
    public ScItemDataCustomize[] helmets;

    //ACCESSORIES
    public ScItemDataCustomize[] accessories;

    //FACIAL HAIR STYLES
    public ScItemDataCustomize[] facialHairStyles;
    public ScItemDataCustomize[] facialColors;

    //ALLOWED COLORS FOR EQUIPMENT
    public ScItemDataCustomize[] laserColors;
    public ScItemDataCustomize[] shovelColors;
    public ScItemDataCustomize[] restorationColors;
    public ScItemDataCustomize[] waterpackColors;
    public ScItemDataCustomize[] microbeToolColors;

    //NON-EDITABLE COLOR PALLETTES
    public ScItemDataCustomize noneditableColors;

    //CRAFTS
    public ScItemDataCustomize[] shuttleCrafts;

    //TILE TEXTURES
    public ScItemDataCustomize[] wallTextures;
    public ScItemDataCustomize[] floorTextures;

    //TILEMAPS
    public ScCustomTilemapData[] tilemapAreasData;

    //MALE/FEMALE DEFAULTS
    [Header("Defaults")]
    [SerializeField] private int spacesuitColorIndex;
    [SerializeField] private int helmetStartIndex;
    
    //FEMALE DEFAULTS INDEXES
    [SerializeField] private int femaleSkinIndex;
    [SerializeField] private int femaleShirtIndex;
    [SerializeField] private int femalePantIndex;
    [SerializeField] private int femaleShoeIndex;
    [SerializeField] private int femaleEyeIndex;
    [SerializeField] private int femaleHairColorIndex;
    [SerializeField] private int femaleHairStyleIndex;
    [SerializeField] private int femaleHatIndex;

    //MALE DEFAULTS INDEXES
    [SerializeField] private int maleSkinIndex;
    [SerializeField] private int maleShirtIndex;
    [SerializeField] private int malePantIndex;
    [SerializeField] private int maleShoeIndex;
    [SerializeField] private int maleEyeIndex;
    [SerializeField] private int maleHairColorIndex;
    [SerializeField] private int maleHairStyleIndex;
    [SerializeField] private int maleHatIndex;


    //CURRENT ITEM INDEXS
    [HideInInspector] public int skinIndex;
    [HideInInspector] public int spacesuitIndex;
    [HideInInspector] public int shirtIndex;
    [HideInInspector] public int pantIndex;
    [HideInInspector] public int shoeIndex;
    [HideInInspector] public int eyeIndex;
    [HideInInspector] public int hairColorIndex;
    [HideInInspector] public int hairStyleIndex;
    [HideInInspector] public int hatIndex;
    [HideInInspector] public int helmetIndex;
    [HideInInspector] public int accessoryIndex;
    [HideInInspector] public int facialHairIndex;
    [HideInInspector] public int facialColorIndex;
    [HideInInspector] public int laserIndex;
    [HideInInspector] public int shovelIndex;
    [HideInInspector] public int restorationIndex;
    [HideInInspector] public int waterpackIndex;
    [HideInInspector] public int microbeToolIndex;
    [HideInInspector] public int shuttleIndex;

    //GETTERS
    public int GetDefaultMaleHairIndex()
    {
        return maleHairStyleIndex;
    }

    public int GetDefaultFemaleHairIndex()
    {
        return femaleHairStyleIndex;
    }

    /// <summary>
    /// Resets the current indexes. The eight sex-specific ones come from the female or male set,
    /// spacesuit and helmet come from the shared defaults, and accessory, facial hair and every
    /// equipment color go to 0. shuttleIndex is left as it was. It then passes each palette entry
    /// its array position and calls SetText on each tilemap area, which touches every array in the
    /// directory.
    /// </summary>
    public void SetIndexes(bool isFemale)
    {
        if(isFemale)
        {
            //SET FEMALE INDEXES
            skinIndex = femaleSkinIndex;
            shirtIndex = femaleShirtIndex;
            pantIndex = femalePantIndex;
            shoeIndex = femaleShoeIndex;
            eyeIndex = femaleEyeIndex;
            hairColorIndex = femaleHairColorIndex;
            hairStyleIndex = femaleHairStyleIndex;
            hatIndex = femaleHatIndex;
        }
        else
        {
            //SET MALE INDEXES
            skinIndex = maleSkinIndex;
            shirtIndex = maleShirtIndex;
            pantIndex = malePantIndex;
            shoeIndex = maleShoeIndex;
            eyeIndex = maleEyeIndex;
            hairColorIndex = maleHairColorIndex;
            hairStyleIndex = maleHairStyleIndex;
            hatIndex = maleHatIndex;
        }

        //SET DEFAULTS
        spacesuitIndex = spacesuitColorIndex;
        helmetIndex = helmetStartIndex;
        accessoryIndex = 0;
        facialHairIndex = 0;

        //SET FACIAL COLOR TO MATCH HAIR
        facialColorIndex = hairColorIndex;

        //SET EQUIPMENT COLOR DEFAULTS
        laserIndex = 0;
        shovelIndex = 0;
        restorationIndex = 0;
        waterpackIndex = 0;
        microbeToolIndex = 0;

        //SETS INDEX DEFAULTS AND LOCKED STATUS FOR ALL DATA
        for (int i = 0; i < skinColors.Length; i++)
        {
            skinColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < shirtColors.Length; i++)
        {
            shirtColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < pantColors.Length; i++)
        {
            pantColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < shoeColors.Length; i++)
        {
            shoeColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < eyeColors.Length; i++)
        {
            eyeColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < hairColors.Length; i++)
        {
            hairColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < hairStyles.Length; i++)
        {
            hairStyles[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < hats.Length; i++)
        {
            hats[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < laserColors.Length; i++)
        {
            laserColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < shovelColors.Length; i++)
        {
            shovelColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < restorationColors.Length; i++)
        {
            restorationColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < waterpackColors.Length; i++)
        {
            waterpackColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < accessories.Length; i++)
        {
            accessories[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < facialHairStyles.Length; i++)
        {
            facialHairStyles[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < facialColors.Length; i++)
        {
            facialColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < wallTextures.Length; i++)
        {
            wallTextures[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < floorTextures.Length; i++)
        {
            floorTextures[i].SetIndexAndLock(i);
        }

        // Tilemap areas get SetText rather than an index and lock state.
        for (int i = 0; i < tilemapAreasData.Length; i++)
        {
            tilemapAreasData[i].SetText();
        }

        for (int i = 0; i < microbeToolColors.Length; i++)
        {
            microbeToolColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < spacesuitColors.Length; i++)
        {
            spacesuitColors[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < helmets.Length; i++)
        {
            helmets[i].SetIndexAndLock(i);
        }

        for (int i = 0; i < shuttleCrafts.Length; i++)
        {
            shuttleCrafts[i].SetIndexAndLock(i);
        }
    }

    /// <summary>
    /// Chooses the palette for the part, then returns the first entry whose saveID equals
    /// colorSaveID. Parts with no palette here, such as HairStyle, log a warning and search
    /// skinColors instead. When no ID matches, it logs a missing-data warning and returns entry 0.
    /// For example, Shirt with an ID absent from shirtColors returns shirtColors[0]. An empty
    /// chosen array makes that fallback throw IndexOutOfRangeException.
    /// </summary>
    public ScItemDataCustomize GetColorData(CustomParts part, string colorSaveID)
    {
        //FIND CORRECT PALLETTE
        ScItemDataCustomize[] customColorPallete;

        switch (part)
        {
            case CustomParts.Skin:
                customColorPallete = skinColors;
                break;
            case CustomParts.Shirt:
                customColorPallete = shirtColors;
                break;
            case CustomParts.Pant:
                customColorPallete = pantColors;
                break;
            case CustomParts.Shoe:
                customColorPallete = shoeColors;
                break;
            case CustomParts.Eye:
                customColorPallete = eyeColors;
                break;
            case CustomParts.HairColor:
                customColorPallete = hairColors;
                break;
            case CustomParts.FacialColor:
                customColorPallete = facialColors;
                break;
            case CustomParts.Laser:
                customColorPallete = laserColors;
                break;
            case CustomParts.Shovel:
                customColorPallete = shovelColors;
                break;
            case CustomParts.RestorationRay:
                customColorPallete = restorationColors;
                break;
            case CustomParts.Waterpack:
                customColorPallete = waterpackColors;
                break;
            case CustomParts.MicrobeTool:
                customColorPallete = microbeToolColors;
                break;
            case CustomParts.Spacesuit:
                customColorPallete = spacesuitColors;
                break;
            default:
                Debug.LogWarning("A color palette is being requested that does not exist.");
                customColorPallete = skinColors;
                break;
        }

        //SEARCH THROUGH PALLETTE
        for (int i = 0; i < customColorPallete.Length; i++)
        {
            // Plain string equality, so a null ID matches only an entry whose saveID is also null.
            if (customColorPallete[i].saveID == colorSaveID)
            {
                return customColorPallete[i];
            }
        }

        LogMissingDataError(colorSaveID);
        return customColorPallete[0];
    }

    //GETS DATA FOR MATCHING ATTACHMENT SAVE ID
    public ScItemDataCustomize GetAttachData(CustomParts part, string attachDataID)
    {
        //FIND CORRECT PALLETTE
        ScItemDataCustomize[] attachmentPallete;

        switch (part)
        {

            case CustomParts.HairStyle:
                attachmentPallete = hairStyles;
                break;
            case CustomParts.Hat:
                attachmentPallete = hats;
                break;
            case CustomParts.Helmet:
                attachmentPallete = helmets;
                break;
            case CustomParts.Accessory:
                attachmentPallete = accessories;
                break;
            case CustomParts.FacialHair:
                attachmentPallete = facialHairStyles;
                break;
            case CustomParts.Shuttle:
                attachmentPallete = shuttleCrafts;
                break;
            default:
                Debug.LogWarning("Player attachment data is being requested that does not exist: " + part + attachDataID);
                attachmentPallete = hairStyles;
                break;
        }

        //SEARCH THROUGH ATTACHMENT PALLETTE
        for (int i = 0; i < attachmentPallete.Length; i++)
        {
            if (attachmentPallete[i].saveID == attachDataID)
            {
                return attachmentPallete[i];
            }
        }

        LogMissingDataError(attachDataID);
        return attachmentPallete[0];
    }

    /// <summary>
    /// Searches only tilemapAreasData. On a miss it warns and returns entry 0, which throws if the
    /// array is empty.
    /// </summary>
    public ScCustomTilemapData GetCustomTilemapData(string tilemapDataID)
    {
        for (int i = 0; i < tilemapAreasData.Length; i++)
        {
            if (tilemapAreasData[i].saveID == tilemapDataID)
            {
                return tilemapAreasData[i];
            }
        }

        LogMissingDataError(tilemapDataID);
        return tilemapAreasData[0];
    }

    /// <summary>
    /// Looks up a wall or floor texture by ID. Any other type warns and searches wallTextures, and
    /// a miss returns entry 0 of whichever array was chosen.
    /// </summary>
    public ScItemDataCustomize GetTileTextureData(CustomParts tileTexureType, string textureDataID)
    {
        //FIND CORRECT PALLETTE
        ScItemDataCustomize[] tileTextureArray;

        switch (tileTexureType)
        {
            case CustomParts.WallTexture:
                tileTextureArray = wallTextures;
                break;
            case CustomParts.FloorTexture:
                tileTextureArray = floorTextures;
                break;
            default:
                Debug.LogWarning("Custom tile texture data is being requested that does not exist: " + tileTexureType.ToString() + textureDataID);
                tileTextureArray = wallTextures;
                break;
        }

        //SEARCH THROUGH TEXTURE PALLETTE
        for (int i = 0; i < tileTextureArray.Length; i++)
        {
            if (tileTextureArray[i].saveID == textureDataID)
            {
                return tileTextureArray[i];
            }
        }

        LogMissingDataError(textureDataID);
        return tileTextureArray[0];
    }

    //HELPER METHODS (MISSING DATA)
    private void LogMissingDataError(string dataID)
    {
        Debug.LogWarning("K: Missing Data. Go to Scriptable Objects - Customization Palettes - Customization Directory and add the missing data with ID: " + dataID + " to the matching array.");
    }
}
