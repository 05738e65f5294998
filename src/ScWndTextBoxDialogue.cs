/*
 * Dialogue variant of the text box that shows an NPC's name, title, portrait and crew icons.
 * SetUpNPCFieldsTextBox must run first, and SetNPCImage does nothing until it has. The crew icon
 * transition plays only on the first open animation after each setup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndTextBoxDialogue : ScWndTextBox
{
	public void SetUpNPCFieldsTextBox(ScNPCData npcData)
	{
		this.npc = npcData;
		this.textHeaderUI.text = this.npc.GetName();
		this.textHeaderTitle.text = this.npc.GetTitle();
		this.SetUpCrewIcons(this.npc);
	}

	private void SetUpCrewIcons(ScNPCData npcData)
	{
		this.crewIconsBox.SetUpCrewIcons(this.npcManager.GetNPCSave(npcData));
		// This flag makes the next open animation fire the crew icon transition exactly once.
		this.firstOpening = true;
	}

	public override void WindowOpenAnimationFinished()
	{
		base.WindowOpenAnimationFinished();
		if (this.firstOpening)
		{
			this.crewIconsBox.TextBoxNowOpen();
			this.firstOpening = false;
		}
	}

	public void SetNPCImage(NPCPortrait expression)
	{
		if (this.npc != null)
		{
			Sprite portrait = this.npc.GetPortrait(expression);
			this.supportImage.sprite = portrait;
			// The image rect is sized to the sprite's pixel rect, so a 256 by 320 portrait gets a
			// 256 by 320 rect.
			this.supportImageRect.sizeDelta = new Vector2(portrait.rect.width, portrait.rect.height);
		}
	}

	[SerializeField]
	private ScNPCManager npcManager;

	[SerializeField]
	private ScWndTextCrewIcons crewIconsBox;

	[SerializeField]
	private TextMeshProUGUI textHeaderUI;

	[SerializeField]
	private TextMeshProUGUI textHeaderTitle;

	[SerializeField]
	private RectTransform supportImageRect;

	[SerializeField]
	private Image supportImage;

	private ScNPCData npc;

	private bool firstOpening;
}
