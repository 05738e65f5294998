using STA.Timer;
using UnityEngine;

/// <summary>
/// This is a main controller class for any demo only behavior.
/// </summary>
public class ScDemoController : MonoBehaviour
{
    ScSceneManager sceneManager;

    private void OnDisable()
    {
        // This pairs with the subscription in Start so a disabled controller no longer opens the
        // window.
        sceneManager.AfterCurtainUpListeners -= OpenDemoEndWindow;
    }

    // Start is called before the first frame update
    void Start()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();

        // Every curtain-up from now on opens the demo end window.
        sceneManager.AfterCurtainUpListeners += OpenDemoEndWindow;
    }

    public void OpenDemoEndWindow()
    {
        ScUIManager.Instance.OpenWindow(Window.demoEnd);
    }
}
