/*
 * Keeps the spaceboard's state across scenes: which scene it was left in, where, its facing, and
 * whether the player is riding it, plus the current scene's board object and station. Boarding
 * re-enables the station's recall trigger. Leaving the board records where it was left and, when
 * dismounting, shows the board object again. SetUpSpaceBoardTracker must run before
 * ShouldSpawnSpaceboard, which reads the upgrade save it fetches.
 */
using UnityEngine;

/// <summary>
/// Tracks the spaceboard in whatever scene it is in
/// </summary>
[System.Serializable]
public class ScSpaceboardTracker
{
    /// <summary>
    /// Before any dismount is recorded, the board counts as left in this scene at the origin.
    /// </summary>
    private string currentScene = SceneName.DeckYourDeck.ToString();
    private Vector3 boardPos = Vector3.zero;
    private bool playerOnBoard;
    private float lastX;
    private float lastY;
    private ScSpaceboard activeSpaceboardObj;
    private ScSpaceboardStation activeStation;
    private ScUpgradeManager upgrdManager;
    private ScUpgradeSave spaceboardUpgrdSave;

    public bool IsPlayerOnBoard() { return playerOnBoard; }
    public string GetCurrentScene() { return currentScene.ToString(); }
    public ScSpaceboard GetSpaceboardObj() { return activeSpaceboardObj; }
    public Vector3 GetBoardPos() { return boardPos; }
    public float GetLastXFace() { return lastX; }
    public float GetLastYFace() { return lastY; }

    public void SetUpSpaceBoardTracker()
    {
        upgrdManager = ScGameManager.Instance.GetUpgradeManager();
        spaceboardUpgrdSave = upgrdManager.GetUpgradeSaveByDataID("upgrade_39");
    }

    public void PlayerOnBoard()
    {
        playerOnBoard = true;

        // Unity's object test is false for an unset or destroyed station.
        if (activeStation)
        {
            activeStation.RecallTriggerZone(true);
        }
    }

    public void PlayerOffBoard(string endingScene, Vector3 lastPosition, float xFace, float yFace, bool dismount)
    {
        playerOnBoard = false;
        currentScene = endingScene;
        boardPos = lastPosition;
        lastX = xFace;
        lastY = yFace;

        if ((activeSpaceboardObj != null) && dismount)
        {
            activeSpaceboardObj.DismountBoard();
        }
    }

    public void SetSpaceboardObj(ScSpaceboard spaceboard)
    {
        activeSpaceboardObj = spaceboard;
    }

    public void SetSpaceboardStationObj(ScSpaceboardStation station)
    {
        activeStation = station;
    }

    /// <summary>
    /// Should only spawn the spaceboard if the player has acquired the spaceboard and the spaceboard was left
    /// in the active scene
    /// </summary>
    /// <param name="activeScene"></param>
    /// <returns></returns>
    public bool ShouldSpawnSpaceboard(string activeScene)
    {
        // Upgraded and off the board, left in scene A and asked about scene B, this gives false;
        // while the player is riding it, it gives true in any scene.
        return ((spaceboardUpgrdSave.IsUpgraded()) && (IsPlayerOnBoard() || (GetCurrentScene() == activeScene)));
    }
}
