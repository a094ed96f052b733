// Stand-in for the outside services: sign-in, the store, ads, analytics and Facebook sync; nothing goes on the network.
using System;
using UnityEngine;

namespace PriveLio.Context
{
    public static class SocialPlatformBase
    {
        public static bool Authenticated => Social.Active.authenticated;

        public static void Authenticate(Action<bool> callback) => Social.Active.Authenticate(callback);

        public static void ShowLeaderboardUI() => Social.Active.ShowLeaderboardUI();

        public static void ShowAchievementsUI() => Social.Active.ShowAchievementsUI();
    }

    public static class UncleBill
    {
        public static bool IsRich { get; internal set; }

        public static ShopItem GetShopItemByID(string id) => new ShopItem { id = id };
    }

    public static class BADManager
    {
        public static Action OnAdOpened;
        public static int ImpressionCount;
        public static bool Running;

        public static void StartAdManager()
        {
            Running = true;
            ImpressionCount = 0;
            Debug.Log("Ads: banner shows");
        }

        public static void DestroyAdManager()
        {
            Running = false;
            Debug.Log("Ads: stopped");
        }

        // For the host: an interstitial opens while the ads run.
        public static void ShowInterstitial()
        {
            if (!Running)
                return;
            ImpressionCount++;
            Debug.Log("Ads: interstitial " + ImpressionCount);
            OnAdOpened?.Invoke();
        }
    }
}

namespace PriveLio
{
    public static class SocialInfoReporter
    {
        public static void SyncLeaderBoard() => Debug.Log("SocialInfoReporter: leaderboard sync (no server here)");

        public static void SyncAchievements() => Debug.Log("SocialInfoReporter: achievements sync (no server here)");
    }

    public class ShopItem
    {
        public string id;
    }

    // The store answers unpaid; only a test may make it approve.
    public static class StoreService
    {
        internal static bool approves;

        public static void ProcessBuyItem(ShopItem item, Action<bool> callback)
        {
            Debug.Log("Store: " + item.id + (approves ? " bought" : " not paid"));
            if (approves)
                Context.UncleBill.IsRich = true;
            callback(approves);
        }
    }

    public enum SYNC_MESSAGE
    {
        SUCCESS,
        NO_SERVER
    }

    public static class FacebookSync
    {
        public static void SyncPurchasedInfo(Action<SYNC_MESSAGE> callback) => callback(SYNC_MESSAGE.NO_SERVER);

        public static void SavePurchasedInfo()
        {
            PlayerPrefs.SetInt("FacebookSync.pending", 1);
            Debug.Log("FacebookSync: purchase kept to sync later");
        }
    }

    public static class DWATTLight
    {
        public static void logEvent(string name, string value, string kind) => Debug.Log("DWATT: " + name + " " + value + " " + kind);
    }

    public static class DWATTHelper
    {
        public static void logEvent(string name, string value, string kind) => DWATTLight.logEvent(name, value, kind);
    }
}

public static class Playtomic
{
    public static void Initialize(string gameId, string privateKey, string url) => Debug.Log("Playtomic: " + gameId + " (not called: " + url + ")");
}
