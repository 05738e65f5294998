/*
 * Holds build settings that other code reads: build type, version string, beta legal version, demo
 * day cap and Steam app ids. As an IManager, it sets the debug panel's visibility from the build
 * type when SetUpManager is called. It also reports whether a beta player needs to accept a new
 * legal agreement.
 */
using UnityEngine;
using Steamworks;

public class ScDebugManager : MonoBehaviour, IManager
{
    [Header("Game Versions")]
    [SerializeField] private BuildType buildType;
    [SerializeField] private string gameVersionNumber;

    [SerializeField] private int betaLegalVersion = 1;

    [Header("Demo Cap")]
    [SerializeField][Range(1, 28)] private int demoDayCap;

    [Header("Steam App Id")]
    [SerializeField] private AppId_t fullSteamAppId;
    [SerializeField] private AppId_t demoSteamAppId;

    [Header("TESTING Game Functions")]
    [SerializeField] private ScDebugGameFunctions debugGameFunctions;

    [Header("TESTING TOOLS")]
    [SerializeField] private bool forceDebugOn;

    public BuildType GetBuildType()
    {
        return buildType;
    }

    public string GetGameVersionNumber()
    {
        return gameVersionNumber;
    }

    public int GetDemoDayCap()
    {
        return demoDayCap;
    }

    public int GetBetaLegalVersion()
    {
        return betaLegalVersion;
    }

    public AppId_t GetFullSteamAppId()
    {
        return fullSteamAppId;
    }

    public AppId_t GetDemoSteamAppId()
    {
        return demoSteamAppId;
    }

    //IManager
    public void SetUpManager()
    {
        // forceDebugOn overrides the build type and shows the tools panel and FPS button even in
        // Production or Demo. Otherwise Dev shows both, Beta shows only the FPS button, and
        // Production and Demo show neither; any other value only logs a warning and leaves the
        // panels as they are.
        if (forceDebugOn)
        {
            debugGameFunctions.EnableToolsPanel();
            debugGameFunctions.EnableFPSBtn();

            return;
        }

        switch (buildType)
        {
            case BuildType.Dev:
                debugGameFunctions.EnableToolsPanel();
                debugGameFunctions.EnableFPSBtn();
                break;
            case BuildType.Beta:
                debugGameFunctions.DisableToolsPanel();
                debugGameFunctions.EnableFPSBtn();
                break;
            case BuildType.Production:
                debugGameFunctions.DisableToolsPanel();
                debugGameFunctions.DisableFPSBtn();
                break;
            case BuildType.Demo:
                debugGameFunctions.DisableToolsPanel();
                debugGameFunctions.DisableFPSBtn();
                break;

            default:
                Debug.LogWarning("K: We do not have debug instructions for this build type: " + buildType.ToString());
                break;
        }
    }

    public bool NewBetaAgreement()
    {
        // True only for Beta builds whose stored legal version differs from betaLegalVersion, so
        // raising that field makes this return true again for players who stored the older value.
        if (buildType == BuildType.Beta && ScPlayerPrefsManager.GetLegalBetaVersion() != betaLegalVersion)
        {
            return true;
        }

        return false;
    }

}
