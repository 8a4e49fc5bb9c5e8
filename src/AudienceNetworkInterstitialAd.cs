using UnityEngine;

using AudienceNetwork;

public class AudienceNetworkInterstitialAd : MonoBehaviour
{
		public static AudienceNetworkInterstitialAd instance = null;
		private InterstitialAd interstitialAd;
		private bool isLoaded;
		private AdView adView;

		void Awake ()
		{
				instance = this;
				// Kept across scene loads; the static instance points to the latest Awake.
				DontDestroyOnLoad (this);
				LoadInterstitial ();
		}


		public void LoadInterstitial ()
		{
				if (interstitialAd != null) {
						interstitialAd.Dispose ();
				}
				interstitialAd = new InterstitialAd ("YOUR_PLACEMENT_ID");
				// Register for ad events
				interstitialAd.Register (gameObject);

				// Set delegates to get notified on changes or when the user interacts with the ad.
				interstitialAd.InterstitialAdDidLoad = (delegate () {
						Debug.Log ("Interstitial ad loaded.");
						isLoaded = true;
				});
				interstitialAd.InterstitialAdDidFailWithError = (delegate (string error) {
						Debug.Log ("Interstitial ad failed to load with error: " + error);
				});
				interstitialAd.InterstitialAdWillLogImpression = (delegate () {
						Debug.Log ("Interstitial ad logged impression.");
						isLoaded = false;
						
						// The impression, not a close event, drives game flow: quit if exiting,
						// otherwise advance.
						if (GeneralManager.instance.isQuitting) GeneralManager.instance.ExitGame ();
						else GeneralManager.instance.ShowNextStateAfterAd ();

				});
				interstitialAd.InterstitialAdDidClick = (delegate () {
						Debug.Log ("Interstitial ad clicked.");
				});

				// Initiate a request to load an ad.
				interstitialAd.LoadAd ();
		}

		public void CacheInterstitial ()
		{
				// A new request is made only while no ad has reported loaded.
				if (!isLoaded) LoadInterstitial ();
		}

		public bool IsLoaded ()
		{
				return isLoaded;
		}

		void OnDestroy ()
		{
				// Dispose of interstitial ad when the scene is destroyed
				if (interstitialAd != null) {
						interstitialAd.Dispose ();
				}
				Debug.Log ("InterstitialAdTest was destroyed!");
		}
}
