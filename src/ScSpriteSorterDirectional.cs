/*
 * On enable, sets a sorting group's order from the object's y plus an offset chosen by the
 * player's facing direction: up, down, or any other direction. The player controller is cached in
 * Awake, so the game manager must be ready before this object wakes.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScSpriteSorterDirectional : MonoBehaviour
{
    [SerializeField] SortingGroup sortGroup;
    [SerializeField] float upOffset;
    [SerializeField] float downOffset;
    [SerializeField] float leftRightOffset;

    ScPlayerController playerController;

    private void Awake() 
    {
        playerController = ScGameManager.Instance.GetPlayerController();
    }

    void OnEnable()
    {
        WalkDirection playerDir = playerController.GetPlayerFacingDirection();

        switch (playerDir)
        {
            case WalkDirection.Up:
                // Example: y 1.5 with upOffset 0.2 gives round(170) * -1 = -170.
                sortGroup.sortingOrder = Mathf.RoundToInt((transform.position.y + upOffset) * 100) * -1;
                break;
            case WalkDirection.Down:
                sortGroup.sortingOrder = Mathf.RoundToInt((transform.position.y + downOffset) * 100) * -1;
                break;
            default:
                sortGroup.sortingOrder = Mathf.RoundToInt((transform.position.y + leftRightOffset) * 100) * -1;
                break;
        }
    }
}
