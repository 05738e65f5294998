using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/*****
 * This manager will save each animal pods content when closing the animal pod and setting up activeAnimalPodSave.
 * Opening the animal pod in main view will create an active pod to use with a copy of the scene data.
 */
public class ScAnimalManager : MonoBehaviour, IManager
{
    /* This database is a collection of all animal data. Retrieving animal belongings will be done here from an animal file id. */
    [SerializeField]
    private ScSaveIDDatabase animalDatabase;

    [SerializeField]
    private ScStoreItemData[] storeEggsToUnlock;

    // This dictonary is built on set up and uses the database to grab and store the animal data scriptable objects to use in the game.
    private Dictionary<string, ScAnimalData> animalDataDict = new Dictionary<string, ScAnimalData>();

    // Animal Pod tracking for saving purposes from the pods.
    private ScAnimalPodSave activePod;

    // Scene tracking for the animal pods. When user opens animal pod it will set up this the scene is located.
    private SceneName activePodScene = SceneName.RoomPod01; // This will always be a room with a door to the pod
    private string activePodHomeScene = SceneName.DeckYourDeck.ToString();

    private ScCinematicManager cineManager;
    private ScSceneManager sceneManager;
    private ScStoreManager storeManager;

    public SceneName GetActivePodScene()
    {
        return activePodScene;
    }

    private void OnDisable()
    {
        // Removes the hatch listener added in SetUpManager.
        ScTrackerManager.Instance.OnHatchingListeners -= AnimalHatched;
    }

    /// <summary>
    /// Must run before GetAnimalData, because the dictionary is empty until BuildAnimalDatabase
    /// fills it.
    /// </summary>
    public void SetUpManager()
    {
        cineManager = ScGameManager.Instance.GetCinematicManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        storeManager = ScGameManager.Instance.GetStoreManager();

        ScTrackerManager.Instance.OnHatchingListeners += AnimalHatched;

        BuildAnimalDatabase();
    }

    /// <summary>
    /// Every database entry must be an ScAnimalData, or the cast throws InvalidCastException.
    /// Dictionary.Add throws on a duplicate saveID, and a second call throws too because the
    /// dictionary is never cleared.
    /// </summary>
    public void BuildAnimalDatabase()
    {
        // Grab all objectData from the database and dump into a dictionary to be retrieved later on.
        List<ScSaveIDData> animalList = animalDatabase.GetAllData();
        for (int i = 0; i < animalList.Count; i++)
        {
            ScAnimalData curAnimal = (ScAnimalData)animalList[i];
            curAnimal.BuildText();
            animalDataDict.Add(curAnimal.saveID, curAnimal);
        }
    }

    /// <summary>
    /// Returns null for an unknown id, so callers must handle null.
    /// </summary>
    public ScAnimalData GetAnimalData(string animalID)
    {
        if (animalDataDict.ContainsKey(animalID))
        {
            return animalDataDict[animalID];
        }
        else
        {
            Debug.LogWarning("K: Request for animal data failed. Add animal data to animal database on animal manager.");
            return null;
        }
    }

    public void SetActivePod(ScAnimalPodSave podToSet)
    {
        activePod = podToSet;
    }

    public void SetActivePodScene(SceneName podScene)
    {
        activePodScene = podScene;
    }

    /// <summary>
    /// With no pod set, this builds a fallback pod sized from the map generator's podData and keeps
    /// it, so later calls return that same pod.
    /// </summary>
    public ScAnimalPodSave GetActivePodSave()
    {
        if (activePod == null)
        {
            Debug.LogWarning("K: You are in a animal pod that does not exist in the save file. A generic save and door is being set up for debugging only.");

            // This is a debug stat so only find this in development.
            ScAnimalMapGenerator mapGenerator = FindObjectOfType<ScAnimalMapGenerator>();

            ScItemData sizeOfPod;

            if (mapGenerator == null || mapGenerator.podData == null)
            {
                // Return small pod for debugging
                sizeOfPod = ScItemDatabase.Instance.GetItemData("item_338");
                Debug.LogWarning("K: Set up a pod data file on the animal map generator to se up the correct capacity for this pod. Using the small pod as temp.");
            }
            else
            {
                sizeOfPod = mapGenerator.podData;
            }

            activePod = new ScAnimalPodSave("demo_pod", sizeOfPod);
        }

        return activePod;
    }

    public void SetActivePodBaseScene()
    {
        // Records the scene the pod was opened from, to be read back through
        // GetActivePodHomeScene.
        activePodHomeScene = sceneManager.GetActiveSceneName();
    }

    public string GetActivePodHomeScene()
    {
        return activePodHomeScene;
    }

    // Event listener for hatches and stores.
    public void AnimalHatched(ScAnimalData hatchedAnimal, bool newAnimalDiscovered)
    {
        if (newAnimalDiscovered)
        {
            for (int i = 0; i < storeEggsToUnlock.Length; i++)
            {
                if (storeEggsToUnlock[i].itemForSale.GetProductionGuideForMachine(MachineType.Incubator).GetSpecificAnimal() == hatchedAnimal)
                {
                    storeManager.ActivateStoreItem(storeEggsToUnlock[i]);
                }
            }
        }
    }
}
