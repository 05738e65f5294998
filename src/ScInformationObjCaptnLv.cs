/*
 * Chooses the text key by captain level, used as an index into infoKeyByCaptnLv. A level at or
 * past the end of the array only logs a warning.
 */
using UnityEngine;

public class ScInformationObjCaptnLv : ScInformationObj
{
	[SerializeField]
	private string[] infoKeyByCaptnLv;

	public override void InteractPrimary()
	{
		int capLvl = ScPlayerStats.Instance.GetCaptainLevel();

		if (infoKeyByCaptnLv.Length != 0 && capLvl < infoKeyByCaptnLv.Length)
        {
			textKey = infoKeyByCaptnLv[capLvl];
			DisplayText();
        }
        else
        {
			Debug.LogWarning("K: You do not have any information keys set for this captain level.");
		}
	}
}
