using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This is to help load a chosen scene while developing a scene.  This is in addition to the regular ScDebugController.
/// This will programatically start the game from an individual scene.
/// This loads the PersitantScene and that's the only scene you need in build settings.
/// Test in the Boot scene to make sure things load correctly.
/// 
/// If starting with the Dock scene and swapping to the Boat scene, the player will walk out and not into the Boat.
/// If the player then jumps to RoomYourRoom, then any charByScene object will be bad.
/// So if moving between these scenes.  Always restart the game from the right scene.
/// 
/// This could also be used in a way to place any scene at the same directory with the DebugProjectSettings file to quickly
/// load the customize the setup.
/// </summary>
public class ScDebugSceneLoading : MonoBehaviour
{
    private ScSceneManager sceneManager;

    private string sceneStartingIn;

    //load our starting persistant scene if we need to
    void Awake()
    {
        //only one scene in the Hierarchy?
        if (SceneManager.sceneCount == 1)
        {
            //get the scene name
            sceneStartingIn = SceneManager.GetSceneAt(0).name;

            //if the Persistance scene is open, then load up our game
            if (sceneStartingIn == "PersistantScene")
            {
                sceneManager = FindObjectOfType<ScSceneManager>();
                // Starting directly in the persistent scene always begins the game in
                // RoomYourRoom.
                sceneManager.SetStartingScene(SceneName.RoomYourRoom.ToString());
            }
            else
            {
                //open the Persistance scene to start our game. In the build, the Persistance scene is the only scene listed.
                // Boot doesnt open as we use build scenes for persistanceScene.
                StartCoroutine(LoadPersistantScene());
            }
        }
    }

    private IEnumerator LoadPersistantScene()
    {
        // The name is captured before the additive load, so the game starts in the scene the
        // editor opened.
        string thisScene = SceneManager.GetActiveScene().name;

        yield return SceneManager.LoadSceneAsync("PersistantScene", LoadSceneMode.Additive);

        // The lookup waits until the load completes because ScSceneManager lives in the newly
        // loaded scene.
        sceneManager = FindObjectOfType<ScSceneManager>();

        sceneManager.SetStartingScene(thisScene);
    }
}
