/*
 * Runs the pause menu panel. On each enable it sets the promo buttons by network reachability,
 * logs the screen, plays menu music and applies a downloaded icon. Every frame it refreshes the
 * cash text and the ad indicators. Button handlers open a promoted-game link, show ads, share the
 * run total or send invites, each with an analytics event and a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuPanelInit : MonoBehaviour {

	public GameObject myGameButton;
	public GameObject moreGamesButton;
	public Text totalCashText;
	public GameObject indicator;
	public GameObject indicatorMoreGames;

	void OnEnable()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			myGameButton.SetActive(false);
			// Offline, both promo buttons are hidden. Online, only myGameButton is re-shown, so
			// moreGamesButton keeps whatever state it already had.
			moreGamesButton.SetActive(false);
		}
		else
		{
			myGameButton.SetActive(true);
		}

		GoogleAnalyticsV4.instance.LogScreen("Pause Menu");
		SoundManager.instance.PlayMainMenuMusic();

		if(GeneralManager.instance.textureForIcon != null)
		{
			// The sprite takes a fixed 1024 by 1024 region from the origin, so the texture must be
			// at least that size; Sprite.Create rejects a rect outside the texture.
			Sprite sprite = Sprite.Create(GeneralManager.instance.textureForIcon, new Rect(0, 0, 1024, 1024),Vector2.zero);
			myGameButton.GetComponent<Image>().sprite = sprite;
		}
	}

	public void CancelPauseMenuPanelPressed()
	{
	}

	public void MyGameOnPauseMenu()
	{
		SoundManager.instance.PlayButtonClickSFX();
		GoogleAnalyticsV4.instance.LogEvent("PauseMenu", "MyGame", string.Empty , 0);
		// The link is read from PlayerPrefs under LinkOfGameToPromote, with a built-in fallback
		// when nothing is stored.
		Application.OpenURL(PlayerPrefs.GetString("LinkOfGameToPromote", "https://play.google.com/store/apps/details?id=com.example.promotedgame"));
	}

	// Use this for initialization
	void Start () {
	
	}

	public void ShowMyGame()
	{
		GoogleAnalyticsV4.instance.LogEvent("PauseMenuScreen", "MyGame", string.Empty , 0);
		Application.OpenURL(PlayerPrefs.GetString("LinkOfGameToPromote", "https://play.google.com/store/apps/details?id=com.example.promotedgame"));
		SoundManager.instance.PlayButtonClickSFX();
	}

	public void MoreGamesButtonPressed()
	{
		GoogleAnalyticsV4.instance.LogEvent("PauseMenuScreen", "MoreGames", string.Empty , 0);
		// A loaded rewarded video is shown as a non-rewarded ad; otherwise an interstitial is
		// requested.
		if(AdMob.instance.IsRewardedVideoLoaded())
		{
			AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.NON_REWARDED_VIDEO_AD);
		}
		else
		{
			GeneralManager.instance.ShowInterstitial(true);
		}
		SoundManager.instance.PlayButtonClickSFX();
	}

	// Update is called once per frame
	void Update () {
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
		if(AdMob.instance.IsRewardedVideoLoaded())
			indicator.SetActive(true);
		else{
			indicator.SetActive(false);
		}

		// The more-games indicator is lit when either ad type is ready, matching the two paths in
		// MoreGamesButtonPressed.
		if(GeneralManager.instance.IsInterstitialAdLoaded() || AdMob.instance.IsRewardedVideoLoaded())
			indicatorMoreGames.SetActive(true);
		else{
			indicatorMoreGames.SetActive(false);
		}
	}

	public void WatchAndEarnPressed()
	{
		if(AdMob.instance.IsRewardedVideoLoaded())
		{
			AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.CASH);
			GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "PauseMenuScreen", string.Empty, 0);
		}
		else
		{
			// With no video loaded, the analytics event records whether the internet was reachable
			// before the player is notified.
			if(GeneralManager.instance.IsInternetConnectionAvailable())
			{
				GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "PauseMenuScreen", string.Empty , 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "PauseMenuScreen", string.Empty , 0);
			}
			GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);
		}
		SoundManager.instance.PlayButtonClickSFX();

		GoogleAnalyticsV4.instance.LogEvent("PauseMenuScreen", "WatchAndEarn", string.Empty , 0);
	}

	public void ShareOnFacebook()
	{
		GoogleAnalyticsV4.instance.LogEvent("PauseMenuScreen", "ShareOnFacebook", string.Empty, 0);
		// TotalRuns defaults to 0 when no value has been saved.
		string shareText = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0) + ". Beat my score.";
		GeneralManager.instance.ShareOnFacebook (shareText , false, false, false);
		SoundManager.instance.PlayButtonClickSFX();
	}

	public void InvitePeople()
	{
		GoogleAnalyticsV4.instance.LogEvent("PauseMenuScreen", "Invite", string.Empty , 0);
		GeneralManager.instance.Invite();
		SoundManager.instance.PlayButtonClickSFX();
	}

}
