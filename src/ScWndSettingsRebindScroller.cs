using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

//Scroller is really a term for if these two options are activated, we need a special rebind behavior for this pair
//I don't think anything is really conencted with this script other than its parent/child relationship with the two rebind boxes
//Just an extra enable/disble check and special flip method for these boxes combo.

public class ScWndSettingsRebindScroller : MonoBehaviour
{
	[SerializeField] private ScWndSettingsRebindBox scrollIncrease;
	[SerializeField] private ScWndSettingsRebindBox scrollDecrease;
	[SerializeField] private bool keyboardActive;
	[SerializeField] private bool gamepadActive;

	/// <summary>
	/// Any layout other than keyboard/mouse or gamepad hides the pair.
	/// </summary>
	public void RefreshRebindScroller(ActiveLayoutType layoutType)
	{
		switch (layoutType)
		{
			case ActiveLayoutType.keyboardAndMouse:
				gameObject.SetActive(keyboardActive);
				break;
			case ActiveLayoutType.gamepad:
				gameObject.SetActive(gamepadActive);
				break;
			default:
				gameObject.SetActive(false);
				break;
		}


	}

	/// <summary>
	/// Swaps the increase and decrease bindings for the current layout only. The other layout's
	/// bindings stay as they were.
	/// </summary>
	public void FlipKeyboardScroller()
	{
		ActiveLayoutType layout = ScInputManager.Instance.GetActiveLayoutType();
		switch (layout)
		{
			case ActiveLayoutType.keyboardAndMouse:
				ScrollKeyboardBindings();
				break;
			case ActiveLayoutType.gamepad:
				ScrollGamepadBindings(); //in testing new stuff, be careful about scrollGamepedBindings. (which is highjacking keyboard and gamepad cancel)
				break;
			default:
				Debug.LogWarning("K: You are requesting to flip a scroller rebinding that does not have the layout type requested: " + layout);
				break;
		}
	}

	private void ScrollKeyboardBindings()
	{
		string gotIncreaseBinding = scrollIncrease.GetKeyboardBinding();
		string gotDecreaseBinding = scrollDecrease.GetKeyboardBinding();

		// Both bindings must be non-empty, otherwise neither is swapped. This keeps one side from
		// being given an empty binding.
		if(gotIncreaseBinding != string.Empty && gotDecreaseBinding != string.Empty)
		{
			// Both values are read before either swap, so the second swap still gets the original
			// increase binding.
			scrollIncrease.SwapKeyboardBinding(gotDecreaseBinding);
			scrollDecrease.SwapKeyboardBinding(gotIncreaseBinding);
		}
		else
		{
			Debug.LogWarning("K: Trying to flip keyboard & mouse scroller rebindings that have empty binding references: increase: " + gotIncreaseBinding + " decrease: " + gotDecreaseBinding);
		}
	}

	private void ScrollGamepadBindings()
	{
		string gotIncreaseBinding = scrollIncrease.GetGamepadBinding();
		string gotDecreaseBinding = scrollDecrease.GetGamepadBinding();

		if (gotIncreaseBinding != string.Empty && gotDecreaseBinding != string.Empty)
		{
			scrollIncrease.SwapGamepadBinding(gotDecreaseBinding);
			scrollDecrease.SwapGamepadBinding(gotIncreaseBinding);
		}
		else
		{
			Debug.LogWarning("K: Trying to flip gamepad scroller rebindings that have empty binding references: increase: " + gotIncreaseBinding + " decrease: " + gotDecreaseBinding);
		}
	}

}
