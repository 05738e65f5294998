/*
 * Declares an empty PropertyAttribute type that serialized fields can be tagged with.
 */
using UnityEngine;

public class ScReadOnlyAttribute : PropertyAttribute
{}
