/*
 * Fills each credits text setter from the cinematic's localized lines, matching entries by key.
 * Start and End show or hide the scrolling credits and pause or resume the cinematic director, so
 * they must be called as a pair.
 */
using UnityEngine;

public class ScCinematicCredits : ScCinematicCustomSetup
{
    [SerializeField] private ScCinematicData cineData;
    [SerializeField] private GameObject creditsScroller;
    [SerializeField] private ScCinematicDirector cineDirector;
    [SerializeField] private ScCreditsTextSetter[] textSetters;

    private ScGeneralText[] cineLines;

    public override void CustomCineSetup()
    {
        ScCinematicText credits = ScLocalizationManager.Instance.GetCineText(cineData.saveID);
        cineLines = credits.CineDialogue;
        for (int i = 0; i < textSetters.Length; i++)
        {
            string key = textSetters[i].GetCreditsKey();
            textSetters[i].SetCreditsText(GetCreditsText(key));
        }
    }

    public ScTextSet[] GetCreditsText(string keyForCredits)
    {
        // This is a linear search where the first matching key wins. If no key matches it returns
        // null, which is passed to the setter unchanged.
        for (int i = 0; i < cineLines.Length; i++)
        {
            if (cineLines[i].Key == keyForCredits)
            {
                return cineLines[i].TextSet;
            }
        }

        return null;
    }

    public void StartScrollCredits()
    {
        creditsScroller.SetActive(true);
        cineDirector.PauseCine();
    }

    public void EndScrollCredits()
    {
        creditsScroller.SetActive(false);
        cineDirector.ContinueCine();
    }

    public override void CustomCineEnd()
    {

    }
}
