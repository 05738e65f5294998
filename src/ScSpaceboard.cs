/*
 * Shows or hides the spaceboard in the scene from the state kept in its tracker, and lets the
 * player mount it. Setup registers the board with the tracker. Mounting switches the player mode
 * and hides the board, while dismounting shows it again at the tracker's saved position and
 * facing.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScSpaceboard : ScInteractable
{
    [SerializeField]    private Animator anim;
    [SerializeField]    private SortingGroup sortGroup;
    [SerializeField]    private ScSoundData sfxMountBoard;
    [SerializeField]    private ScSoundData sfxDismountBoard;

    private Transform thisTransform;
    private ScSpaceboardTracker tracker;
    private ScPlayerController playerController;

    public void SetUpSpaceboard(ScSpaceboardTracker spaceboardTrker)
    {
        playerController = ScGameManager.Instance.GetPlayerController();
        tracker = spaceboardTrker;
        tracker.SetSpaceboardObj(this);   

        if (tracker.IsPlayerOnBoard())
        {
            HideSpaceboardObj();
        }
        else
        {
            ActivateSpaceboardObj();
        }
    }

    private void ActivateSpaceboardObj()
    {
        anim.SetFloat("x", tracker.GetLastXFace());
        anim.SetFloat("y", tracker.GetLastYFace());
        thisTransform = gameObject.transform;
        Vector3 boardSavePos = tracker.GetBoardPos();
        // Only x and y come from the save; the board keeps its own z.
        thisTransform.position = new Vector3(boardSavePos.x, boardSavePos.y, thisTransform.position.z);

        // Higher boards sort further back: y 1.234 gives order -123 and y 0.5 gives -50, so the
        // lower board draws in front.
        sortGroup.sortingOrder = (Mathf.RoundToInt(thisTransform.position.y * 100.0f) * -1);

        anim.SetBool("isHidden", false);
    }

    private void HideSpaceboardObj()
    {
        anim.SetBool("isHidden", true);
    }

    public override void InteractPrimary()
    {
        MountBoard();
    }

    public override void InteractSecondary()
    {
        MountBoard();
    }

    private void MountBoard()
    {
        playerController.SetPlayerMode(PlayerMode.Spaceboard);
        sfxMountBoard.PlaySound();
        HideSpaceboardObj();
    }

    public void DismountBoard()
    {
        ActivateSpaceboardObj();
        sfxDismountBoard.PlaySound();
    }
}
