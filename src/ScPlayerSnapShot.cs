/*
 * Renders a still picture of the customized player in one fixed facing. Sprite renderers for the
 * body, arms, hair, hat, accessory and facial hair are filled from the current customization save
 * whenever the object is enabled. On the first display, the component fetches the customization
 * manager from the game manager and pushes its swap-color texture into the materials; after that,
 * only sprites are refreshed. Two inspector flags pick the facing: side wins over up, and down is
 * the fallback. Each optional layer is shown only when its down sprite exists; otherwise its
 * renderer is hidden.
 */
using UnityEngine;

public class ScPlayerSnapShot : MonoBehaviour {
    /// <summary>
    /// Checked before useUpView everywhere, so if both flags are set the side sprites are used.
    /// </summary>
    [SerializeField]
    private bool useSideView;
    [SerializeField]
    private bool useUpView;
    [SerializeField]
    private SpriteRenderer bodyImage;
    [SerializeField]
    private SpriteRenderer armsImage;
    [SerializeField]
    private SpriteRenderer hairImage;
    [SerializeField]
    private SpriteRenderer hatImage;
    [SerializeField]
    private SpriteRenderer accessoryImage;
    [SerializeField]
    private SpriteRenderer facialHairImage;
    [SerializeField]
    private Sprite maleBodyDown;
    [SerializeField]
    private Sprite maleArmsDown;
    [SerializeField]
    private Sprite femaleBodyDown;
    [SerializeField]
    private Sprite femaleArmsDown;
    [SerializeField]
    private Sprite maleBodySide;
    [SerializeField]
    private Sprite maleArmsSide;
    [SerializeField]
    private Sprite femaleBodySide;
    [SerializeField]
    private Sprite femaleArmsSide;
    [SerializeField]
    private Sprite maleBodyUp;
    [SerializeField]
    private Sprite maleArmsUp;
    [SerializeField]
    private Sprite femaleBodyUp;
    [SerializeField]
    private Sprite femaleArmsUp;

    /// <summary>
    /// Cached on first display. Its presence is what stops the swap texture from being applied
    /// again on later enables.
    /// </summary>
    private ScPlayerCustomize playerCustomize;

    private void OnEnable() {
        DisplayPlayerSnapShot();
    }

    /// <summary>
    /// Does nothing without a game manager, so the snapshot stays as authored until one exists.
    /// </summary>
    public void DisplayPlayerSnapShot() {
        if(ScGameManager.Instance == null)
            return;

        // The swap texture is applied only when the manager is first fetched. Later color changes
        // must go through SetColorTexture directly.
        if(playerCustomize == null) {
            playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
            SetColorTexture(playerCustomize.GetSwapColors());
        }

        UpdateSnapShot(playerCustomize.GetPlayerCustomizationSave());
    }

    /// <summary>
    /// Each attachment method decides its own visibility, so the order here affects only which
    /// sprites are assigned first, not the final picture.
    /// </summary>
    public void UpdateSnapShot(ScPlayerCustomizeSave customSave) {
        //Sets all the attachments that are optional (head, eye, and back attachments)
        SetHairAttachment(customSave);
        SetHatAttachment(customSave);
        SetAccessoryAttachment(customSave);
        SetFacialHairAttachment(customSave);
        //Set the body the player has customed choosen
        SetBody(customSave);
    }

    /// <summary>
    /// Only the body, arms, hair and facial hair materials receive the swap texture; hat and
    /// accessory keep their own colors.
    /// </summary>
    public void SetColorTexture(Texture2D newColors) {
        bodyImage.material.SetTexture("_SwapTex", newColors);
        armsImage.material.SetTexture("_SwapTex", newColors);
        hairImage.material.SetTexture("_SwapTex", newColors);
        facialHairImage.material.SetTexture("_SwapTex", newColors);
    }

    /// <summary>
    /// The gender flag picks one of two sprite sets, and the view flags pick the facing inside that
    /// set.
    /// </summary>
    public void SetBody(ScPlayerCustomizeSave customSave) {
        if (customSave.IsPlayerFemale()) {
            if (useSideView) {
                bodyImage.sprite = femaleBodySide;
                armsImage.sprite = femaleArmsSide;
            } else if (useUpView) {
                bodyImage.sprite = femaleBodyUp;
                armsImage.sprite = femaleArmsUp;
            } else {
                bodyImage.sprite = femaleBodyDown;
                armsImage.sprite = femaleArmsDown;
            }
        } else {
            if (useSideView) {
                bodyImage.sprite = maleBodySide;
                armsImage.sprite = maleArmsSide;
            } else if (useUpView) {
                bodyImage.sprite = maleBodyUp;
                armsImage.sprite = maleArmsUp;
            } else {
                bodyImage.sprite = maleBodyDown;
                armsImage.sprite = maleArmsDown;
            }
        }
    }

    public void SetHairAttachment(ScPlayerCustomizeSave customSave) {
        // The down sprite alone decides visibility, even in side or up view. A style with a down
        // sprite but no side sprite would show an empty renderer from the side.
        if (customSave.hairStyleData.GetDownSprite() != null) {
            if (useSideView)
                hairImage.sprite = customSave.hairStyleData.GetSideSprite();
            else if (useUpView)
                hairImage.sprite = customSave.hairStyleData.GetUpSprite();
            else
                hairImage.sprite = customSave.hairStyleData.GetDownSprite();
            hairImage.enabled = true;
        } else
            hairImage.enabled = false;
    }

    public void SetHatAttachment(ScPlayerCustomizeSave customSave) {
        // The hat sprite comes from the customData nested in hatData, unlike hair and facial hair,
        // which read their data directly.
        if (customSave.hatData.customData.GetDownSprite() != null) {
            if (useSideView)
                hatImage.sprite = customSave.hatData.customData.GetSideSprite();
            else if (useUpView)
                hatImage.sprite = customSave.hatData.customData.GetUpSprite();
            else
                hatImage.sprite = customSave.hatData.customData.GetDownSprite();
            hatImage.enabled = true;
        } else
            hatImage.enabled = false;
    }

    public void SetAccessoryAttachment(ScPlayerCustomizeSave customSave) {
        // The accessory lookup passes the saved skin ID, so the same accessory can resolve to a
        // different sprite per skin. If no down sprite matches that ID, the accessory is hidden.
        if (customSave.accessoryData.GetDownSpriteMatchColor(customSave.GetSkinSaveID()) != null) {
            //Swapping to an accessory sprite based on hair/skin color saved
            if (useSideView)
                accessoryImage.sprite = customSave.accessoryData.GetSideSpriteMatchColor(customSave.GetSkinSaveID());
            else if (useUpView)
                accessoryImage.sprite = customSave.accessoryData.GetUpSpriteMatchColor(customSave.GetSkinSaveID());
            else
                accessoryImage.sprite = customSave.accessoryData.GetDownSpriteMatchColor(customSave.GetSkinSaveID());
            accessoryImage.enabled = true;
        } else
            accessoryImage.enabled = false;
    }
    public void SetFacialHairAttachment(ScPlayerCustomizeSave customSave) {
        // Same pattern as hair: a missing down sprite hides the layer for every facing.
        if (customSave.facialHairData.GetDownSprite() != null) {
            if (useSideView)
                facialHairImage.sprite = customSave.facialHairData.GetSideSprite();
            else if (useUpView)
                facialHairImage.sprite = customSave.facialHairData.GetUpSprite();
            else
                facialHairImage.sprite = customSave.facialHairData.GetDownSprite();
            facialHairImage.enabled = true;
        } else
            facialHairImage.enabled = false;
    }
}
