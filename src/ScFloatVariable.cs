/*
 * A ScriptableObject asset that stores one editable float value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Variables/Float")]
public class ScFloatVariable : ScriptableObject {
    [SerializeField]
    public float floatValue;
}
