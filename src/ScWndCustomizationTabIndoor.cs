/*
 * Runs the indoor character-customization tab: each body colour, hair, hat, accessory and
 * facial-hair choice is a list index that arrow buttons step up or down. ResetTabWindow reads the
 * current indices from the save held by playerCustomize and copies them into a second set of "new"
 * indices that track what the player is previewing. Every step goes straight to playerCustomize,
 * refreshes the on-screen player model where needed, and updates the label and preview sprite.
 * ResetChanges reverts by re-applying the indices captured at the last reset. SetUpTabWindow has
 * to run before ResetTabWindow, because the reset reads playerCustomize.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScWndCustomizationTabIndoor : ScWindowBhvrTab
{
    /// <summary>
    /// Supplies the stepping logic for every palette and attachment index. Gender is the only index
    /// this class wraps itself.
    /// </summary>
    [SerializeField] private ScWndCustomization wndCustomization;
    /// <summary>
    /// Holds the colour and attachment lists. The new*Index fields index into these lists, and each
    /// Update method reads the entry at its index.
    /// </summary>
    [SerializeField] private ScCustomDirectoryData customDataDirectory;
    [SerializeField] private Image genderImage;
    [SerializeField] private Sprite maleImage;
    [SerializeField] private Sprite femaleImage;
    [SerializeField] private TextMeshProUGUI skinText;
    [SerializeField] private TextMeshProUGUI shirtText;
    [SerializeField] private TextMeshProUGUI pantText;
    [SerializeField] private TextMeshProUGUI shoeText;
    [SerializeField] private TextMeshProUGUI eyeText;
    [SerializeField] private TextMeshProUGUI hairColorText;
    [SerializeField] private TextMeshProUGUI hairStyleText;
    [SerializeField] private Image hairStyleDisplay;
    [SerializeField] private TextMeshProUGUI hatText;
    [SerializeField] private Image hatDisplay;
    [SerializeField] private TextMeshProUGUI accessoryText;
    [SerializeField] private Image accessoryDisplay;
    [SerializeField] private TextMeshProUGUI facialHairText;
    [SerializeField] private Image facialHairDisplay;
    [SerializeField] private TextMeshProUGUI facialColorText;
    [SerializeField] private ScWndUIPlayer uiplayerModel;

    /// <summary>
    /// Set once in SetUpTabWindow. customSave is fetched again on every ResetTabWindow, and the
    /// display methods read their sprites from it.
    /// </summary>
    private ScPlayerCustomize playerCustomize;
    private ScPlayerCustomizeSave customSave;
    /// <summary>
    /// Saved indices as of the last ResetTabWindow. ResetChanges restores these values, and only
    /// ResetTabWindow overwrites them.
    /// </summary>
    private int genderIndex;
    private int skinIndex;
    private int shirtIndex;
    private int pantIndex;
    private int shoeIndex;
    private int eyeIndex;
    private int hairColorIndex;
    private int hairStyleIndex;
    private int hatIndex;
    private int accessoryIndex;
    private int facialHairIndex;
    private int facialColorIndex;
    /// <summary>
    /// Indices of the choice currently being previewed. The Increase and Decrease methods move
    /// these, and the labels always show these rather than the saved ones.
    /// </summary>
    private int newGenderIndex;
    private int newSkinIndex;
    private int newShirtIndex;
    private int newPantIndex;
    private int newShoeIndex;
    private int newEyeIndex;
    private int newHairColorIndex;
    private int newHairStyleIndex;
    private int newHatIndex;
    private int newAccessoryIndex;
    private int newFacialHairIndex;
    private int newFacialColorIndex;

    /// <summary>
    /// Fetches the customization manager that every other method of this tab uses.
    /// </summary>
    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();
        playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
    }

    public override void ResetTabWindow()
    {
        base.ResetTabWindow();
        // Re-read on each reset so that the snapshot below reflects whatever is saved now.
        customSave = playerCustomize.GetPlayerCustomizationSave();
        // Gender index 0 means female and 1 means male, the same mapping UpdateGender uses when it
        // calls SetGender.
        if(customSave.IsPlayerFemale())
        {
            genderIndex = 0;
            genderImage.sprite = femaleImage;
        }
        else
        {
            genderIndex = 1;
            genderImage.sprite = maleImage;
        }
        skinIndex = customSave.skinColorPalette.indexInList;
        shirtIndex = customSave.shirtColorPalette.indexInList;
        pantIndex = customSave.pantColorPalette.indexInList;
        shoeIndex = customSave.shoeColorPalette.indexInList;
        eyeIndex = customSave.eyeColorPalette.indexInList;
        hairColorIndex = customSave.hairColorPalette.indexInList;
        hairStyleIndex = customSave.hairStyleData.indexInList;
        hatIndex = customSave.hatData.indexInList;
        accessoryIndex = customSave.accessoryData.indexInList;
        facialHairIndex = customSave.facialHairData.indexInList;
        facialColorIndex = customSave.facialColorPalette.indexInList;
        // Syncs the preview indices and all labels and sprites to the snapshot just taken, so the
        // tab opens with nothing pending.
        SetAllNextIndexesToSavedIndexes();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }

    /// <summary>
    /// Only parts whose preview differs from the snapshot are re-applied, so unchanged parts cost
    /// no save or model call. The final SetAllNextIndexesToSavedIndexes is required. The Update
    /// methods write their labels from the new*Index fields, which still hold the previewed value
    /// during the revert. For example, with saved skin 2 and preview 5, UpdateSkinPalette(2) stores
    /// palette 2, but the label still reads 5 until the last call rewrites it.
    /// </summary>
    public void ResetChanges()
    {
        if(newGenderIndex != genderIndex)
        {
            UpdateGender(genderIndex);
        }
        if(newSkinIndex != skinIndex)
        {
            UpdateSkinPalette(skinIndex);
        }
        if(newShirtIndex != shirtIndex)
        {
            UpdateShirtPalette(shirtIndex);
        }
        if(newPantIndex != pantIndex)
        {
            UpdatePantPalette(pantIndex);
        }
        if(newShoeIndex != shoeIndex)
        {
            UpdateShoePalette(shoeIndex);
        }
        if(newEyeIndex != eyeIndex)
        {
            UpdateEyePalette(eyeIndex);
        }
        if(newHairColorIndex != hairColorIndex)
        {
            UpdateHairColorPalette(hairColorIndex);
        }
        if(newHairStyleIndex != hairStyleIndex)
        {
            UpdateHairStyle(hairStyleIndex);
        }
        if(newHatIndex != hatIndex)
        {
            UpdateHat(hatIndex);
        }
        if(newAccessoryIndex != accessoryIndex)
        {
            UpdateAccessory(accessoryIndex);
        }
        if(newFacialHairIndex != facialHairIndex)
        {
            UpdateFacialHairStyle(facialHairIndex);
        }
        if(newFacialColorIndex != facialColorIndex)
        {
            UpdateFacialColors(facialColorIndex);
        }
        SetAllNextIndexesToSavedIndexes();
    }

    /// <summary>
    /// Resets the preview indices and refreshes every label. The four attachment parts go through
    /// their Display methods, so their sprites are redrawn from customSave too. The gender image is
    /// not touched here. ResetTabWindow and UpdateGender set it.
    /// </summary>
    private void SetAllNextIndexesToSavedIndexes()
    {
        newGenderIndex = genderIndex;
        newSkinIndex = skinIndex;
        skinText.text = newSkinIndex.ToString();
        newShirtIndex = shirtIndex;
        shirtText.text = newShirtIndex.ToString();
        newPantIndex = pantIndex;
        pantText.text = newPantIndex.ToString();
        newShoeIndex = shoeIndex;
        shoeText.text = newShoeIndex.ToString();
        newEyeIndex = eyeIndex;
        eyeText.text = newEyeIndex.ToString();
        newHairColorIndex = hairColorIndex;
        hairColorText.text = newHairColorIndex.ToString();
        newHairStyleIndex = hairStyleIndex;
        UpdateHairStyleDisplay();
        newHatIndex = hatIndex;
        UpdateHatDisplay();
        newAccessoryIndex = accessoryIndex;
        UpdateAccessoryDisplay();
        newFacialHairIndex = facialHairIndex;
        UpdateFacialHairStyleDisplay();
        newFacialColorIndex = facialColorIndex;
        facialColorText.text = newFacialColorIndex.ToString();
    }

    /// <summary>
    /// Cycles between the two gender values: from 1, incrementing gives 2, which is above 1 and
    /// wraps to 0, so female is shown.
    /// </summary>
    public void IncreaseGenderIndex()
    {
        newGenderIndex++;
        if(newGenderIndex > 1)
        {
            newGenderIndex = 0;
        }
        UpdateGender(newGenderIndex);
    }

    /// <summary>
    /// Mirror of IncreaseGenderIndex: from 0, decrementing gives -1, which wraps to 1.
    /// </summary>
    public void DecreaseGenderIndex()
    {
        newGenderIndex--;
        if(newGenderIndex < 0)
        {
            newGenderIndex = 1;
        }
        UpdateGender(newGenderIndex);
    }

    /// <summary>
    /// Sets the gender flag on playerCustomize and swaps the icon. The model's body is then rebuilt
    /// from customSave, so SetBody has to come after SetGender.
    /// </summary>
    private void UpdateGender(int index)
    {
        if(index == 0)
        {
            playerCustomize.SetGender(true);
            genderImage.sprite = femaleImage;
        }
        else
        {
            playerCustomize.SetGender(false);
            genderImage.sprite = maleImage;
        }
        uiplayerModel.SetBody(customSave);
    }

    /// <summary>
    /// Steps the preview index using the list length known to wndCustomization, then applies that
    /// entry.
    /// </summary>
    public void IncreaseSkinPalette()
    {
        newSkinIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.skinColors, newSkinIndex);
        UpdateSkinPalette(newSkinIndex);
    }

    public void DecreaseSkinPalette()
    {
        newSkinIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.skinColors, newSkinIndex);
        UpdateSkinPalette(newSkinIndex);
    }

    /// <summary>
    /// The label is written from newSkinIndex, not from the index argument, which is why
    /// ResetChanges needs its closing resync. After the skin palette is stored, the accessory on
    /// the model and its preview are refreshed, because the accessory display sprite is picked by
    /// the skin save ID.
    /// </summary>
    private void UpdateSkinPalette(int index)
    {
        skinText.text = newSkinIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.Skin, customDataDirectory.skinColors[index]);
        uiplayerModel.SetAccessoryAttachment(customSave);
        UpdateAccessoryDisplay();
    }

    public void IncreaseShirtPalette()
    {
        newShirtIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.shirtColors, newShirtIndex);
        UpdateShirtPalette(newShirtIndex);
    }

    public void DecreaseShirtPalette()
    {
        newShirtIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.shirtColors, newShirtIndex);
        UpdateShirtPalette(newShirtIndex);
    }

    /// <summary>
    /// Shirt, pant, shoe, eye, hair-colour and facial-colour updates follow the skin pattern but
    /// refresh nothing else on the model.
    /// </summary>
    private void UpdateShirtPalette(int index)
    {
        shirtText.text = newShirtIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.Shirt, customDataDirectory.shirtColors[index]);
    }

    public void IncreasePantPalette()
    {
        newPantIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.pantColors, newPantIndex);
        UpdatePantPalette(newPantIndex);
    }

    public void DecreasePantPalette()
    {
        newPantIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.pantColors, newPantIndex);
        UpdatePantPalette(newPantIndex);
    }

    private void UpdatePantPalette(int index)
    {
        pantText.text = newPantIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.Pant, customDataDirectory.pantColors[index]);
    }

    public void IncreaseShoePalette()
    {
        newShoeIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.shoeColors, newShoeIndex);
        UpdateShoePalette(newShoeIndex);
    }

    public void DecreaseShoePalette()
    {
        newShoeIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.shoeColors, newShoeIndex);
        UpdateShoePalette(newShoeIndex);
    }

    private void UpdateShoePalette(int index)
    {
        shoeText.text = newShoeIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.Shoe, customDataDirectory.shoeColors[index]);
    }

    public void IncreaseEyePalette()
    {
        newEyeIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.eyeColors, newEyeIndex);
        UpdateEyePalette(newEyeIndex);
    }

    public void DecreaseEyePalette()
    {
        newEyeIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.eyeColors, newEyeIndex);
        UpdateEyePalette(newEyeIndex);
    }

    private void UpdateEyePalette(int index)
    {
        eyeText.text = newEyeIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.Eye, customDataDirectory.eyeColors[index]);
    }

    public void IncreaseHairColorPalette()
    {
        newHairColorIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.hairColors, newHairColorIndex);
        UpdateHairColorPalette(newHairColorIndex);
    }

    public void DecreaseHairColorPalette()
    {
        newHairColorIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.hairColors, newHairColorIndex);
        UpdateHairColorPalette(newHairColorIndex);
    }

    private void UpdateHairColorPalette(int index)
    {
        hairColorText.text = newHairColorIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.HairColor, customDataDirectory.hairColors[index]);
    }

    public void IncreaseHairStyle()
    {
        newHairStyleIndex = wndCustomization.GetAttachmentIndexIncrease(customDataDirectory.hairStyles, newHairStyleIndex);
        UpdateHairStyle(newHairStyleIndex);
    }

    public void DecreaseHairStyle()
    {
        newHairStyleIndex = wndCustomization.GetAttachmentIndexDecrease(customDataDirectory.hairStyles, newHairStyleIndex);
        UpdateHairStyle(newHairStyleIndex);
    }

    /// <summary>
    /// Order matters: the attachment is stored first, then the model and the side-view preview are
    /// rebuilt from customSave, so both reflect the new entry.
    /// </summary>
    private void UpdateHairStyle(int index)
    {
        playerCustomize.SaveNewAttachment(CustomParts.HairStyle, customDataDirectory.hairStyles[index]);
        uiplayerModel.SetHairAttachment(customSave);
        UpdateHairStyleDisplay();
    }

    private void UpdateHairStyleDisplay()
    {
        hairStyleText.text = newHairStyleIndex.ToString();
        // Attachments without a side sprite hide the preview image instead of leaving the previous
        // sprite visible.
        if(customSave.hairStyleData.GetSideSprite() != null)
        {
            hairStyleDisplay.sprite = customSave.hairStyleData.GetSideSprite();
            hairStyleDisplay.enabled = true;
        }
        else
        {
            hairStyleDisplay.enabled = false;
        }
    }

    public void IncreaseHat()
    {
        newHatIndex = wndCustomization.GetAttachmentIndexIncrease(customDataDirectory.hats, newHatIndex);
        UpdateHat(newHatIndex);
    }

    public void DecreaseHat()
    {
        newHatIndex = wndCustomization.GetAttachmentIndexDecrease(customDataDirectory.hats, newHatIndex);
        UpdateHat(newHatIndex);
    }

    /// <summary>
    /// Same store, model, then display order as UpdateHairStyle, but using the hat attachment slot
    /// on the model.
    /// </summary>
    private void UpdateHat(int index)
    {
        playerCustomize.SaveNewAttachment(CustomParts.Hat, customDataDirectory.hats[index]);
        uiplayerModel.SetHatAttachment(customSave);
        UpdateHatDisplay();
    }
    
    private void UpdateHatDisplay()
    {
        hatText.text = newHatIndex.ToString();
        // Hats preview their item sprite rather than a side sprite.
        if(customSave.hatData.itemSprite != null)
        {
            hatDisplay.sprite = customSave.hatData.itemSprite;
            hatDisplay.enabled = true;
        }
        else
        {
            hatDisplay.enabled = false;
        }
    }

    public void IncreaseAccessory()
    {
        newAccessoryIndex = wndCustomization.GetAttachmentIndexIncrease(customDataDirectory.accessories, newAccessoryIndex);
        UpdateAccessory(newAccessoryIndex);
    }

    public void DecreaseAccessory()
    {
        newAccessoryIndex = wndCustomization.GetAttachmentIndexDecrease(customDataDirectory.accessories, newAccessoryIndex);
        UpdateAccessory(newAccessoryIndex);
    }

    /// <summary>
    /// Stores the accessory, re-attaches it on the model, and redraws the skin-matched preview.
    /// </summary>
    private void UpdateAccessory(int index)
    {
        playerCustomize.SaveNewAttachment(CustomParts.Accessory, customDataDirectory.accessories[index]);
        uiplayerModel.SetAccessoryAttachment(customSave);
        UpdateAccessoryDisplay();
    }
    
    private void UpdateAccessoryDisplay()
    {
        accessoryText.text = newAccessoryIndex.ToString();
        // The preview sprite is looked up for the current skin save ID. When no sprite matches
        // that ID, the image is hidden.
        if(customSave.accessoryData.GetDisplaySpriteMatchColor(customSave.GetSkinSaveID()) != null)
        {
            accessoryDisplay.sprite = customSave.accessoryData.GetDisplaySpriteMatchColor(customSave.GetSkinSaveID());
            accessoryDisplay.enabled = true;
        }
        else
        {
            accessoryDisplay.enabled = false;
        }
    }

    public void IncreaseFacialHairStyle()
    {
        newFacialHairIndex = wndCustomization.GetAttachmentIndexIncrease(customDataDirectory.facialHairStyles, newFacialHairIndex);
        UpdateFacialHairStyle(newFacialHairIndex);
    }

    public void DecreaseFacialHairStyle()
    {
        newFacialHairIndex = wndCustomization.GetAttachmentIndexDecrease(customDataDirectory.facialHairStyles, newFacialHairIndex);
        UpdateFacialHairStyle(newFacialHairIndex);
    }

    /// <summary>
    /// Same order as UpdateHairStyle, but for the facial-hair slot.
    /// </summary>
    private void UpdateFacialHairStyle(int index)
    {
        playerCustomize.SaveNewAttachment(CustomParts.FacialHair, customDataDirectory.facialHairStyles[index]);
        uiplayerModel.SetFacialHairAttachment(customSave);
        UpdateFacialHairStyleDisplay();
    }

    private void UpdateFacialHairStyleDisplay()
    {
        facialHairText.text = newFacialHairIndex.ToString();
        if(customSave.facialHairData.GetSideSprite() != null)
        {
            facialHairDisplay.sprite = customSave.facialHairData.GetSideSprite();
            facialHairDisplay.enabled = true;
        }
        else
        {
            facialHairDisplay.enabled = false;
        }
    }

    public void IncreaseFacialColors()
    {
        newFacialColorIndex = wndCustomization.GetColorIndexIncrease(customDataDirectory.facialColors, newFacialColorIndex);
        UpdateFacialColors(newFacialColorIndex);
    }

    public void DecreaseFacialColors()
    {
        newFacialColorIndex = wndCustomization.GetColorIndexDecrease(customDataDirectory.facialColors, newFacialColorIndex);
        UpdateFacialColors(newFacialColorIndex);
    }

    /// <summary>
    /// Label plus stored palette only, with no model refresh, like the other plain colour parts.
    /// </summary>
    private void UpdateFacialColors(int index)
    {
        facialColorText.text = newFacialColorIndex.ToString();
        playerCustomize.SaveNewColorPalette(CustomParts.FacialColor, customDataDirectory.facialColors[index]);
    }
}
