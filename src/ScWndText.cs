using UnityEngine;

/// <summary>
/// Hosts a dialogue typer. SetUpText starts it and registers it with the UI manager, each close
/// request advances the text until it finishes, and AfterClosing reports the text set as finished.
/// </summary>
public class ScWndText : ScWindowBhvr
{
	public void SetUpText(ScGeneralText genText, ScNPCData npc)
	{
		// The equipped item is put away unless the text allows it to stay up.
		if (!genText.EquipItemUp)
		{
			ScPlayerEquippedManager.Instance.UnequipItem();
		}
		this.textTyper.SetUpTyper(genText, npc);
		ScUIManager.Instance.SetActiveTyper(this.textTyper);
	}

	public void SetUpMicrobeReward(ScGeneralText sampleString, bool newRecord)
	{
		this.textTyper.GetWndTextBoxMicrobe().SetMicrobeSampleSize(sampleString, newRecord);
	}

	public override void SetFirstSelection()
	{
		this.textTyper.ChangeSelection();
		base.SetFirstSelection();
	}

	public void AbortText()
	{
		if (!this.textTyper.IsTextFinished())
		{
			this.textTyper.AbortTyper();
		}
	}

	public override bool CanCloseWindow()
	{
		// A close request acts as an advance: unfinished text without options moves one step. The
		// window closes only once the typer reports finished, so text with options stays open
		// until the typer finishes.
		if (!this.textTyper.IsTextFinished() && !this.textTyper.TextHasOptions())
		{
			this.textTyper.AdvanceText();
		}
		bool result = this.textTyper.IsTextFinished();
		return result;
	}

	public override void AfterClosing()
	{
		base.AfterClosing();
		ScUIManager.Instance.TextSetFinished();
	}

	[Header("WND TEXT")]
	[SerializeField]
	private ScTextTyper textTyper;
}
