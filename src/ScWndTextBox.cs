/*
 * Opens and closes a text box through its animator and relays the animation-finished events to the
 * typer. TurnOnBox activates the box, and WindowCloseAnimationFinished deactivates it at the end
 * of the close animation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndTextBox : MonoBehaviour
{
	public void TurnOnBox()
	{
		// A body at full x scale is collapsed to zero before activation so the open animation
		// starts from nothing. Other scales are left untouched.
		if (this.body.localScale.x == 1f)
		{
			this.body.localScale = Vector3.zero;
		}
		base.gameObject.SetActive(true);
	}

	public void TurnOffBox()
	{
		// The object is not deactivated here. That waits until the close animation calls
		// WindowCloseAnimationFinished.
		this.boxAnimator.SetTrigger("closeWnd");
	}

	public virtual void WindowOpenAnimationFinished()
	{
		this.textTyper.BoxNowOpen();
	}

	public void WindowCloseAnimationFinished()
	{
		base.gameObject.SetActive(false);
		this.textTyper.BoxNowClosed();
	}

	public TextMeshProUGUI textUI;

	public bool canSkip = true;

	public ScSelectableUI[] optionsBoxes;

	public Image[] optionsImageComp;

	public TextMeshProUGUI[] optionsText;

	public GameObject optionsExtraSpaceObj;

	public GameObject arrowAdvance;

	public bool animateText;

	public bool playContiniously;

	[SerializeField]
	private Transform body;

	[SerializeField]
	private Animator boxAnimator;

	[SerializeField]
	private ScTextTyper textTyper;
}
