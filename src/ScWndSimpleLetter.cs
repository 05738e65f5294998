/*
 * A window whose click-to-close object is hidden while it opens and shown once opening ends, with
 * focus set straight to the default first selectable.
 */
using UnityEngine;

public class ScWndSimpleLetter : ScWindowBhvr
{
    [Header("WND SIMPLE LETTER")]
    [SerializeField] private GameObject clickToClose;

    public override void BeforeOpening()
    {
        base.BeforeOpening();
        clickToClose.SetActive(false);
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
    }

    public override void AfterOpening()
    {
        base.AfterOpening();
        clickToClose.SetActive(true);
    }
}
