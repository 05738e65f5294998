/*
 * Applies marker notifications to the assigned animator, ignoring any notification that is not
 * this marker type.
 */
using UnityEngine;
using UnityEngine.Playables;

public class ScReceiverAnim : MonoBehaviour, INotificationReceiver
{
	[SerializeField] private Animator animatorToUse = null;

	public void OnNotify(Playable origin, INotification notification, object context)
	{
		ScMarkerAnim whatAmI = notification as ScMarkerAnim;

		if (whatAmI != null && animatorToUse != null)
		{
			// A bool marker flips the parameter's current value rather than setting a given one.
			// isBool takes precedence over isInteger, and with neither set a trigger fires.
			if (whatAmI.isBool)
			{
				animatorToUse.SetBool(whatAmI.parameterName, !animatorToUse.GetBool(whatAmI.parameterName));
			}
			else if (whatAmI.isInteger)
			{
				animatorToUse.SetInteger(whatAmI.parameterName, whatAmI.intToUse);
			}
			else
			{
				animatorToUse.SetTrigger(whatAmI.parameterName);
			}
		}
	}
}
