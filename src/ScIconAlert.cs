/*
 * Fires the shake trigger on an optional button-alert animator, and only while this object is
 * active.
 */
using UnityEngine;

public class ScIconAlert : MonoBehaviour
{
    [SerializeField] private Animator btnAlertAnimator;

    public void ActivateBtnAlert()
    {
        if (btnAlertAnimator && gameObject.activeSelf)
        {
            btnAlertAnimator.SetTrigger("shake");
        }
    }
}
