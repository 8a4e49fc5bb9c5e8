using UnityEngine;
using System;

using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour
{
		public static AdMob instance = null;
		private BannerView bannerView;
		private InterstitialAd interstitial;
		private RewardBasedVideoAd rewardBasedVideo;

		private float deltaTime = 0.0f;
		private bool isRewardedVideoAvailable = false;

		private static string outputMessage = string.Empty;
		public static string OutputMessage {
				set {outputMessage = value; }
		}

		// To check whether the rewarded video is meant for skipping the challenges
		private bool isThisForSkipChallenge = false;
		private bool isThisForSkipMission = false;
		private bool isThisForSpringBat = false;
		private bool isThisForNoWicket = false;
		private bool isThisfor2X = false;
		private bool isThisNonRewardedVideoAd = false;

		[HideInInspector]
		private REWARD_TYPE rewardType = REWARD_TYPE.NONE;
		public enum REWARD_TYPE
		{
				CASH,
				SKIP_CHALLENGE,
				SKIP_MISSION,
				BUY_SPRING_BAT,
				BUY_NO_WICKET,
				BUY_2X,
				NON_REWARDED_VIDEO_AD,
				FREE_REVIVE,
				FREE_WICKET,
				UNLOCK_PRO_MODE,
				EXIT_AD,
				NONE
		};

		void Awake ()
		{
				DontDestroyOnLoad (this);
				instance = this;
				RequestInterstitial();
		}

		// Use this for initialization
		void Start ()
		{
				rewardBasedVideo = RewardBasedVideoAd.Instance;
				rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
				rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
				rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
				rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
				rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
				rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
				rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		}

		// Update is called once per frame
		void Update ()
		{
		}

		private void RequestBanner ()
		{
				#if UNITY_ANDROID
				string adUnitId = string.Empty;

				adUnitId = "YOUR_BANNER_AD_UNIT_ID";
				// Create a smart banner at the top of the screen.
				bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Top);

				// Register for ad events.
				bannerView.OnAdLoaded += HandleAdLoaded;
				bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
				bannerView.OnAdLoaded += HandleAdOpened;
				bannerView.OnAdClosed += HandleAdClosed;
				bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

				// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
				#endif
		}

		public bool IsLoaded ()
		{
				return interstitial != null && interstitial.IsLoaded ();
		}

		private void RequestInterstitial ()
		{
				#if UNITY_ANDROID
				string adUnitId = string.Empty;

				int i = UnityEngine.Random.Range (1, 100);

			adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

				// Clean up interstitial before using it
				if (interstitial != null) {
						interstitial.Destroy ();  
						interstitial = null;
				}
		
				// Create an interstitial.
				interstitial = new InterstitialAd (adUnitId);
				// Register for ad events.
				interstitial.OnAdLoaded += HandleInterstitialLoaded;
				interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
				interstitial.OnAdOpening += HandleInterstitialOpened;
				interstitial.OnAdClosed += HandleInterstitialClosed;
				interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
				LoadAd ();
				#endif
		}

		public void CacheInterstitial ()
		{
				if (!isRewardedVideoAvailable) RequestRewardBasedVideo ();
				if (!interstitial.IsLoaded ()) RequestInterstitial ();
		}

		public void LoadAd ()
		{
		interstitial.LoadAd(createAdRequest());
		}

		private AdRequest createAdRequest(){
			return new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")		
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF").Build();
		}

		private void RequestRewardBasedVideo ()
		{
				string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

				rewardBasedVideo.LoadAd (createAdRequest(), adUnitId);
		}

		public bool IsRewardedVideoLoaded ()
		{
				return isRewardedVideoAvailable;
		}

		public void ShowInterstitial ()
		{
				if (interstitial.IsLoaded ()) {
						interstitial.Show ();
				} else {
						CacheInterstitial ();
				}
		}

		public void ShowRewardBasedVideo (REWARD_TYPE rewardType1 = REWARD_TYPE.CASH)
		{
				rewardType = rewardType1;
				if (isRewardedVideoAvailable) {
						rewardBasedVideo.Show ();
				} else {
						print ("Reward based video ad is not ready yet.");
				}
		}

		#region Banner callback handlers
		public void HandleAdLoaded (object sender, EventArgs args)
		{
				print ("HandleAdLoaded event received.");
		}

		public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
				print ("HandleFailedToReceiveAd event received with message: " + args.Message);
		}

		public void HandleAdOpened (object sender, EventArgs args)
		{
				print ("HandleAdOpened event received");
		}

		void HandleAdClosing (object sender, EventArgs args)
		{
				print ("HandleAdClosing event received");
		}

		public void HandleAdClosed (object sender, EventArgs args)
		{
				print ("HandleAdClosed event received");
		}

		public void HandleAdLeftApplication (object sender, EventArgs args)
		{
				print ("HandleAdLeftApplication event received");
		}
		#endregion

		#region Interstitial callback handlers

		public void HandleInterstitialLoaded (object sender, EventArgs args)
		{
				print ("HandleInterstitialLoaded event received.");
		}

		public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{

				print ("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		}

		public void HandleInterstitialOpened (object sender, EventArgs args)
		{
				print ("HandleInterstitialOpened event received");
				GeneralManager.instance.ShowNextStateAfterAd ();
		}

		void HandleInterstitialClosing (object sender, EventArgs args)
		{
				print ("HandleInterstitialClosing event received");
		}

		public void HandleInterstitialClosed (object sender, EventArgs args)
		{
				print ("HandleInterstitialClosed event received");
				if (GeneralManager.instance.isQuitting) GeneralManager.instance.ExitGame ();
				else CacheInterstitial ();
		}

		public void HandleInterstitialLeftApplication (object sender, EventArgs args)
		{
				print ("HandleInterstitialLeftApplication event received");
		}
		#endregion

		#region RewardBasedVideo callback handlers

		public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
		{
				print ("HandleRewardBasedVideoLoaded event received.");
				isRewardedVideoAvailable = true;
		}

		public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
				print ("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
				isRewardedVideoAvailable = false;
		}

		public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
		{
				print ("HandleRewardBasedVideoOpened event received");
		}

		public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
		{
				print ("HandleRewardBasedVideoStarted event received");
		}

		public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
		{
				print ("HandleRewardBasedVideoClosed event received");
				isRewardedVideoAvailable = false;
		}

		public void HandleRewardBasedVideoRewarded (object sender, Reward args)
		{
				isRewardedVideoAvailable = false;
				PlayerPrefs.SetInt ("VideoAdWatchCounter", PlayerPrefs.GetInt ("VideoAdWatchCounter", 0) + 1);
				GoogleAnalyticsV4.instance.LogEvent ("VideoAdWatchCounter", (PlayerPrefs.GetInt ("VideoAdWatchCounter", 0)).ToString (), string.Empty, 0);

				switch (rewardType) {
				case REWARD_TYPE.UNLOCK_PRO_MODE:
						DotsManager.instance.unlockProModePanel.GetComponent<UnlockProModePanel> ().UnlockProModeOnWatchingAd ();
						break;
				case REWARD_TYPE.FREE_REVIVE:
						DotsManager.instance.revivePanel.GetComponent<RevivePanel> ().FreeReviveOnWatchingAd ();
						break;
				case REWARD_TYPE.BUY_SPRING_BAT:
						Debug.LogError("HandleRewardBasedVideoRewarded isThisForSpringBat");
						PlayerPrefs.SetInt ("POWER_UP_SPRING_BAT_COUNT", PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0) + 1);
						GameManager.instance.ShowGenericNotification ("Power up 'Spring Bat' added", 2f);
						GameObject.Find ("InGamePanel").GetComponent<InGamePanel> ().UpdatePowerUpsCountOnScreen ();
						GoogleAnalyticsV4.instance.LogEvent ("PowerUpBagged", "SpringBat", string.Empty, 0);
						break;
				case REWARD_TYPE.BUY_NO_WICKET:
						PlayerPrefs.SetInt ("POWER_UP_NO_WICKET_COUNT", PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0) + 1);
						GameManager.instance.ShowGenericNotification ("Power up 'No Wicket' added", 2f);
						GameObject.Find ("InGamePanel").GetComponent<InGamePanel> ().UpdatePowerUpsCountOnScreen ();
						GoogleAnalyticsV4.instance.LogEvent ("PowerUpBagged", "NoWicket", string.Empty, 0);
						break;
				case REWARD_TYPE.BUY_2X:
						PlayerPrefs.SetInt ("POWER_UP_2X_COUNT", PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0) + 1);
						GameManager.instance.ShowGenericNotification ("Power up '2X Multiplier' added", 2f);
						GameObject.Find ("InGamePanel").GetComponent<InGamePanel> ().UpdatePowerUpsCountOnScreen ();
						GoogleAnalyticsV4.instance.LogEvent ("PowerUpBagged", "2XMultiplier", string.Empty, 0);
						break;
				case REWARD_TYPE.SKIP_CHALLENGE:
						isThisForSkipChallenge = false;
						ChallengeManager.instance.shouldUpdateChallenge = true;
						GameObject.Find ("ChallengeScreenPanel").GetComponent<ChallengeScreenPanel> ().ConfigureChallenge ();
						GameManager.instance.ShowGenericNotification ("Challenge updated", 2f);
						GoogleAnalyticsV4.instance.LogEvent ("ChallengeSkipOptions", "SkippedByWatchingVideo", string.Empty, 0);
						break;
				case REWARD_TYPE.SKIP_MISSION:
						isThisForSkipMission = false;
						GameObject.Find ("MissionScreenPanel").GetComponent<MissionScreenPanel> ().UpdateMission ();
						break;
				case REWARD_TYPE.NON_REWARDED_VIDEO_AD:
						isThisNonRewardedVideoAd = false;
						break;
				case REWARD_TYPE.EXIT_AD:
						StartCoroutine (MainMenu.instance.ExitGameAfterAd ());
						break;
				case REWARD_TYPE.FREE_WICKET:
						DotsManager.instance.getOneFreeWicketPanel.GetComponent<GetOneFreeWicketPanel> ().FreeWicketOnWatchingAd ();
						break;
				case REWARD_TYPE.CASH:
						GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + GameManager.REWARD_CASH_PER_VIDEO_AD);
						GameManager.instance.ShowGenericNotification (GameManager.REWARD_CASH_PER_VIDEO_AD.ToString () + " cash credited", 2f);
						break;
				}
		}

		public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
		{
		}

		#endregion
}
