/*
 * Stores a player's character and tool customization as one string save ID per slot, next to live
 * ScItemDataCustomize references that are marked NonSerialized. In this class, slot IDs are
 * written only by SetColorPalette and SetAttachData, which set the reference and the ID together;
 * the full constructor routes every slot through them. After a save is read back, LinkData turns
 * the stored IDs into references from a ScCustomDirectoryData, and LoadUnlockedCustomizationPieces
 * clears the locked flag on directory items whose IDs are in the three unlock dictionaries. The
 * SaveUnlocked methods add IDs to those dictionaries, and GetTileAreaSave creates per-area tilemap
 * saves on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class ScPlayerCustomizeSave
{
    /// <summary>
    /// Stored gender choice, read through IsPlayerFemale and changed through SetGender.
    /// </summary>
    bool genderIsFemale;

    /// <summary>
    /// Each string below holds the saveID of the chosen palette for its slot. A null value means
    /// the slot was never set, and LinkData then takes the directory's default entry for it.
    /// </summary>
    string skinColors;
    string spacesuitColors;
    string shirtColors;
    string pantColors;
    string shoeColors;
    string eyeColors;

    /// <summary>
    /// The IDs for attachment slots (hat, helmet, hair style, accessory, facial hair, shuttle) are
    /// resolved with GetAttachData, while the color strings mixed in here (hair, facial, tool
    /// colors) are resolved with GetColorData.
    /// </summary>
    string hatItemID; 
    string helmetItemID;
    string hairStyleName;
    string hairColors;
    string accessoryName;
    string facialHairName;
    string facialColors;
    string laserColors;
    string shovelColors;
    string restorationColors;
    string waterpackColors;
    string microbeToolColors;
    string shuttleItemID;

    //Use these to hold live references to the customized item data, relink on load scene
    [System.NonSerialized] public ScItemDataCustomize skinColorPalette;
    /// <summary>
    /// These references are only valid after the constructor, a Set call, or LinkData has run
    /// against a directory; right after deserialization they are null.
    /// </summary>
    [System.NonSerialized] public ScItemDataCustomize spacesuitColorPalette;
    [System.NonSerialized] public ScItemDataCustomize shirtColorPalette;
    [System.NonSerialized] public ScItemDataCustomize pantColorPalette;
    [System.NonSerialized] public ScItemDataCustomize shoeColorPalette;
    [System.NonSerialized] public ScItemDataCustomize eyeColorPalette;

    [System.NonSerialized] public ScItemDataCustomize hatData;
    [System.NonSerialized] public ScItemDataCustomize helmetData;
    [System.NonSerialized] public ScItemDataCustomize hairStyleData;
    [System.NonSerialized] public ScItemDataCustomize hairColorPalette;
    [System.NonSerialized] public ScItemDataCustomize accessoryData;
    [System.NonSerialized] public ScItemDataCustomize facialHairData;
    [System.NonSerialized] public ScItemDataCustomize facialColorPalette;
    [System.NonSerialized] public ScItemDataCustomize laserColorPalette;
    [System.NonSerialized] public ScItemDataCustomize shovelColorPalette;
    [System.NonSerialized] public ScItemDataCustomize restorationColorPalette;
    [System.NonSerialized] public ScItemDataCustomize waterpackColorPalette;
    [System.NonSerialized] public ScItemDataCustomize microbeColorPalette;
    [System.NonSerialized] public ScItemDataCustomize shuttleData;

    //Unlocking of Custom Parts and Colors!
    Dictionary<CustomParts, List<string>> unlockedAttachmentsDict = new Dictionary<CustomParts, List<string>>();
    /// <summary>
    /// Each dictionary maps a part type to the saveIDs unlocked for it. A part has a key only once
    /// something of that type has been unlocked, which is why the IsUnlocked checks test
    /// ContainsKey first.
    /// </summary>
    Dictionary<CustomParts, List<string>> unlockedColorsDict = new Dictionary<CustomParts, List<string>>();
    /// <summary>
    /// Unlocked tile texture IDs, resolved through the directory's GetTileTextureData instead of
    /// its color or attach lookups.
    /// </summary>
    Dictionary<CustomParts, List<string>> unlockedTileTextures = new Dictionary<CustomParts, List<string>>();

    //Custom Sculp Area Saving!
    Dictionary<string, ScCustomTilemapSave> customTileAreaDictionary = new Dictionary<string, ScCustomTilemapSave>();

    /// <summary>
    /// Used when deserializing. It leaves every ID null and the dictionaries empty, so LinkData
    /// must run before any palette reference is read.
    /// </summary>
    [JsonConstructor]
    public ScPlayerCustomizeSave()
    {

    }

    /// <summary>
    /// Builds a fresh save from concrete items. Each argument passes through SetColorPalette or
    /// SetAttachData, which reads saveID, so a null argument throws a NullReferenceException. The
    /// color and attach setters must match the slot kind, because a part sent to the wrong setter
    /// only logs a warning and leaves that slot unset.
    /// </summary>
    public ScPlayerCustomizeSave(bool startAsFemale, ScItemDataCustomize skin, ScItemDataCustomize spacesuit,
            ScItemDataCustomize shirt, ScItemDataCustomize pant, ScItemDataCustomize shoe, ScItemDataCustomize eye, ScItemDataCustomize hairColorData,
            ScItemDataCustomize hairStyle, ScItemDataCustomize hatData, ScItemDataCustomize helmetData, 
            ScItemDataCustomize accessory, ScItemDataCustomize facialHair, ScItemDataCustomize facialColor,
            ScItemDataCustomize laser, ScItemDataCustomize shovel, ScItemDataCustomize restoration,
            ScItemDataCustomize waterpack, ScItemDataCustomize microbeTool, ScItemDataCustomize shuttleData)
    {
        this.genderIsFemale = startAsFemale;

        SetColorPalette(CustomParts.Skin, skin);
        SetColorPalette(CustomParts.Spacesuit, spacesuit);
        SetColorPalette(CustomParts.Shirt, shirt);
        SetColorPalette(CustomParts.Pant, pant);
        SetColorPalette(CustomParts.Shoe, shoe);
        SetColorPalette(CustomParts.Eye, eye);

        SetColorPalette(CustomParts.HairColor, hairColorData);
        SetAttachData(CustomParts.HairStyle, hairStyle);
        SetAttachData(CustomParts.Hat, hatData);
        SetAttachData(CustomParts.Helmet, helmetData);
        SetAttachData(CustomParts.Accessory, accessory);
        SetAttachData(CustomParts.FacialHair, facialHair);
        SetColorPalette(CustomParts.FacialColor, facialColor);

        SetColorPalette(CustomParts.Laser, laser);
        SetColorPalette(CustomParts.Shovel, shovel);
        SetColorPalette(CustomParts.RestorationRay, restoration);
        SetColorPalette(CustomParts.Waterpack, waterpack);
        SetColorPalette(CustomParts.MicrobeTool, microbeTool);

        SetAttachData(CustomParts.Shuttle, shuttleData);
    }

    /// <summary>
    /// Rebinds every slot from the directory. For each slot, a null ID makes it take
    /// directory.list[directory.index] through a Set method, which also writes that item's saveID,
    /// so the next save keeps the default. A non-null ID makes it look up the item by ID and assign
    /// only the reference, leaving the stored string untouched. For example, with skinColors null
    /// and skinIndex 2, the slot becomes skinColors[2] and its saveID is recorded. After the slots,
    /// every stored tile area is relinked to the same directory.
    /// </summary>
    public void LinkData(ScCustomDirectoryData directory)
    {

        // The default index is read from the directory when this runs, so a save with a missing ID
        // picks up whatever default the directory holds at load time.
        if(this.skinColors == null)
        {
            SetColorPalette(CustomParts.Skin, directory.skinColors[directory.skinIndex]);
        }
        else { skinColorPalette = directory.GetColorData(CustomParts.Skin, this.skinColors); }

        if (this.spacesuitColors == null)
        {
            SetColorPalette(CustomParts.Spacesuit, directory.spacesuitColors[directory.spacesuitIndex]);
        }
        else { spacesuitColorPalette = directory.GetColorData(CustomParts.Spacesuit, this.spacesuitColors); }

        if (this.shirtColors == null)
        {
            SetColorPalette(CustomParts.Shirt, directory.shirtColors[directory.shirtIndex]);
        }
        else { shirtColorPalette = directory.GetColorData(CustomParts.Shirt, this.shirtColors); }

        if (this.pantColors == null)
        {
            SetColorPalette(CustomParts.Pant, directory.pantColors[directory.pantIndex]);
        }
        else { pantColorPalette = directory.GetColorData(CustomParts.Pant, this.pantColors); }

        if (this.shoeColors == null)
        {
            SetColorPalette(CustomParts.Shoe, directory.shoeColors[directory.shoeIndex]);
        }
        else { shoeColorPalette = directory.GetColorData(CustomParts.Shoe, this.shoeColors); }

        if (this.eyeColors == null)
        {
            SetColorPalette(CustomParts.Eye, directory.eyeColors[directory.eyeIndex]);
        }
        else { eyeColorPalette = directory.GetColorData(CustomParts.Eye, this.eyeColors); }


        if (this.hairColors == null)
        {
            SetColorPalette(CustomParts.HairColor, directory.hairColors[directory.hairColorIndex]);
        }
        else { hairColorPalette = directory.GetColorData(CustomParts.HairColor, this.hairColors); }

        // Hair style is an attachment, unlike hair color just above, so it uses SetAttachData and
        // GetAttachData with the hairStyles list.
        if (this.hairStyleName == null)
        {
            SetAttachData(CustomParts.HairStyle, directory.hairStyles[directory.hairStyleIndex]);
        }
        else { hairStyleData = directory.GetAttachData(CustomParts.HairStyle, this.hairStyleName); }

        if (this.hatItemID == null)
        {
            SetAttachData(CustomParts.Hat, directory.hats[directory.hatIndex]);
        }
        else { hatData = directory.GetAttachData(CustomParts.Hat, this.hatItemID); }

        if (this.helmetItemID == null)
        {
            SetAttachData(CustomParts.Helmet, directory.helmets[directory.helmetIndex]);
        }
        else { helmetData = directory.GetAttachData(CustomParts.Helmet, this.helmetItemID); }

        if (this.accessoryName == null)
        {
            SetAttachData(CustomParts.Accessory, directory.accessories[directory.accessoryIndex]);
        }
        else { accessoryData = directory.GetAttachData(CustomParts.Accessory, this.accessoryName); }


        if (this.facialHairName == null)
        {
            SetAttachData(CustomParts.FacialHair, directory.facialHairStyles[directory.facialHairIndex]);
        }
        else { facialHairData = directory.GetAttachData(CustomParts.FacialHair, this.facialHairName); }

        if (this.facialColors == null)
        {
            SetColorPalette(CustomParts.FacialColor, directory.facialColors[directory.facialColorIndex]);
        }
        else { facialColorPalette = directory.GetColorData(CustomParts.FacialColor, this.facialColors); }

        if (this.laserColors == null)
        {
            SetColorPalette(CustomParts.Laser, directory.laserColors[directory.laserIndex]);
        }
        else { laserColorPalette = directory.GetColorData(CustomParts.Laser, this.laserColors); }

        if (this.shovelColors == null)
        {
            SetColorPalette(CustomParts.Shovel, directory.shovelColors[directory.shovelIndex]);
        }
        else { shovelColorPalette = directory.GetColorData(CustomParts.Shovel, this.shovelColors); }

        if (this.restorationColors == null)
        {
            SetColorPalette(CustomParts.RestorationRay, directory.restorationColors[directory.restorationIndex]);
        }
        else { restorationColorPalette = directory.GetColorData(CustomParts.RestorationRay, this.restorationColors); }

        if (this.waterpackColors == null)
        {
            SetColorPalette(CustomParts.Waterpack, directory.waterpackColors[directory.waterpackIndex]);
        }
        else { waterpackColorPalette = directory.GetColorData(CustomParts.Waterpack, this.waterpackColors); }

        if (this.microbeToolColors == null)
        {
            SetColorPalette(CustomParts.MicrobeTool, directory.microbeToolColors[directory.microbeToolIndex]);
        }
        else { microbeColorPalette = directory.GetColorData(CustomParts.MicrobeTool, this.microbeToolColors); }


        // Shuttle is the last slot; after it, the loop over customTileAreaDictionary hands the
        // directory to each ScCustomTilemapSave so that areas created by GetTileAreaSave are
        // relinked too.
        if (this.shuttleItemID == null)
        {
            SetAttachData(CustomParts.Shuttle, directory.shuttleCrafts[directory.shuttleIndex]);
        }
        else { shuttleData = directory.GetAttachData(CustomParts.Shuttle, this.shuttleItemID); }

        //Relink Tile Area Data!
        foreach (ScCustomTilemapSave tileArea in customTileAreaDictionary.Values)
            tileArea.LinkCustomTileData(directory);
    }

    /// <summary>
    /// Applies the saved unlocks by setting locked to false on the directory's own item objects, so
    /// the change is seen by all code that shares that directory. It never sets locked back to
    /// true, so items unlocked before this call stay unlocked.
    /// </summary>
    public void LoadUnlockedCustomizationPieces(ScCustomDirectoryData directory)
    {
        // Attachment IDs are looked up with GetAttachData under the part type they were stored
        // with.
        foreach (CustomParts part in unlockedAttachmentsDict.Keys)
        {
            List<string> unlockedSaveIDs = unlockedAttachmentsDict[part];
            for(int i=0; i < unlockedSaveIDs.Count; i++)
            {
                directory.GetAttachData(part, unlockedSaveIDs[i]).locked = false;
            }
        }

        foreach (CustomParts part in unlockedColorsDict.Keys)
        {
            List<string> unlockedSaveIDs = unlockedColorsDict[part];
            for (int i = 0; i < unlockedSaveIDs.Count; i++)
            {
                // A palette ID the directory cannot resolve returns null here and is skipped
                // instead of being unlocked.
                ScItemDataCustomize customPalette = directory.GetColorData(part, unlockedSaveIDs[i]);
                if (customPalette != null) 
                    customPalette.locked = false;
            }
        }

        foreach (CustomParts part in unlockedTileTextures.Keys)
        {
            List<string> unlockedSaveIDs = unlockedTileTextures[part];
            for (int i = 0; i < unlockedSaveIDs.Count; i++)
            {
                // Texture IDs go through GetTileTextureData, with the same null skip as colors.
                ScItemDataCustomize customTileTex = directory.GetTileTextureData(part, unlockedSaveIDs[i]);
                if (customTileTex != null)
                    customTileTex.locked = false;
            }
        }
    }



    /// <summary>
    /// Plain accessors. Only the skin and spacesuit IDs are exposed as strings, and they stay null
    /// until set or linked.
    /// </summary>
    public bool IsPlayerFemale() { return genderIsFemale; }
    public string GetSkinSaveID() { return skinColors;  }
    public string GetSpacesuitSaveID() { return spacesuitColors; }

    //Functions

    public void SetGender(bool isFemale)
    {
        this.genderIsFemale = isFemale;
    }

    /// <summary>
    /// Maps a color part to its reference field and ID field and sets both, keeping them in step.
    /// Spacesuit is the last case even though it is declared right after Skin; order does not
    /// matter in a switch.
    /// </summary>
    public void SetColorPalette(CustomParts colorPart, ScItemDataCustomize paletteData)
    {
        switch (colorPart)
        {
            case CustomParts.Skin:
                this.skinColorPalette = paletteData;
                this.skinColors = paletteData.saveID;
                break;
            case CustomParts.Shirt:
                this.shirtColorPalette = paletteData;
                this.shirtColors = paletteData.saveID;
                break;
            case CustomParts.Pant:
                this.pantColorPalette = paletteData;
                this.pantColors = paletteData.saveID;
                break;
            case CustomParts.Shoe:
                this.shoeColorPalette = paletteData;
                this.shoeColors = paletteData.saveID;
                break;
            case CustomParts.Eye:
                this.eyeColorPalette = paletteData;
                this.eyeColors = paletteData.saveID;
                break;
            case CustomParts.HairColor:
                this.hairColorPalette = paletteData;
                this.hairColors = paletteData.saveID;
                break;
            case CustomParts.FacialColor:
                this.facialColorPalette = paletteData;
                this.facialColors = paletteData.saveID;
                break;
            case CustomParts.Laser:
                this.laserColorPalette = paletteData;
                this.laserColors = paletteData.saveID;
                break;
            case CustomParts.Shovel:
                this.shovelColorPalette = paletteData;
                this.shovelColors = paletteData.saveID;
                break;
            case CustomParts.RestorationRay:
                this.restorationColorPalette = paletteData;
                this.restorationColors = paletteData.saveID;
                break;
            case CustomParts.Waterpack:
                this.waterpackColorPalette = paletteData;
                this.waterpackColors = paletteData.saveID;
                break;
            case CustomParts.MicrobeTool:
                this.microbeColorPalette = paletteData;
                this.microbeToolColors = paletteData.saveID;
                break;
            case CustomParts.Spacesuit:
                this.spacesuitColorPalette = paletteData;
                this.spacesuitColors = paletteData.saveID;
                break;
            // Attachment parts such as Hat or HairStyle fall through to here. They only log, and
            // the slot is left as it was.
            default:
                Debug.LogWarning("We do not have a use case for this custom color piece: " + colorPart.ToString());
                break;

        }
    }

    /// <summary>
    /// Attachment counterpart of SetColorPalette. It sets the reference and the saveID for hair
    /// style, hat, helmet, accessory, facial hair or shuttle, and a null item throws when its
    /// saveID is read.
    /// </summary>
    public void SetAttachData(CustomParts attachPart, ScItemDataCustomize attachItemData)
    {
        switch (attachPart)
        {
            case CustomParts.HairStyle:
                this.hairStyleData = attachItemData;
                this.hairStyleName = attachItemData.saveID;
                break;
            case CustomParts.Hat:
                this.hatData = attachItemData;
                this.hatItemID = attachItemData.saveID;
                break;
            case CustomParts.Helmet:
                this.helmetData = attachItemData;
                this.helmetItemID = attachItemData.saveID;
                break;
            case CustomParts.Accessory:
                this.accessoryData = attachItemData;
                this.accessoryName = attachItemData.saveID;
                break;
            case CustomParts.FacialHair:
                this.facialHairData = attachItemData;
                this.facialHairName = attachItemData.saveID;
                break;
            case CustomParts.Shuttle:
                this.shuttleData = attachItemData;
                this.shuttleItemID = attachItemData.saveID;
                break;
            // Color parts passed here only log and change nothing.
            default:
                Debug.LogWarning("We do not have a use case for this custom attach piece: " + attachPart.ToString());
                break;

        }
    }

    /// <summary>
    /// Returns the save for a tilemap area, keyed by the area's saveID. The first request creates
    /// and stores a new ScCustomTilemapSave built from the given data and directory. Later requests
    /// return that same instance, and the arguments then only supply the key.
    /// </summary>
    public ScCustomTilemapSave GetTileAreaSave(ScCustomTilemapData tilemapData, ScCustomDirectoryData customDirectory)
    {
        // Checking first keeps Add from throwing on a key that already exists and keeps one save
        // object for each area.
        if(!customTileAreaDictionary.ContainsKey(tilemapData.saveID))
        {
            ScCustomTilemapSave newCustomTilemapSave = new ScCustomTilemapSave(tilemapData, customDirectory);
            customTileAreaDictionary.Add(tilemapData.saveID, newCustomTilemapSave);
        }

        return customTileAreaDictionary[tilemapData.saveID];
    }

    /// <summary>
    /// True only when this part has an unlock list and that list contains the item's saveID. A part
    /// with nothing unlocked yet has no key and yields false. The search through the list is
    /// linear.
    /// </summary>
    public bool IsAttachmentUnlocked(ScItemData customItem, CustomParts part)
    {
        return unlockedAttachmentsDict.ContainsKey(part) && unlockedAttachmentsDict[part].Contains(customItem.saveID);
    }

    /// <summary>
    /// Same rule as IsAttachmentUnlocked, checked against the color unlock dictionary.
    /// </summary>
    public bool IsColorPaletteUnlocked(ScItemData customItem, CustomParts part)
    {
        return unlockedColorsDict.ContainsKey(part) && unlockedColorsDict[part].Contains(customItem.saveID);
    }

    /// <summary>
    /// Same rule again, checked against the tile texture unlocks.
    /// </summary>
    public bool IsTextureUnlocked(ScItemData customItem, CustomParts part)
    {
        return unlockedTileTextures.ContainsKey(part) && unlockedTileTextures[part].Contains(customItem.saveID);
    }

    /// <summary>
    /// Records an attachment unlock under the part type the item reports. The first unlock for a
    /// part creates its list. A repeat ID only logs a warning and is not added, so each list holds
    /// each ID at most once through this path. For example, unlocking hat A twice leaves the Hat
    /// list holding A alone.
    /// </summary>
    public void SaveUnlockedCustomAttachment(ScItemDataCustomize attachData)
    {
        CustomParts partType = attachData.GetCustomPartType();

        // Unlocks stored here are applied to the directory later by
        // LoadUnlockedCustomizationPieces; this method does not change the item's locked flag
        // itself.
        if (unlockedAttachmentsDict.ContainsKey(partType))
        {
            if(!unlockedAttachmentsDict[partType].Contains(attachData.saveID))
            {
                unlockedAttachmentsDict[partType].Add(attachData.saveID);
            }
            else { Debug.LogWarning("K: You are trying to unlock a customization attachment piece that has aleady been unlocked in the save file: " + attachData.name); }
        }
        else
        {
            // No list exists yet for this part, so one is created already holding this ID, and the
            // part gets its first key.
            List<string> newAttachmentList = new List<string>();
            newAttachmentList.Add(attachData.saveID);
            unlockedAttachmentsDict.Add(partType, newAttachmentList);
        }
    }

    /// <summary>
    /// Color palette counterpart of SaveUnlockedCustomAttachment, with the same first-list creation
    /// and duplicate warning, writing into unlockedColorsDict.
    /// </summary>
    public void SaveUnlockedColorPalette(ScItemDataCustomize paletteData)
    {
        CustomParts partType = paletteData.GetCustomPartType();

        if (unlockedColorsDict.ContainsKey(partType))
        {
            if (!unlockedColorsDict[partType].Contains(paletteData.saveID))
            {
                unlockedColorsDict[partType].Add(paletteData.saveID);
            }
            else { Debug.LogWarning("K: You are trying to unlock a customization color palette that has aleady been unlocked in the save file: " + paletteData.name); }
        }
        else
        {
            List<string> newPaletteList = new List<string>();
            newPaletteList.Add(paletteData.saveID);
            unlockedColorsDict.Add(partType, newPaletteList);
        }
    }

    /// <summary>
    /// Tile texture counterpart, writing into unlockedTileTextures under the part type reported by
    /// the texture item.
    /// </summary>
    public void SaveUnlockedTileTexture(ScItemDataCustomize tileTex)
    {
        CustomParts partType = tileTex.GetCustomPartType();

        if (unlockedTileTextures.ContainsKey(partType))
        {
            if (!unlockedTileTextures[partType].Contains(tileTex.saveID))
            {
                unlockedTileTextures[partType].Add(tileTex.saveID);
            }
            else { Debug.LogWarning("K: You are trying to unlock a customization tile texture that has aleady been unlocked in the save file: " + tileTex.name); }
        }
        else
        {
            List<string> newTexList = new List<string>();
            newTexList.Add(tileTex.saveID);
            unlockedTileTextures.Add(partType, newTexList);
        }
    }
}
