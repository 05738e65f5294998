/*
 * Picks one of two exhausted-cinematic texts based on the player's health and hands it to the
 * director; nothing happens when the cinematic ends.
 */
using UnityEngine;

public class ScCinematicExhausted : ScCinematicCustomSetup
{
  [SerializeField] private ScCinematicData cineData;
  [SerializeField] private ScCinematicDirector cineDirector;

  public override void CustomCineSetup()
  {
    CustomizeCineText();
  }

  public void CustomizeCineText()
  {
    bool implodingFromExhaustion = ScPlayerStats.Instance.GetStatValue(PlayerStat.Health) <= 0; 
    // The key suffix is "_1" when health is zero or below, otherwise "_0".
    string exhaustedValue = "_0"; 
    if(implodingFromExhaustion)
    {
      exhaustedValue = "_1"; 
    }

    ScCinematicText exhaustedCineText = ScLocalizationManager.Instance.GetCineText(cineData.saveID + exhaustedValue); 

    cineDirector.SetCustomCineText(exhaustedCineText);
  }

  public override void CustomCineEnd()
  {
    return;
  }
}
