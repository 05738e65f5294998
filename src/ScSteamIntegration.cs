using Steamworks;
using UnityEngine;

public class ScSteamIntegration : MonoBehaviour
{
    /* The game's link to Steam: language, achievements, store page and overlay.
     * Without a running Steam client the game plays offline: achievements are kept in the save file,
     * and ReconcileOfflineProgressOnLoad sends them to Steam the next time a save is loaded while connected.
     */

    private const string STORE_PAGE_URL = "https://store.steampowered.com/app/";

    [SerializeField]
    private string discordInviteURL;

    private bool connectedToSteam;

    private void Awake()
    {
        // Every method below checks this result. When it is false, Steam calls are skipped or
        // replaced by opening a browser.
        connectedToSteam = SteamAPI.Init();

        if (!connectedToSteam)
        {
            Debug.Log("K: Steam is not connected, the game is running offline.");
        }
    }

    private void OnApplicationQuit()
    {
        if (connectedToSteam)
        {
            // Shutdown only runs after a successful Init.
            SteamAPI.Shutdown();
        }
    }

    public bool IsConnectedToSteam()
    {
        return connectedToSteam;
    }

    public string GetSteamLangauage()
    {
        // Offline, this returns an empty string instead of a language, so callers must handle that
        // case.
        if (!connectedToSteam)
        {
            return string.Empty;
        }

        return SteamApps.GetCurrentGameLanguage();
    }

    public void UnlockAchievementOnSteam(ScAchievementData achievementToUnlock)
    {
        if (!connectedToSteam)
        {
            return;
        }

        // SetAchievement only changes local state. StoreStats is what sends it to Steam.
        SteamUserStats.SetAchievement(achievementToUnlock.saveID);
        SteamUserStats.StoreStats();
    }

    //Achievements unlocked while offline are only in the save file, send any that Steam is missing.
    public void ReconcileOfflineProgressOnLoad()
    {
        if (!connectedToSteam)
        {
            return;
        }

        // Achievements are set one by one, and StoreStats is called once at the end, and only if
        // at least one was missing on Steam.
        bool newOnSteam = false;
        foreach (string achieveID in ScGameManager.Instance.GetAchievementManager().GetAchievementsSave())
        {
            bool unlockedOnSteam;
            SteamUserStats.GetAchievement(achieveID, out unlockedOnSteam);
            if (!unlockedOnSteam)
            {
                SteamUserStats.SetAchievement(achieveID);
                newOnSteam = true;
            }
        }

        if (newOnSteam)
        {
            SteamUserStats.StoreStats();
        }
    }

    //The demo points to the full game's page so it can be wishlisted.
    public void OpenSteamStorePage()
    {
        AppId_t fullAppId = ScGameManager.Instance.GetDebugManager().GetFullSteamAppId();

        if (connectedToSteam)
        {
            SteamFriends.ActivateGameOverlayToStore(fullAppId, EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
        }
        else
        {
            // The browser fallback appends the app id to the store URL, e.g. app id 12345 gives
            // ".../app/12345".
            Application.OpenURL(STORE_PAGE_URL + fullAppId.ToString());
        }
    }

    public void OpenDiscordInvite()
    {
        if (connectedToSteam)
        {
            SteamFriends.ActivateGameOverlayToWebPage(discordInviteURL);
        }
        else
        {
            Application.OpenURL(discordInviteURL);
        }
    }

    public void ClearAllAchievements()
    {
        if (!connectedToSteam)
        {
            return;
        }

        // The true argument also clears achievements. The save file's list is left alone, so the
        // next ReconcileOfflineProgressOnLoad sends those achievements to Steam again.
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.StoreStats();
    }
}
