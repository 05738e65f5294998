/*
 * Shows an item's directional sprite on the player and turns it with the player's facing. The
 * three sprites are stored in a dictionary keyed by "x,y" strings, one entry for each x and y in
 * -1..1, which AttachmentDirection looks up; a lock freezes the last direction until a setup call
 * redraws through the overwrite flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScPlayerAttachment : MonoBehaviour
{

    [SerializeField] SpriteRenderer spriteRenderer;

    private Sprite downSprite;
    private Sprite upSprite;
    private Sprite sideSprite;

    public bool lockAttachments = false;

    private Dictionary<string, Sprite> directionDict = new Dictionary<string, Sprite>();

    private int lastX;
    private int lastY;

    public void SetUpAttachment(ScItemData attachmentItem)
    {
        // Only the down sprite decides visibility; with it missing the renderer is disabled and
        // the previous sprites stay stored.
        if (attachmentItem.customData.GetDownSprite() != null)
        {
            downSprite = attachmentItem.customData.GetDownSprite();
            upSprite = attachmentItem.customData.GetUpSprite();
            sideSprite = attachmentItem.customData.GetSideSprite();
            UpdateDictionary();
            spriteRenderer.enabled = true;
        }
        else
        {
            spriteRenderer.enabled = false;
        }
    }

    public void SetUpAttachmentMatchColor(ScItemData attachmentItem, string itemToMatch)
    {
        if (attachmentItem.customData.GetDownSpriteMatchColor(itemToMatch) != null)
        {
            downSprite = attachmentItem.customData.GetDownSpriteMatchColor(itemToMatch);
            upSprite = attachmentItem.customData.GetUpSpriteMatchColor(itemToMatch);
            sideSprite = attachmentItem.customData.GetSideSpriteMatchColor(itemToMatch);
            UpdateDictionary();
            spriteRenderer.enabled = true;
        }
        else
        {
            spriteRenderer.enabled = false;
        }
    }


    /// <summary>
    /// Uses Add, so it must run once and before UpdateDictionary fills keys, or a duplicate key
    /// throws.
    /// </summary>
    public void SetUpDictionary()
    {
        directionDict.Add("0,0", downSprite);
        directionDict.Add("0,-1", downSprite);
        directionDict.Add("0,1", upSprite);

        directionDict.Add("1,0", sideSprite);
        directionDict.Add("-1,0", sideSprite);

        directionDict.Add("1,-1", sideSprite);
        directionDict.Add("1,1", sideSprite);
        directionDict.Add("-1,1", sideSprite);
        directionDict.Add("-1,-1", sideSprite);
    }

    private void UpdateDictionary()
    {
        directionDict["0,0"] = downSprite;
        directionDict["0,-1"] = downSprite;
        directionDict["0,1"] = upSprite;

        directionDict["1,0"] = sideSprite;
        directionDict["-1,0"] = sideSprite;

        directionDict["1,-1"] = sideSprite;
        directionDict["1,1"] = sideSprite;
        directionDict["-1,1"] = sideSprite;
        directionDict["-1,-1"] = sideSprite;

        // Redraws with the last direction even while locked, so a new item shows at once.
        AttachmentDirection(lastX, lastY, true);
    }

    public void LockAttachment(bool lockAttach)
    {
        lockAttachments = lockAttach;
        AttachmentDirection(lastX, lastY, false);
    }


    public void AttachmentDirection(int x, int y, bool overwriteLock)
    {
        if (!lockAttachments || overwriteLock)
        {
            lastX = x;
            lastY = y;

            // Any x or y outside -1..1 has no key and makes the lookup throw; for x=-1, y=1 the
            // key "-1,1" gives the side sprite flipped horizontally.
            string str = x + "," + y;
            spriteRenderer.sprite = directionDict[str];
            spriteRenderer.flipX = (x == -1);
        }
    }

}
