/*
 * Groups scenes under one deck and reports whether a given scene name belongs to it, alongside an
 * inspector-set number.
 */
using UnityEngine;

[System.Serializable]
public class ScNPCDeckLocatorGroup
{
    [SerializeField]
    private int arrayNumber;
    [SerializeField]
    private SceneName deckName;
    [SerializeField]
    private SceneName[] scenesOnDeck;

    public int GetArrayNumber()
    {
        return arrayNumber;
    }

    /// <summary>
    /// Compares enum names with exact, case-sensitive string equality; the deck's own scene counts
    /// as being on the deck.
    /// </summary>
    public bool IsSceneOnDeck(string sceneToFind)
    {
        if (deckName.ToString() == sceneToFind)
        {
            return true;
        }
        for (int s = 0; s < scenesOnDeck.Length; s++)
        {
            if (scenesOnDeck[s].ToString() == sceneToFind)
            {
                return true;
            }
        }
        return false;
    }
}
