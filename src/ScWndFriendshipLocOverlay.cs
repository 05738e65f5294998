/*
 * Shows where a crew member is. The NPC manager's location text, looked up with whether they are
 * married, becomes a deck number. That number lights one deck marker and picks between the deck
 * and planet description, with $npcName filled in.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScWndFriendshipLocOverlay : ScWindowBhvrOverlay
{
    [SerializeField]
    Image npcImage; //The image to use in the text field
    [SerializeField]
    TextMeshProUGUI locatorDescription;
    [SerializeField]
    string locatorDeckKey;
    [SerializeField]
    string locatorPlanetKey;
    [SerializeField]
    ScNPCDeckLocator deckLocator;
    [SerializeField]
    GameObject[] deckLocatorObjs;

    //locate the crew member on the location window
    public void LocateCrewMember(ScNPCSave npcToLocate, ScNPCManager npcManager)
    {
        npcImage.sprite = npcToLocate.npcData.GetPortrait(NPCPortrait.Neutral);
        bool marriedLv = npcToLocate.GetNPCSaveFriendLevel().GetFriendshipEnum() == NPCFriendshipLevel.Married;
        string locatorText = npcManager.FindNPCOnShip(npcToLocate.npcData, marriedLv);
        int deckNumber = deckLocator.GetDeckNumber(locatorText);
        // Only the marker whose index equals deckNumber is active, e.g. 2 lights
        // deckLocatorObjs[2]. A number outside the array leaves all markers off.
        for (int i = 0; i < deckLocatorObjs.Length; i++)
        {
            deckLocatorObjs[i].SetActive(i == deckNumber);
        }

        string displayText;
        //set up the value
        if (deckNumber < 9)
        {
            displayText = ScLocalizationManager.Instance.GetUIText(locatorDeckKey).InterfaceText;

        }
        else
        {
            displayText = ScLocalizationManager.Instance.GetUIText(locatorPlanetKey).InterfaceText;
        }

        displayText = displayText.Replace("$npcName", npcToLocate.npcData.GetName());

        locatorDescription.text = displayText;

    }
}
