/*
 * One observation entry in the detail tab. It shows either the observation text or the lock
 * marker, and each of those calls also activates the object.
 */
using UnityEngine;
using TMPro;

public class ScWndFriendshipObservBox : ScSelectableUI
{
    [SerializeField]
    TextMeshProUGUI observeText; 
    /// <summary>
    /// TextMeshPro rich text that centres a sprite in place of locked text.
    /// </summary>
    const string LOCK_KEY = "<align=center><sprite=21></align>";
    //Needed for inactive objects
    protected override void OnDisable()
    {
        base.OnDisable();
    }
    //needed for inactive objects
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public void UnlockObservation(string observation)
    {
        observeText.text = observation;
        gameObject.SetActive(true);
    }

    public void LockObservation()
    {
        observeText.text = LOCK_KEY;
        gameObject.SetActive(true);
    }

    public void TurnOffObservationBox()
    {
        gameObject.SetActive(false);
    }

    public override void ClickAction()
    {
        base.ClickAction();
    }
}
