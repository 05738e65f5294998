/*
 * Runs the elevator floor-picker window. On opening, it finds the active scene in an ordered deck
 * list, disables that floor's button and remembers its position. A chosen floor is stored and the
 * window is closed. AfterClosing then checks scene and door locks, picks an up or down loading
 * screen from the relative position, and requests the scene change.
 */
using UnityEngine;
using UnityEngine.InputSystem.UI;

public class ScWndElevator : ScWindowBhvr
{
    /// <summary>
    /// Parallel to floorBtns: button i travels to decksInOrder[i], so floorBtns needs at least as
    /// many entries.
    /// </summary>
    [SerializeField] private SceneName[] decksInOrder;
    [SerializeField] private ScBtnExecuteFunction[] floorBtns;
    /// <summary>
    /// Passed to SetNewScene together with the target scene.
    /// </summary>
    private string elevatorDoorName = "ElevatorDoor";
    private string elevatorLock = string.Empty;
    private ScSceneManager sceneManager;
    private ScUpgradeManager upgradeManager;
    private ScDoorElevator elevatorDoor;
    private int currentFloor;
    private int selectedFloor;
    private string sceneTarget;
    /// <summary>
    /// NPC lookup key used for the text box shown when travel is refused.
    /// </summary>
    private const string CPU_ID_REF = "npc_0";

    /// <summary>
    /// Must be called before the window is used. CloseElevator uses the stored door, and
    /// CanGoToScene checks the stored lock name.
    /// </summary>
    public void SetUpElevator(ScDoorElevator elevator)
    {
        elevatorDoor = elevator;
        elevatorLock = elevator.lockDoorName;
    }

    public override void BeforeOpening()
    {
        // Cleared on each opening, so a close that does not come from UseElevator (for example
        // CloseElevator) causes no travel.
        sceneTarget = string.Empty;
        base.BeforeOpening();
        if(sceneManager == null)
        {
            sceneManager = ScGameManager.Instance.GetSceneManager();
            upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        }
        string activeScene = sceneManager.GetActiveSceneName();
        // If no deck matches the active scene, currentFloor keeps its previous value.
        for(int i = 0; i < decksInOrder.Length; i++)
        {
            if(decksInOrder[i].ToString() == activeScene)
            {
                floorBtns[i].SetDisabledState(true);
                currentFloor = i;
            }
            else
            {
                floorBtns[i].SetDisabledState(false);
            }
        }
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(floorBtns[currentFloor]);
        base.SetFirstSelection();
    }

    /// <summary>
    /// The index comes from the floor button. Travel itself waits until AfterClosing.
    /// </summary>
    public void UseElevator(int index)
    {
        selectedFloor = index;
        sceneTarget = decksInOrder[index].ToString();
        ScGameManager.Instance.GetUIManager().CloseWindow();
    }

    public void CloseElevator()
    {
        elevatorDoor.CloseElevatorDoors();
        ScUIManager.Instance.CloseWindow();
    }

    public override void AfterClosing()
    {
        if(sceneTarget != string.Empty && CanGoToScene(sceneTarget))
        {
            // A higher index counts as down: from floor 1 to floor 3 shows ElevatorDown, and from
            // 3 to 1 shows ElevatorUp.
            if(selectedFloor > currentFloor)
            {
                sceneManager.SetLoadingScreen(LoadingScreens.ElevatorDown);
            }
            else
            {
                sceneManager.SetLoadingScreen(LoadingScreens.ElevatorUp);
            }
            sceneManager.SetNewScene(sceneTarget, elevatorDoorName);
        }
    }

    /// <summary>
    /// Checks the scene lock first, then the elevator door's lock. The first non-null text is shown
    /// and blocks travel. True means neither lock returned text.
    /// </summary>
    public bool CanGoToScene(string scene)
    {
        ScGeneralText lockedText = sceneManager.IsSceneLocked(scene);
        if(lockedText != null)
        {
            ScUIManager.Instance.CreateTextBoxWithNPCLookup(lockedText, CPU_ID_REF);
            return false;
        }
        lockedText = sceneManager.IsDoorLocked(elevatorLock);
        if(lockedText != null)
        {
            ScUIManager.Instance.CreateTextBoxWithNPCLookup(lockedText, CPU_ID_REF);
            return false;
        }
        return true;
    }
}
