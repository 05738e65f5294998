/*
 * Option button in a text box that passes its configured option number to the typer when clicked.
 */
using UnityEngine;

public class ScWndTextOption : ScSelectableUI
{
	public override void ClickAction()
	{
		this.textTyper.ChooseOption(this.optionNumber);
	}

	[Header("TEXT OPTIONS")]
	[SerializeField]
	private ScTextTyper textTyper;

	[SerializeField]
	private int optionNumber;
}
