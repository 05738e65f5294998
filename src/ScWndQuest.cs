/*
 * Holds the quest window, which switches between a list tab and a detail tab for one quest.
 * Opening resets both tabs, refreshes every quest box and shows the list. A box click opens the
 * detail tab, and going back from the detail tab returns to the list before the window can close.
 * Add and remove calls are forwarded to the list tab. The window also shares the localized
 * completion intro and the event state with the boxes and the detail tab.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class ScWndQuest : ScWindowBhvr
{
    [Header("WND QUESTS")]
    [SerializeField] private ScWndQuestTabList questTabList;
    [SerializeField] private ScWndQuestTabDetail questTabDetail;
    [SerializeField] private string completeStringKey;
    /// <summary>
    /// Localized once in SetUpWindow and read by quest boxes and the detail tab when they build the
    /// completion text.
    /// </summary>
    [HideInInspector] public string completeTextIntro;
    private ScEventManager eventManager;

    private List<ScWndQuestBox> allQuestBoxes = new List<ScWndQuestBox>();

    public override void SetUpWindow()
    {
        completeTextIntro = ScLocalizationManager.Instance.GetUIText(completeStringKey).InterfaceText;
        eventManager = ScGameManager.Instance.GetEventManager();
        base.SetUpWindow();
    }

    public void AddQuestUI(ScQuestSave quest)
    {
        questTabList.AddQuestToList(quest);
    }

    public void RemoveQuest(ScQuestSave questToRemove)
    {
        questTabList.RemoveQuestFromList(questToRemove);
    }

    public override void BeforeOpening()
    {
        questTabList.ResetTabWindow();
        questTabDetail.ResetTabWindow();
        questTabList.RefreshQuestList();
        OpenQuestTabList();
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // Only picks a selectable while windowOpen is set, taking it from whichever tab is active
        // or the window default otherwise.
        if (windowOpen)
        {
            ScSelectableUI firstSelect = defaultFirstSelect;
            if (questTabList.gameObject.activeSelf)
            {
                firstSelect = questTabList.GetFirstSelectionTab();
            }
            else if (questTabDetail.gameObject.activeSelf)
            {
                firstSelect = questTabDetail.GetFirstSelectionTab();
            }
            ScInputManager.Instance.SetSelectable(firstSelect);
            base.SetFirstSelection();
        }
    }

    public void OpenQuestTabList()
    {
        questTabDetail.gameObject.SetActive(false);
        questTabList.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void OpenQuestTabDetail(ScQuestSave quest)
    {
        questTabDetail.UpdateDetailsWithQuest(quest);
        questTabList.gameObject.SetActive(false);
        questTabDetail.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public override void GoBackOrClose()
    {
        if (questTabDetail.gameObject.activeSelf)
        {
            OpenQuestTabList();
        }
        else
        {
            base.GoBackOrClose();
        }
    }

    public bool IsInEvent()
    {
        return (eventManager.GetEventState() == EventState.Active);
    }
}
