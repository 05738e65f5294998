/*
 * ScriptableObject asset holding a single string value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Variables/String")]
public class ScStringVariable : ScriptableObject
{
    [SerializeField]public string stringKeyValue;
}
