/*
 * Timeline marker carrying an animator parameter name and how to drive it, which the receiver
 * reads when the notification fires.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class ScMarkerAnim : Marker, INotification, INotificationOptionProvider
{
	public string parameterName;
	public bool isBool;
	public bool isInteger;
	public int intToUse;
	public bool retroactive;
	public bool emitOnce;

	public PropertyName id
	{
		get
		{
			return new PropertyName();
		}
	}
	/// <summary>
	/// Combines the two toggles into one flags value: retroactive, trigger once, both, or neither.
	/// </summary>
	public NotificationFlags flags
	{
		get
		{
			return (retroactive ? NotificationFlags.Retroactive : default(NotificationFlags)) |
				   (emitOnce ? NotificationFlags.TriggerOnce : default(NotificationFlags));
		}
	}
}
