/*
 * Drives the crew talk and gift icons on the dialogue box. SetUpCrewIcons hides them during
 * cinematics or for NPCs not on the crew, and otherwise records their states. OnEnable applies
 * those states to the animators, and TextBoxNowOpen plays a pending new-icon transition.
 */
using UnityEngine;

public class ScWndTextCrewIcons : MonoBehaviour
{
	private void OnEnable()
	{
		if (base.gameObject.activeSelf)
		{
			// A new talk icon starts inactive so that TextBoxNowOpen's transition can animate it
			// in. The gift icon below follows the same rule.
			if (!this.newTalk)
			{
				this.iconTalkToAnim.SetBool("crewIconActive", this.activeTalk);
			}
			else
			{
				this.iconTalkToAnim.SetBool("crewIconActive", false);
			}
			if (!this.newGift)
			{
				this.iconGiftAnim.SetBool("crewIconActive", this.activeGift);
				return;
			}
			this.iconGiftAnim.SetBool("crewIconActive", false);
		}
	}

	public void SetUpCrewIcons(ScNPCSave npcSave)
	{
		if (ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying) || !npcSave.OnCrew())
		{
			base.gameObject.SetActive(false);
			return;
		}
		this.activeTalk = (npcSave.GetCasualDialogueCount() >= 1);
		// The gift icon counts as active once no gift can be given this week or today.
		this.activeGift = (!npcSave.CanGiveGiftTheWeek() || !npcSave.CanGiveGiftToday());
		this.newTalk = ScNotificationManager.Instance.IsDialogueForNewCasualTalk();
		this.newGift = ScNotificationManager.Instance.IsDialogueForNewGift();
		base.gameObject.SetActive(true);
	}

	public void TextBoxNowOpen()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		// At most one transition plays per call, and talk comes first. A pending new gift waits
		// for a later call, and clearing the notification flags stops a replay.
		if (this.newTalk)
		{
			this.iconTalkToAnim.SetTrigger("crewIconTransition");
			this.newTalk = false;
			ScNotificationManager.Instance.NewCasualTalkActive(false);
			return;
		}
		if (this.newGift)
		{
			this.iconGiftAnim.SetTrigger("crewIconTransition");
			this.newGift = false;
			ScNotificationManager.Instance.NewGiftActive(false);
		}
	}

	[SerializeField]
	private Animator iconTalkToAnim;

	[SerializeField]
	private Animator iconGiftAnim;

	private bool activeTalk;

	private bool newTalk;

	private bool activeGift;

	private bool newGift;
}
