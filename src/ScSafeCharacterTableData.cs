/*
 * Maps single characters to replacements configured in an asset. GetSafeReplacement scans the
 * table in order and returns the replacement from the first match, or the input unchanged when
 * nothing matches.
 */
using System;
using UnityEngine;

[Serializable]
public class ScSafeCharacter 
{
    [SerializeField] char character;
    [SerializeField] char safeReplacement;

    public char GetCharacter() {return character; }
    public char GetSafeReplacement() {return safeReplacement; }
}

[CreateAssetMenu(menuName = "STA/Variables/Safe Character Table")]
public class ScSafeCharacterTableData : ScriptableObject
{
    [SerializeField] ScSafeCharacter[] specialCharacters;
    public char GetSafeReplacement (char characterToCheck )
    {
        // If a character is listed twice, the earlier entry wins.
        for (int i = 0; i < specialCharacters.Length; i++)
        {
            if (characterToCheck == specialCharacters[i].GetCharacter())
            {
                return specialCharacters[i].GetSafeReplacement();
            }
        }
        return characterToCheck;
    }
}
