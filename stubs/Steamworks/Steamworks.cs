// Stand-in for Steamworks.NET (Steam client API): Steam is a sign-in service that is not here, so the API is never connected: Init answers false and the rest return false or empty.
using System;

namespace Steamworks
{
    [Serializable]
    public struct AppId_t : IEquatable<AppId_t>
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator AppId_t(uint value) => new AppId_t(value);
        public static explicit operator uint(AppId_t that) => that.m_AppId;
        public bool Equals(AppId_t other) => m_AppId == other.m_AppId;
        public override bool Equals(object other) => other is AppId_t a && Equals(a);
        public override int GetHashCode() => m_AppId.GetHashCode();
        public static bool operator ==(AppId_t x, AppId_t y) => x.m_AppId == y.m_AppId;
        public static bool operator !=(AppId_t x, AppId_t y) => x.m_AppId != y.m_AppId;
        public override string ToString() => m_AppId.ToString();
    }

    public enum EOverlayToStoreFlag { k_EOverlayToStoreFlag_None = 0, k_EOverlayToStoreFlag_AddToCart = 1, k_EOverlayToStoreFlag_AddToCartAndShow = 2 }

    public static class SteamAPI
    {
        public static bool Init() => false;
        public static void Shutdown() { }
        public static bool IsSteamRunning() => false;
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => string.Empty;
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName) => false;
        public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = false; return false; }
        public static bool StoreStats() => false;
        public static bool ResetAllStats(bool bAchievementsToo) => false;
    }

    public static class SteamFriends
    {
        /// <summary>
        /// Both overlay calls do nothing in this stub, while Steamworks.NET asks the running Steam
        /// client to open its overlay, either at the app's store page or at the given web page.
        /// </summary>
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag) { }
        public static void ActivateGameOverlayToWebPage(string pchURL) { }
    }
}
