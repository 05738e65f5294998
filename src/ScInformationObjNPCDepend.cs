/*
 * Shows the normal text only once a given NPC is on the crew, and a failure text otherwise. A
 * success is stored, so the crew is not checked again.
 */
using UnityEngine;

public class ScInformationObjNPCDepend : ScInformationObj
{
	[SerializeField]
	private ScNPCData npcOnCrewDependent;
	[SerializeField]
	private string keyOnCrewFailed;

	private bool npcCleared;

    public override void InteractPrimary()
	{
		if (!npcCleared)
		{
			npcCleared = ScGameManager.Instance.GetNPCManager().GetNPCSave(npcOnCrewDependent).OnCrew();

			if (npcCleared)
			{
                DisplayText();
			}
			else
			{
                ScUIManager.Instance.CreateTextBox(keyOnCrewFailed);
			}
		}
		else
		{
            DisplayText();
        }
	}
}
