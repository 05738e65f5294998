/*
 * Serializable pairing of an NPC state with the walk direction it is limited to, exposed through
 * two getters.
 */
using UnityEngine;

[System.Serializable]
public class ScNPCStateLimitDirection 
{
	[SerializeField]
	private NPCState npcState;

	[SerializeField]
	private WalkDirection limitDirection;

	public NPCState GetNPCState()
	{
		return npcState;
	}

	public WalkDirection GetLimitedDirection()
	{
		return limitDirection;
	}
}
