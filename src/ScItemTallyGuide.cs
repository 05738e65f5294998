/*
 * Serializable settings for one tally section. It holds inspector-assigned localization keys, the
 * item types and actions to track, and the scroll view and content parent under which the
 * section's entries sit. SetUpTallyGuide must run before the header getters, because they return
 * fields that only it fills and that stay null until then. SetFirstSelectContent belongs after the
 * entries exist under the content parent, since it caches whatever is the first child at that
 * moment.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

[System.Serializable]
public class ScItemTallyGuide
{
    [SerializeField] private string tallyHeaderKey;
    [SerializeField] private string actionHeaderKey;
    [SerializeField] private ItemType[] itemTypesToTally;
    [SerializeField] private TrackAction[] actionsToTrack;
    [SerializeField] private GameObject scrollViewForTally;
    [SerializeField] private Transform contentParent;
    private string tallyHeader;
    private string actionHeader;
    private ScSelectableUI firstContentBox;

    public void SetUpTallyGuide()
    {
        // Both headers are looked up once here; the getters return these cached strings.
        tallyHeader = ScLocalizationManager.Instance.GetUIText(tallyHeaderKey).InterfaceText;
        actionHeader = ScLocalizationManager.Instance.GetUIText(actionHeaderKey).InterfaceText;
    }

    public string GetTallyHeaderName()
    {
        return tallyHeader;
    }

    public string GetActionHeaderName()
    {
        return actionHeader;
    }

    public ItemType[] GetItemTypesForTallySection()
    {
        return itemTypesToTally;
    }

    public TrackAction[] GetActionsToTrack()
    {
        return actionsToTrack;
    }

    public Transform GetContentParent()
    {
        return contentParent;
    }

    public ScSelectableUI GetTallyFirstSelect()
    {
        return firstContentBox;
    }

    public void SetFirstSelectContent()
    {
        // The childCount check keeps GetChild(0) from throwing on an empty parent. firstContentBox
        // becomes null when there are no children or when the first child has no ScSelectableUI
        // component.
        if (contentParent.transform.childCount > 0 && contentParent.transform.GetChild(0) != null)
        {
            firstContentBox = contentParent.transform.GetChild(0).GetComponent<ScSelectableUI>();
        }
        else
        {
            firstContentBox = null;
        }
    }

    public void SetScrollViewObj(bool active)
    {
        scrollViewForTally.SetActive(active);
    }
}
