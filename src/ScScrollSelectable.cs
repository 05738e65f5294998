/*
 * Subclass of ScSelectableUI that adds no members and behaves as its base.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScScrollSelectable : ScSelectableUI
{
}
