/*
 * Draws a side-view portrait of the player in the UI from a customization save. SetUIPlayer
 * applies each attachment sprite and the body. SetUIPlayerMode swaps between indoor layers (arms,
 * hat, hair) and spacesuit layers (suit body, suit arms, helmet). CreateInstanceMaterial gives six
 * images one shared runtime copy of playerMaterial. SetColors then writes a palette texture into
 * that material's "_SwapTex". Without CreateInstanceMaterial, the texture goes into whatever
 * material each image already holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScWndUIPlayer : MonoBehaviour
{
    [SerializeField] Image bodyImage, bodySpacesuitImage, armsImage, armsSpacesuitImage, hairImage, hatImage, accessoryImage, facialHairImage, helmetImage;
    [SerializeField] Sprite maleBody, maleArms, femaleBody, femaleArms;
    /// <summary>
    /// Template only: it is copied by CreateInstanceMaterial and never assigned to an image
    /// directly.
    /// </summary>
    [SerializeField] Material playerMaterial;

    /// <summary>
    /// The single copy shared by the six color-swapped images. The hat, accessory and helmet images
    /// never receive it.
    /// </summary>
    Material createdMaterial;
    public void SetUIPlayer(ScPlayerCustomizeSave customSave)
    {
        SetHairAttachment(customSave);
        SetHatAttachment(customSave);
        SetHelmetAttachment(customSave);
        SetAccessoryAttachment(customSave);
        SetFacialHairAttachment(customSave);
        SetBody(customSave);
    }

    public void SetColors(Texture2D newColors)
    {
        // After CreateInstanceMaterial all six images point at createdMaterial, so these calls set
        // the texture on one object six times.
        bodyImage.material.SetTexture("_SwapTex", newColors);
        bodySpacesuitImage.material.SetTexture("_SwapTex", newColors);
        armsImage.material.SetTexture("_SwapTex", newColors);
        armsSpacesuitImage.material.SetTexture("_SwapTex", newColors);
        hairImage.material.SetTexture("_SwapTex", newColors);
        facialHairImage.material.SetTexture("_SwapTex", newColors);


    }

    public void SetUIPlayerMode(bool indoor)
    {
        // Only whole GameObjects are toggled here. The body, accessory and facial-hair images are
        // left as they are in both modes. An attachment hidden through its Image.enabled stays
        // hidden even when its GameObject is active here.
        if (indoor)
        {
            bodySpacesuitImage.gameObject.SetActive(false);
            armsSpacesuitImage.gameObject.SetActive(false);
            helmetImage.gameObject.SetActive(false);

            armsImage.gameObject.SetActive(true);
            hatImage.gameObject.SetActive(true);
            hairImage.gameObject.SetActive(true);
        }
        else
        {
            armsImage.gameObject.SetActive(false);
            hatImage.gameObject.SetActive(false);
            hairImage.gameObject.SetActive(false);

            bodySpacesuitImage.gameObject.SetActive(true);
            armsSpacesuitImage.gameObject.SetActive(true);
            helmetImage.gameObject.SetActive(true);
        }

    }

    public void CreateInstanceMaterial()
    {
        createdMaterial = new Material(playerMaterial);
        bodyImage.material = createdMaterial;
        bodySpacesuitImage.material = createdMaterial;
        armsImage.material = createdMaterial;
        armsSpacesuitImage.material = createdMaterial;
        hairImage.material = createdMaterial;
        facialHairImage.material = createdMaterial;
    }

    public void SetBody(ScPlayerCustomizeSave customSave)
    {
        // Only the indoor body and arms sprites depend on this choice; the spacesuit images keep
        // their sprites.
        if (customSave.IsPlayerFemale())
        {
            bodyImage.sprite = femaleBody;
            armsImage.sprite = femaleArms;
        }
        else
        {
            bodyImage.sprite = maleBody;
            armsImage.sprite = maleArms;
        }
    }

    public void SetHairAttachment(ScPlayerCustomizeSave customSave)
    {
        // With a side sprite, the image takes it at the sprite's native pixel size and is shown.
        // Without one, only the Image component is disabled and the GameObject stays active. Hat
        // and facial hair follow the same pattern.
        if (customSave.hairStyleData.GetSideSprite() != null)
        {
            hairImage.sprite = customSave.hairStyleData.GetSideSprite();
            hairImage.SetNativeSize();
            hairImage.enabled = true;
        }
        else
        {
            hairImage.enabled = false;
        }
    }

    public void SetHatAttachment(ScPlayerCustomizeSave customSave)
    {
        if (customSave.hatData.GetSideSprite() != null)
        {
            hatImage.sprite = customSave.hatData.GetSideSprite();
            hatImage.SetNativeSize();
            hatImage.enabled = true;
        }
        else
        {
            hatImage.enabled = false;
        }
    }

    public void SetHelmetAttachment(ScPlayerCustomizeSave customSave)
    {
        // The helmet sprite is looked up to match the spacesuit's save ID, and the lookup runs
        // twice.
        if (customSave.helmetData.GetSideSpriteMatchColor(customSave.GetSpacesuitSaveID()) != null)
        {
            helmetImage.sprite = customSave.helmetData.GetSideSpriteMatchColor(customSave.GetSpacesuitSaveID());
            helmetImage.SetNativeSize();
            helmetImage.enabled = true;
        }
        else
        {
            helmetImage.enabled = false;
        }
    }

    public void SetAccessoryAttachment(ScPlayerCustomizeSave customSave)
    {
        // The accessory sprite is matched against the skin's save ID rather than the spacesuit's.
        if (customSave.accessoryData.GetSideSpriteMatchColor(customSave.GetSkinSaveID()) != null)
        {
            accessoryImage.sprite = customSave.accessoryData.GetSideSpriteMatchColor(customSave.GetSkinSaveID());
            accessoryImage.SetNativeSize();
            accessoryImage.enabled = true;
        }
        else
        {
            accessoryImage.enabled = false;
        }
    }

    public void SetFacialHairAttachment(ScPlayerCustomizeSave customSave)
    {
        if (customSave.facialHairData.GetSideSprite() != null)
        {
            facialHairImage.sprite = customSave.facialHairData.GetSideSprite();
            facialHairImage.SetNativeSize();
            facialHairImage.enabled = true;
        }
        else
        {
            facialHairImage.enabled = false;
        }
    }
}
