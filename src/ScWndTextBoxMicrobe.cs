/*
 * Microbe-reward variant of the text box that toggles a new-record marker and shows a sample-size
 * line.
 */
using TMPro;
using UnityEngine;

public class ScWndTextBoxMicrobe : ScWndTextBox
{
	public void SetMicrobeSampleSize(ScGeneralText sampleString, bool newRecord)
	{
		this.newRecordObj.SetActive(newRecord);
		// Only the first TextSet entry is read, so the text needs at least one entry.
		this.sampleSizeText.text = sampleString.TextSet[0].Text;
	}

	[SerializeField]
	private GameObject newRecordObj;

	[SerializeField]
	private TextMeshProUGUI sampleSizeText;
}
