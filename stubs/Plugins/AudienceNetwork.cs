// Stands in for Facebook's Audience Network plug-in (AudienceNetwork): an interstitial loads and
// reports loaded on a frame (or fails with "No fill" under ADS_NO_FILL=1, as AdMob does); Dispose
// ends it, after which it reports nothing. AdView: the banner, only disposed by the game.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public class InterstitialAd : IDisposable
    {
        readonly string placementId;
        GameObject owner;
        bool disposed;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad { get; set; }
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression { get; set; }
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick { get; set; }

        /// <summary>The object whose life the ad follows.</summary>
        public void Register(GameObject gameObject) { owner = gameObject; }

        public bool LoadAd()
        {
            bool fills = Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1";
            Engine.Post(() =>
            {
                if (disposed) return;
                if (fills) InterstitialAdDidLoad?.Invoke();
                else InterstitialAdDidFailWithError?.Invoke("No fill");
            });
            return true;
        }

        public void Dispose() { disposed = true; }
    }

    public class AdView : IDisposable
    {
        bool disposed;
        public void Dispose() { disposed = true; }
        /// <summary>As a Unity object test: false when missing or disposed.</summary>
        public static implicit operator bool(AdView view) => view != null && !view.disposed;
    }
}
