// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api, GoogleMobileAds.Common), with no network:
// every load succeeds, the banner and a shown interstitial are printed, and a rewarded video plays on a
// later frame, rewarding unless the person skips it (Host.skipVideo).
using System;
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Hands the plug-in's events on to the game on the next frame, after the call that caused them.
    /// </summary>
    public static class AdEvents
    {
        public static void Later(Action raise)
        {
            Host.NextFrame(raise);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Empty here, while the real plug-in starts the Mobile Ads SDK with this app id.
        /// </summary>
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        /// <summary>
        /// Ignores the request, while the real banner fetches an ad over the network and can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Console.WriteLine("AdMob banner shown (" + position + ")");
        }

        public void Hide()
        {
            Console.WriteLine("AdMob banner hidden (" + position + ")");
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            // Loading succeeds at once here, while the real interstitial loads asynchronously and
            // may fail.
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("AdMob interstitial shown");
            }
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;

        static RewardBasedVideoAd()
        {
            Application.quitting += () => instance = null;
        }

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            AdEvents.Later(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Plays the loaded video, which is then used up. A skipped video closes with no reward.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("AdMob rewarded video playing");
            AdEvents.Later(() =>
            {
                bool skipped = Host.skipVideo;
                Host.skipVideo = false;
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                if (!skipped)
                {
                    // Type and amount are fixed in this stub, while the real reward carries the
                    // values set for the ad unit.
                    OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                }
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
