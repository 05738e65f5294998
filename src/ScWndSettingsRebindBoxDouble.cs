/*
 * Hides this container whenever none of its child rebind boxes is active, so the pair disappears
 * only once every child has been hidden.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class ScWndSettingsRebindBoxDouble : MonoBehaviour
{
	[SerializeField] private ScWndSettingsRebindBox[] rebindBoxChildren;

	public void CheckRebindBoxDoubleActiveStatus()
	{
		bool activeFound = false;
		for (int i = 0; i < rebindBoxChildren.Length; i++)
		{
			if (rebindBoxChildren[i].gameObject.activeSelf == true)
			{
				activeFound = true;
				break;
			}
		}

		gameObject.SetActive(activeFound);
	}
}
