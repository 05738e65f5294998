/*
 * Shows a text box for textKey when interacted with. The first display may also unlock an NPC
 * observation.
 */
using UnityEngine;

public class ScInformationObj : ScInteractable
{
	[SerializeField]
	protected string textKey;

	[Header("OPTIONAL")]
	[SerializeField]
	private bool unlockObservation;
	[SerializeField]
	private ScNPCData npcData;
	[SerializeField]
	private int observationNumber;

	private string observationNotifyKey = "observation_unlocked";
	private bool observationProcessed;
	
	public override void InteractPrimary()
	{
		DisplayText();
    }

    public void DisplayText()
	{
		ScUIManager.Instance.CreateTextBox(textKey);

		// observationProcessed limits the unlock to once per object instance, while the text still
		// shows every time.
		if (unlockObservation && !observationProcessed)
        {
			observationProcessed = true;
			ScGameManager.Instance.GetNPCManager().UnlockObservation(npcData, observationNumber, observationNotifyKey);
		}
	}
}
