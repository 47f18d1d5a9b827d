// Stand-in for the ads and game-services plug-in. No ad network and no account are reached: each call
// prints one line of what it does and keeps it readable for tests.
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
    public static class UM_AdManager
    {
        public static bool interstitialLoaded;
        public static int interstitialsLoaded, interstitialsShown;

        public static void Init()
        {
            Console.WriteLine("Ads: initialised");
        }

        public static void LoadInterstitialAd()
        {
            interstitialLoaded = true;
            interstitialsLoaded++;
            Console.WriteLine("Ads: interstitial loaded");
        }

        /// <summary>Shows only an interstitial that was loaded, once.</summary>
        public static void ShowInterstitialAd()
        {
            Console.WriteLine(interstitialLoaded ? "Ads: interstitial shown" : "Ads: no interstitial loaded");
            if (interstitialLoaded)
                interstitialsShown++;
            interstitialLoaded = false;
        }
    }

    public class SA_Singleton<T> where T : class, new()
    {
        static T m_instance;

        public static T instance => m_instance ??= new T();
    }

    public enum UM_ConnectionState
    {
        DISCONNECTED,
        CONNECTED
    }

    public class UM_GameServiceManager
    {
        public UM_ConnectionState ConnectionSate { get; private set; }

        /// <summary>The best score submitted to each leaderboard.</summary>
        public Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>Connects at once; there is no account.</summary>
        public void Connect()
        {
            ConnectionSate = UM_ConnectionState.CONNECTED;
            Console.WriteLine("Game services: connected");
        }

        public void SubmitScore(string leaderboardId, long score)
        {
            scores[leaderboardId] = Math.Max(score, scores.GetValueOrDefault(leaderboardId));
            Console.WriteLine($"Game services: submitted {score} to {leaderboardId}");
        }

        public void ShowLeaderBoardUI(string leaderboardId)
        {
            Console.WriteLine($"Game services: leaderboard {leaderboardId}, best {scores.GetValueOrDefault(leaderboardId)}");
        }
    }
}
