/*
 * Prepares the egg-hatching cinematic from the active animal pod's save. Setup reads the pod's
 * building data and the last animal hatched there. It then spawns that animal's baby prefab under
 * the given parent and hands the prefab the save. The same pod data supplies the dynamic scene
 * name, and the hatched animal's data goes to the tracker when the cinematic ends.
 */
using UnityEngine;

public class ScCinematicEggHatch : ScCinematicCustomSetup
{
  [SerializeField] private Transform animalPrefabParent;

  [SerializeField] private ScItemData debugEgg; 
  [SerializeField] private ScAnimalData debugAnimal; 

  private ScAnimalManager animalManager;
  private ScAnimalSave hatchingAnimalSave;
  private ScItemData podData;

  
  public override void CustomCineSetup()
  {
    SetAnimalHatching();
  }

  public void SetAnimalHatching()
  {
    animalManager = ScGameManager.Instance.GetAnimalManager();
    ScAnimalPodSave activePodSave = animalManager.GetActivePodSave();
    podData = activePodSave.GetBuildingItemData();
    hatchingAnimalSave = activePodSave.GetLastHatchedAnimalSave();   

    // If the pod has no last-hatched animal, the debug egg and animal are incubated and hatched so
    // the steps below have a save to read.
    if (hatchingAnimalSave == null)
    {
       activePodSave.PutItemIntoIncubator(debugEgg, debugAnimal, "DebugAnimal");
       activePodSave.HatchEgg();
       hatchingAnimalSave = activePodSave.GetLastHatchedAnimalSave();
    }

    CreateAnimalObj();
  }

  public void CreateAnimalObj()
  {
    GameObject animalPrefab = Object.Instantiate(hatchingAnimalSave.animalData.GetAnimalPrefab(AnimalLifeStage.Baby), animalPrefabParent);
    ScAnimalBhvr animalBhvr = animalPrefab.GetComponent<ScAnimalBhvr>();
    animalBhvr.SetUpAnimal(hatchingAnimalSave, null);
  }

  public override bool UseDynamicScenes()
  {
    return true;
  }

  public override string GetDynamicScene()
  {
    // podData is only set in SetAnimalHatching, so this holds null until setup has run.
    return podData.buildData.podScene.ToString();
  }

  public override void CustomCineEnd()
  {
    ScTrackerManager.Instance.EggHatched(hatchingAnimalSave.animalData);
  }
}
