/*
 * Declares a component set to run in edit mode; it has no members.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScDisableBuildables : MonoBehaviour
{
}
