// Stands in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): banners, interstitials and
// the rewarded video, with no network. A load with a non-empty ad unit id succeeds at once. What the
// user does in a shown interstitial (closing it) arrives on the next frame, after Show has returned,
// as the plugin raises it on Unity's main thread; a rewarded video reports its reward from Show.
// Stand-in only: BannerView.Views, AdUnitId, X, IsVisible; InterstitialAd.Shown; RewardBasedVideoAd.AdUnitId,
// ClosesNextEarly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public enum AdPosition { Bottom, TopLeft, TopRight }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        // A smart banner takes the screen's width and its own height: no fixed size.
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Height = height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        /// <summary>Stand-in only: every banner view made, oldest first.</summary>
        public static readonly List<BannerView> Views = new List<BannerView>();

        public string AdUnitId { get; private set; }
        /// <summary>Stand-in only: the left edge (dp) a custom-position banner was given.</summary>
        public int X { get; private set; }
        bool loaded;
        bool shown = true;

        /// <summary>Stand-in only: the banner is on screen (loaded and not hidden).</summary>
        public bool IsVisible { get { return loaded && shown; } }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Views.Add(this);
        }

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
            AdUnitId = adUnitId;
            X = x;
            Views.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(AdUnitId);
        }

        public void Show()
        {
            shown = true;
        }

        public void Hide()
        {
            shown = false;
        }
    }

    public class InterstitialAd
    {
        /// <summary>Stand-in only: the ad unit ids of the interstitials shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(adUnitId))
                return;
            loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Shown.Add(adUnitId);
            AdEvents.NextFrame(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        bool loaded;

        /// <summary>Stand-in only: the ad unit id of the last load.</summary>
        public string AdUnitId { get; private set; }
        /// <summary>Stand-in only: the user closes the next video shown before its end, so it gives no reward.</summary>
        public bool ClosesNextEarly;

        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdUnitId = adUnitId;
            loaded = !string.IsNullOrEmpty(adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>The user watches the whole video (unless ClosesNextEarly): the reward comes, and the next show needs a new load.</summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            if (ClosesNextEarly)
                ClosesNextEarly = false;
            else if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward());
        }
    }

    /// <summary>Runs the user's side of a shown ad on the next frame (the plugin's main-thread executor).</summary>
    class AdEvents : MonoBehaviour
    {
        static AdEvents executor;
        static readonly List<Action> due = new List<Action>();

        internal static void NextFrame(Action action)
        {
            if (!executor)
            {
                // A new scene world (StandIn.Reset) took the old executor and what it still held.
                due.Clear();
                executor = new GameObject("MobileAdsEventExecutor").AddComponent<AdEvents>();
                DontDestroyOnLoad(executor.gameObject);
            }
            due.Add(action);
        }

        void Update()
        {
            Action[] now = due.ToArray();
            due.Clear();
            foreach (Action action in now)
                action();
        }
    }
}
