/*
 * Runs the main menu panel through its enable and disable cycle. Enabling it hides the banner ad,
 * logs the screen, shows or hides buttons from saved flags, and sets the ad icon sprite. It then
 * starts the menu music and a coroutine that hides the banner again every five seconds, and opens
 * the daily bonus screen when ShouldDailyBonusShown allows it. Disabling stops that coroutine and
 * shows the banner again. Update checks ad availability every frame to switch two indicators on or
 * off.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class MainMenuPanel : MonoBehaviour {
	public Image inPlayAd;
    public GameObject leaderboardGO;
	public GameObject achievementGO;
	public GameObject dailyBonusButton;
	public GameObject rateUsButton;
	public GameObject dailyBonusScreen;
	public GameObject moreGamesButton;
	public GameObject indicator;
	public GameObject indicatorMoreGames;

	void Start () {
	}

	void OnDisable(){
		// HideBannerAds is started by its string name in OnEnable, and StopCoroutine with a string
		// only stops coroutines started that way, so the two names must match.
		StopCoroutine ("HideBannerAds");
		BannerAdManager.instance.ShowBannerAd ();
	}

	public void ShowVideoAd(){
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "VideoAd", string.Empty, 0);
			// With no video loaded, the player sees a notice and the log records whether internet
			// was available.
			if (AdMob.instance.IsRewardedVideoLoaded ()) {
				AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.CASH);
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "MainMenuScreen", string.Empty, 0);
			} else {
				GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2);
				if(GeneralManager.instance.IsInternetConnectionAvailable()){
					GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "MainMenuScreen", string.Empty, 0);
				}else{
					GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "MainMenuScreen", string.Empty, 0);
				}
			}

	}

	public bool ShouldDailyBonusShown(){
		
		// With no saved launch date, the bonus is always offered.
		if(!PlayerPrefs.HasKey ("LaunchDateAndTime")){
			return true;
		}
		
		DateTime now = System.DateTime.Now;
		DateTime LaunchDateAndTime = System.Convert.ToDateTime(PlayerPrefs.GetString ("LaunchDateAndTime"));
		// Convert.ToDateTime throws on a saved string it cannot parse. Days counts whole days
		// only, so 1 day 23 hours gives 1.
		TimeSpan daysPassed = now - LaunchDateAndTime;
		
		// Any elapsed day count at or above the saved last-rewarded day, which defaults to 0,
		// returns true. Only a smaller count reaches the false returns below.
		if (daysPassed.Days < PlayerPrefs.GetInt ("LAST_BONUS_REWARDED_DAY_NUMBER",0)) {
		} else if (daysPassed.Days == PlayerPrefs.GetInt ("LAST_BONUS_REWARDED_DAY_NUMBER",0)) {
			return true;
		}else if (daysPassed.Days > PlayerPrefs.GetInt ("LAST_BONUS_REWARDED_DAY_NUMBER",0)) {
			return true;
		}
		
		if (PlayerPrefs.GetInt ("LAST_BONUS_REWARDED_DAY_NUMBER",0) == PlayerPrefs.GetInt ("DAY_NUM",0)) {//Today Bonus Awarded
			return false;
		} else {
			return false;
		}
		
	}

	void OnEnable(){
		rateUsButton.SetActive (true);
		BannerAdManager.instance.HideBannerAd ();
		GoogleAnalyticsV4.instance.LogScreen ("MainMenu");
        leaderboardGO.SetActive(true);
		achievementGO.SetActive(true);
		Debug.Log ("asdasd:" + PlayerPrefs.GetInt ("IS_DAILY_BONUS_LIMIT_OVER", 0));
		if (PlayerPrefs.GetInt ("IS_DAILY_BONUS_LIMIT_OVER",0) == 0) {
			dailyBonusButton.SetActive (true);
		} else {
			dailyBonusButton.SetActive(false);
		}

		if (GeneralManager.instance.textureForIcon != null) {
			// The sprite takes a 1024 by 1024 region from the texture's origin with a bottom-left
			// pivot. Sprite.Create needs that rect to fit inside the texture.
			Sprite crossSprite = Sprite.Create (GeneralManager.instance.textureForIcon, new Rect (0, 0, 1024, 1024), Vector2.zero);
			inPlayAd.GetComponent<Image> ().sprite = crossSprite;
		}
		if (SoundManager.instance != null) {
			SoundManager.instance.PlayMainMenuMusic ();
		}

		StartCoroutine ("HideBannerAds");
		if (ShouldDailyBonusShown ()) {
			dailyBonusScreen.SetActive (true);
		}
	}

	IEnumerator HideBannerAds(){
		// Repeats the hide every five seconds until the object goes inactive or OnDisable stops
		// it.
		while (gameObject.activeSelf) {
			yield return new WaitForSeconds (5);
			BannerAdManager.instance.HideBannerAd ();
		}
	}

	void Update(){

		BannerAdManager.instance.isShowingBannerAds = false;
		if (AdMob.instance.IsRewardedVideoLoaded()) {
			indicator.SetActive (true);
		} else {
			indicator.SetActive (false);
		}

		// Lights if either ad type is ready, in line with MainMenu.MoreGameOnMainMenu, which falls
		// back from a rewarded video to an interstitial.
		if (GeneralManager.instance.IsInterstitialAdLoaded()|| AdMob.instance.IsRewardedVideoLoaded()) {
			indicatorMoreGames.SetActive (true);
		} else {
			indicatorMoreGames.SetActive (false);
		}

	    
	}


}
