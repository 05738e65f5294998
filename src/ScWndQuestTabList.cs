/*
 * Keeps the quest list tab, sorting quest boxes into story, side and timed sections, each with its
 * own parent transform, box list and header. Boxes are created from a prefab on add and destroyed
 * on removal. RefreshQuestList updates each box and shows only the headers whose section has
 * children. The first selection prefers the last clicked box, then the first story, side and timed
 * box in that order, after forcing the three section layouts to rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndQuestTabList : ScWindowBhvrTab
{
    [SerializeField] private ScWndQuest wndQuest;
    [SerializeField] private GameObject questBoxPrefab;
    [SerializeField] private Transform questMainBoxParent;
    [SerializeField] private Transform questSideBoxParent;
    [SerializeField] private Transform questTimedBoxParent;
    [SerializeField] private GameObject headerMain;
    [SerializeField] private GameObject headerSide;
    [SerializeField] private GameObject headerTimed;
    [SerializeField] private ScScrollSmart scrollSmart;

    private List<ScWndQuestBox> mainQuestBoxes = new List<ScWndQuestBox>();
    private List<ScWndQuestBox> sideQuestBoxes = new List<ScWndQuestBox>();
    private List<ScWndQuestBox> timedQuestBoxes = new List<ScWndQuestBox>();

    public void AddQuestToList(ScQuestSave quest)
    {
        // Any quest type other than Story or Side, not only Timed, lands in the timed section.
        switch(quest.questData.GetQuestType())
        {
            case QuestType.Story:
                CreateQuestBox(quest, questMainBoxParent, mainQuestBoxes);
                break;
            case QuestType.Side:
                CreateQuestBox(quest, questSideBoxParent, sideQuestBoxes);
                break;
            default:
                CreateQuestBox(quest, questTimedBoxParent, timedQuestBoxes);
                break;
        }
    }

    public void CreateQuestBox(ScQuestSave questSave, Transform parent, List<ScWndQuestBox> matchList)
    {
        GameObject boxObj = Instantiate(questBoxPrefab);
        // Parented after instantiation with SetParent's default behaviour of keeping the world
        // position.
        boxObj.transform.SetParent(parent);
        ScWndQuestBox box = boxObj.GetComponent<ScWndQuestBox>();
        // The box keeps references to the window and this tab, so its click can open the details
        // and set this tab's last selection.
        box.UpdateQuestUIDetails(questSave, wndQuest, this);
        matchList.Add(box);
    }

    public override void ResetTabWindow()
    {
        scrollSmart.ResetScrollPosition();
        base.ResetTabWindow();
    }

    public void RefreshQuestList()
    {
        for (int i = 0; i < mainQuestBoxes.Count; i++)
        {
            mainQuestBoxes[i].CheckForCompleted();
        }

        for (int i = 0; i < sideQuestBoxes.Count; i++)
        {
            sideQuestBoxes[i].CheckForCompleted();
        }

        for (int i = 0; i < timedQuestBoxes.Count; i++)
        {
            timedQuestBoxes[i].CheckForCompleted();
        }

        // Headers follow childCount, which counts every child transform, including a box whose
        // Destroy has not taken effect yet this frame.
        headerMain.SetActive(questMainBoxParent.childCount != 0);
        headerSide.SetActive(questSideBoxParent.childCount != 0);
        headerTimed.SetActive(questTimedBoxParent.childCount != 0);
    }

    public void RemoveQuestFromList(ScQuestSave questToRemove)
    {
        // The list is picked by the quest's type, so removal only finds a box added under the same
        // type; boxes are matched by reference, only the first match is destroyed, and an unknown
        // quest changes nothing.
        switch (questToRemove.questData.GetQuestType())
        {
            case QuestType.Story:
                for (int i = 0; i < mainQuestBoxes.Count; i++)
                {
                    if (mainQuestBoxes[i].GetQuestSave() == questToRemove)
                    {
                        Destroy(mainQuestBoxes[i].gameObject);
                        mainQuestBoxes.Remove(mainQuestBoxes[i]);
                        break;
                    }
                }
                break;
            case QuestType.Side:
                for (int i = 0; i < sideQuestBoxes.Count; i++)
                {
                    if (sideQuestBoxes[i].GetQuestSave() == questToRemove)
                    {
                        Destroy(sideQuestBoxes[i].gameObject);
                        sideQuestBoxes.Remove(sideQuestBoxes[i]);
                        break;
                    }
                }
                break;
            default:
                for (int i = 0; i < timedQuestBoxes.Count; i++)
                {
                    if (timedQuestBoxes[i].GetQuestSave() == questToRemove)
                    {
                        Destroy(timedQuestBoxes[i].gameObject);
                        timedQuestBoxes.Remove(timedQuestBoxes[i]);
                        break;
                    }
                }
                break;
        }
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        // Rebuilt immediately so newly added or removed boxes have current sizes and positions
        // before one is selected.
        LayoutRebuilder.ForceRebuildLayoutImmediate(questMainBoxParent as RectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(questSideBoxParent as RectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(questTimedBoxParent as RectTransform);

        //pick the first box in order of story, side, then timed
        ScSelectableUI firstSelect = defaultFirstSelect;
        // lastSelection is set when a quest box is clicked, so returning from the detail tab
        // reselects that box.
        if (lastSelection != null)
        {
            firstSelect = lastSelection;
        }
        else if (mainQuestBoxes.Count > 0)
        {
            firstSelect = mainQuestBoxes[0];
        }
        else if (sideQuestBoxes.Count > 0)
        {
            firstSelect = sideQuestBoxes[0];
        }
        else if (timedQuestBoxes.Count > 0)
        {
            firstSelect = timedQuestBoxes[0];
        }
        return firstSelect;
    }
}
