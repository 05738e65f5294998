/*
 * Plain serializable record of an action map name, an input action, a binding index (default -1)
 * and a binding string (default empty).
 */
using UnityEngine.InputSystem;

[System.Serializable]
public class ScRebindSwapCheck
{
    public ActionMapName actionMapName;
    public InputAction actionToCheck;
    public int bindingIndex = -1;
    public string originalBinding = string.Empty;

    public ScRebindSwapCheck(ActionMapName actionMapNm, InputAction action, int bindIndex, string orgBinding)
    {
        actionMapName = actionMapNm;
        actionToCheck = action;
        bindingIndex = bindIndex;
        originalBinding = orgBinding;
    }
}
