/*
 * Asset holding two integer values, red and green, that mark which base color a replacement
 * applies to.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Customization/Color Base")]
public class ScColorBaseData : ScriptableObject
{
    [SerializeField] public int redValue;
    [SerializeField] public int greenValue;
}
