/*
 * Per-goal save record holding a goal's state, numeric progress, unlock flag and a list of IDs. It
 * is either created from a goal asset or rebuilt by Newtonsoft.Json through the private
 * constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class ScGoalSave
{
    private string goalSaveID;
    private GoalState goalState;
    private float goalProgress;
    private bool goalUnlocked;
    private List<string> idList;

    //Getters and Setters
    public string GetGoalSaveID()
    {
        return goalSaveID;
    }
    public GoalState GetGoalState() 
    { 
        return goalState; 
    }
    public float GetGoalProgress()
    {
        return goalProgress;
    }
    public bool IsGoalUnlocked()
    {
        return goalUnlocked;
    }

    public List<string> GetGoalIDList()
    {
        return idList;
    }

    [JsonConstructor]
    private ScGoalSave() { }
    /// <summary>
    /// A new record starts Incomplete with progress 0 and an empty ID list, and it is unlocked only
    /// if the goal asset says so at start.
    /// </summary>
    public ScGoalSave(ScGoalData goalData)
    {
        goalSaveID = goalData.saveID;
        goalState = GoalState.Incomplete;
        goalProgress = 0;
        goalUnlocked = goalData.GetGoalUnlockedAtStart();
        idList = new List<string>();
    }
    public void UpdateGoalProgress(float newProgress)
    {
        goalProgress = newProgress;
    }

    public void UpdateGoalIDList(string newID)
    {
        // Duplicates are not rejected here; the talk-to goal checks IsIDInList before adding.
        idList.Add(newID);
    }

    public bool IsIDInList(string id)
    {
        return idList.Contains(id);
    }

    public void SetGoalState(GoalState stateToSet)
    {
        goalState = stateToSet;
    }

    public void UnlockGoal()
    {
        goalUnlocked = true;
    }
}
