/*
 * Returns the array number of the first deck group containing the given scene, or 0 when none
 * match.
 */
using UnityEngine;

[System.Serializable]
public class ScNPCDeckLocator
{
    [SerializeField] private ScNPCDeckLocatorGroup[] deckGroups;
    public int GetDeckNumber(string sceneName)
    {
        for (int i = 0; i < deckGroups.Length; i++)
        {
            if (deckGroups[i].IsSceneOnDeck(sceneName)) { return deckGroups[i].GetArrayNumber(); }
        }
        return 0;
    }
}
