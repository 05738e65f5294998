/*
 * Quest goal asset that completes when a named scene is entered. SetUpGoal fixes the required
 * name, then registers an unlocked incomplete goal with a shared ScGoalBhvrScene, which feeds
 * scene names to EvaluateGoalSceneEntered. GetSceneRequired returns null until SetUpGoal has run.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: SceneEnter")]
public class ScGoalDataScene : ScGoalData
{
    [Header("ONLY TYPE IN THE STRING FIELD IF YOU WANT A CINE SCENE")]
    [SerializeField] private SceneName sceneName;
    [SerializeField] private string cineSceneName = string.Empty;
    private string requiredSceneName;

    ScGoalBhvrScene sceneChangeBehavior;

    public string GetSceneRequired()
    {
        return requiredSceneName;
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        // A non-empty cine name wins over the enum. Otherwise the enum member's name becomes the
        // string, so its spelling must equal the string later passed to EvaluateGoalSceneEntered.
        if (cineSceneName != string.Empty)
        {
            requiredSceneName = cineSceneName;
        }
        else
        {
            requiredSceneName = sceneName.ToString();
        }

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            sceneChangeBehavior = objToAttachTo.GetComponent<ScGoalBhvrScene>();
            if (sceneChangeBehavior == null || sceneChangeBehavior.GetGoalListCount() == 0)
            {
                sceneChangeBehavior = objToAttachTo.AddComponent<ScGoalBhvrScene>();
            }
            sceneChangeBehavior.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation() { }

    public override float GetCurrentAmount()
    {
        if (goalSave.GetGoalState() == GoalState.Incomplete)
        {
            return 0f;
        }
        else
        {
            return 1f;
        }
    }

    public override float GetRequiredAmount()
    {
        return 1f;
    }

    /// <summary>
    /// This is separate due to the need to pass in the string
    /// </summary>
    /// <param name="sceneNm"></param>
    /// <returns></returns>
    public bool EvaluateGoalSceneEntered(string sceneNm)
    {
        // Matching is exact, case-sensitive string equality. A match stores Complete and progress
        // 1 in the save and returns true.
        if(requiredSceneName == sceneNm)
        {
            goalSave.SetGoalState(GoalState.Complete);
            goalSave.UpdateGoalProgress(1);
            return true;
        }

        return false;
    }

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        if (sceneChangeBehavior != null)
        {
            sceneChangeBehavior.RemoveGoal(this);
        }
    }
}
