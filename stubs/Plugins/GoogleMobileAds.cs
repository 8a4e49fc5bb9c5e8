// Stands in for the Google Mobile Ads (AdMob) plug-in, GoogleMobileAds.Api: a request fills
// (OnAdLoaded) unless ADS_NO_FILL=1 (OnAdFailedToLoad, "No fill"); Show raises the ad's events in
// order (interstitial: opening, closed; rewarded video: opening, started, rewarded, closed), each
// one posted by the one before. Every event is raised on a frame through Engine.Post, never inside
// the caller.
#pragma warning disable CS0067 // leaving-application events: nobody clicks through an ad here
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender { Male }
    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    /// <summary>
    /// The settings gathered by the Builder are stored but never read, so they change nothing about
    /// fill here.
    /// </summary>
    public class AdRequest
    {
        internal readonly List<string> TestDevices = new List<string>();
        internal readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
        internal Gender? TargetGender;
        internal DateTime? Birthday;
        internal bool? ChildDirected;

        public class Builder
        {
            readonly AdRequest r = new AdRequest();
            public Builder AddTestDevice(string id) { r.TestDevices.Add(id); return this; }
            public Builder SetGender(Gender g) { r.TargetGender = g; return this; }
            public Builder SetBirthday(DateTime d) { r.Birthday = d; return this; }
            public Builder TagForChildDirectedTreatment(bool b) { r.ChildDirected = b; return this; }
            public Builder AddExtra(string key, string value) { r.Extras[key] = value; return this; }
            public AdRequest Build() => r;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; internal set; }
        public double Amount { get; internal set; }
    }

    /// <summary>The fill decision shared by every ad: ADS_NO_FILL=1 means no ad is served.</summary>
    static class AdServer
    {
        public static bool Fills => Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1";

        /// <summary>Posts the first step; each step posts the next when it has run.</summary>
        public static void PostInOrder(params Action[] steps) => PostFrom(steps, 0);
        static void PostFrom(Action[] steps, int i)
        {
            if (i < steps.Length) Engine.Post(() => { steps[i](); PostFrom(steps, i + 1); });
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        readonly string adUnitId;
        /// <summary>
        /// Size and position are dropped and no banner is drawn; the stub only raises the load
        /// events.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            if (AdServer.Fills) Engine.Post(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
            else Engine.Post(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }));
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        readonly string adUnitId;
        bool loaded, destroyed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            bool fills = AdServer.Fills;
            Engine.Post(() =>
            {
                if (destroyed) return;
                if (fills) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
                else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }

        public bool IsLoaded() => loaded && !destroyed;

        /// <summary>An ad is shown once: after it the ad must be loaded again.</summary>
        public void Show()
        {
            if (!IsLoaded()) { Debug.Log("AdMob: interstitial is not ready yet"); return; }
            loaded = false;
            Debug.Log("AdMob: interstitial shown (" + adUnitId + ")");
            AdServer.PostInOrder(
                () => OnAdOpening?.Invoke(this, EventArgs.Empty),
                () => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Destroy only marks the ad, so a load that is already posted then raises no event.
        /// </summary>
        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        /// <summary>
        /// Created lazily; ResetStandIn, which the plug-in does not have, drops the instance so the
        /// next Instance starts with no handlers and nothing loaded.
        /// </summary>
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        internal static void ResetStandIn() => instance = null;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;
        string adUnitId;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            bool fills = AdServer.Fills;
            Engine.Post(() =>
            {
                if (fills) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
                else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }

        /// <summary>Watched to the end: the reward is the ad unit's (one "reward").</summary>
        public void Show()
        {
            if (!loaded) { Debug.Log("AdMob: rewarded video is not ready yet"); return; }
            loaded = false;
            Debug.Log("AdMob: rewarded video shown (" + adUnitId + ")");
            AdServer.PostInOrder(
                () => OnAdOpening?.Invoke(this, EventArgs.Empty),
                () => OnAdStarted?.Invoke(this, EventArgs.Empty),
                () => OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 }),
                () => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }
}
