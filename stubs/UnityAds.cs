// Stand-in for Unity Ads (UnityEngine.Advertisements), with no network: initialising makes the default
// placement and "rewardedVideo" ready, and a shown video is printed. A rewarded video's result reaches its
// callback on a later frame: Finished, or Skipped when the person skips it (Host.skipVideo).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private const string DefaultPlacement = "video";
        private static readonly HashSet<string> ready = new HashSet<string>();

        static Advertisement()
        {
            Application.quitting += () =>
            {
                isInitialized = false;
                ready.Clear();
            };
        }

        public static bool isSupported => true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            ready.Add(DefaultPlacement);
            ready.Add("rewardedVideo");
        }

        public static bool IsReady() => IsReady(DefaultPlacement);

        public static bool IsReady(string placementId) => ready.Contains(placementId);

        public static void Show()
        {
            Console.WriteLine("Unity Ads: video ad shown");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Unity Ads: rewarded video playing (" + placementId + ")");
            Host.NextFrame(() =>
            {
                ShowResult result = Host.skipVideo ? ShowResult.Skipped : ShowResult.Finished;
                Host.skipVideo = false;
                Console.WriteLine("Unity Ads: rewarded video " + result);
                options.resultCallback?.Invoke(result);
            });
        }
    }
}
