using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;
#if UNITY_ANDROID
using GooglePlayGames;
#endif

public class MainMenu : MonoBehaviour {
	public GameObject loadingPanel;
	public GameObject tutorialPanel;
	public GameObject gamePanel;
	public GameObject mainMenuPanel;
	public GameObject pauseMenuPanel;
	public GameObject popUpPanel;
	public GameObject fortunePanel;
	public GameObject getCashPanel;
	public GameObject exitMenuPanel;
	public GameObject quitScreen;
	public GameObject settingsPanel;
	public GameObject rateUsPopUpPanel;
	public GameObject teamSelectionPanel;
	public GameObject gameModePanel;
	public GameObject gameOverPanel;
	public GameObject gameOverPanelMissions;
	public GameObject gameOverPanelChallenges;
	public GameObject gameOverPanelMultiplayer;
	public GameObject revivePanel;
	public GameObject missionScreenPanel;
	public GameObject challengeScreenPanel;
	public GameObject betCashPanel;
	public GameObject dailyBonusPanel;
	public static MainMenu instance=null;
	public Image myAdViewImage;
	public GameObject getOneFreeWicketPanel;
	public GameObject unlockProModePanel;
	[HideInInspector]
	public bool dontShowInterstitialAd;
	public GameObject betScreenPanel;

	void Awake(){
		instance = this;
	}

	void OnEnable(){
		if (BallManager.instance != null) {
			BallManager.instance.Reset ();
		}
	}

	void Start(){
	}

	public void ShowFortuneCookiesScreen(){
		fortunePanel.SetActive (true);
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "FortuneCookie", string.Empty, 0);
	}

	public void ShowDailyBonusScreen(){
		Debug.Log ("ShowDailyBonusScreen");
		dailyBonusPanel.SetActive (true);
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "DailyBonus", string.Empty, 0);
	}

	public void LoadScores()
	{
		if (MultiplayerManager.instance.IsGPGSReadyToUse ()) {
			#if UNITY_ANDROID
			PlayGamesPlatform.Instance.LoadScores (
				"YOUR_LEADERBOARD_ID",
				LeaderboardStart.PlayerCentered,
				100,
				LeaderboardCollection.Public,
				LeaderboardTimeSpan.AllTime,
				(data) => {
					Debug.Log("LoadUsersAndDisplay:"+data.Scores.Length);
					if (data.Scores.Length > 0) {
						LoadUsersScores (data.Scores);	
					}
				}
			);
			#endif
		}
	}

	void LoadUsersScores(IScore[] scores)
	{
		if (GameManager.instance.GPGSUserScores != null) {
			GameManager.instance.GPGSUserScores.Clear ();
			GameManager.instance.GPGSUserScores = null;
		}
		GameManager.instance.GPGSUserScores = new List<IScore> ();
		foreach (var score in scores) {
			GameManager.instance.GPGSUserScores.Add (score);
		}
		if (GameManager.instance.GPGSUserScores.Count > 0) {
			StartCoroutine (GameManager.instance.LoadAllGPGSUser ());
		}
	}

	public void AchievementsButtonPressed(){
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "Achievements", string.Empty, 0);
		if (MultiplayerManager.instance.IsGPGSReadyToUse ()) {
			Social.ShowAchievementsUI();
		} else {
			MultiplayerManager.instance.AuthenticateUser ();
		}
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void MultiplayerModeSelection(){
		if(MultiplayerManager.instance.IsGPGSReadyToUse()){
			GameManager.instance.isVirtualPlayerClicked = false;
			SoundManager.instance.PlayButtonClickSFX ();
			GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
			mainMenuPanel.SetActive (false);
			betScreenPanel.SetActive (true);
			GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "Multiplayer", string.Empty, 0);
		} else {
			MultiplayerManager.instance.AuthenticateUser ();
		}
	}
	
	public void LeaserboardsButtonPressed(){
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "Leaderboards", string.Empty, 0);
		if (MultiplayerManager.instance.IsGPGSReadyToUse ()) {
			Social.ShowLeaderboardUI ();
		} else {
			MultiplayerManager.instance.AuthenticateUser ();
		}
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void RateUsButtonPressed(){
		rateUsPopUpPanel.SetActive (true);
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "RateUs", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void SettingsButtonPressed(){
		settingsPanel.SetActive (true);
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "Settings", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void PlayButtonPressed(){
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "Play", string.Empty, 0);
		mainMenuPanel.SetActive (false);
		teamSelectionPanel.SetActive (true);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void StartGamePlay(){
		ScoreManager.instance.numOfBallPlayedinSession = 0;
		SoundManager.instance.StopMainMenuMusic ();
		SoundManager.instance.PlayButtonClickSFX ();
		SoundManager.instance.PlayInGameMusic ();
		mainMenuPanel.SetActive (false);
		gamePanel.SetActive (true);
		MissionManager.instance.isThisFirstBall = true;
		MissionManager.instance.startTime = 0;
		DotsManager.instance.pauseButton.SetActive (true);
		PlayerPrefs.SetInt ("numOfSIXInAGame", 0);
		PlayerPrefs.SetInt ("numOfFOURInAGame", 0);

		BallManager.instance.shouldMoveDownwards = false;
		DotsManager.instance.isThisFirstClick = true;
		InputManager.instance.enableInputTaking = true;
	}

	public void PauseMenuAfterAd(){
		pauseMenuPanel.SetActive (true);
		GameManager.instance.isGamePaused = true;
		InputManager.instance.enableInputTaking = false;
	}

	IEnumerator ShowPauseMenu(){
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER) {
			MultiplayerManager.instance.LeaveRoom ();
		}

		if (GeneralManager.instance.IsInterstitialAdLoaded ()) {
			if(!dontShowInterstitialAd){
				GeneralManager.instance.ShowInterstitial (false);
			}
			dontShowInterstitialAd = false;
			yield return new WaitForSeconds (0.05f);
		}
		PauseMenuAfterAd ();
		yield return null;
	}

	public void PauseMenuButtonPressed(){
		SoundManager.instance.PlayButtonClickSFX ();
		StartCoroutine (ShowPauseMenu());
		SoundManager.instance.StopInGameMusic ();
		SoundManager.instance.PlayMainMenuMusic ();
	}

	public void ResumeOnPauseMenuPressed(){
		SoundManager.instance.StopMainMenuMusic ();
		SoundManager.instance.PlayInGameMusic ();
		pauseMenuPanel.SetActive (false);
		StartCoroutine (EnableTakingInput());
		SoundManager.instance.PlayButtonClickSFX ();
		GameManager.instance.StartShowingCountDown ();
	}

	IEnumerator EnableTakingInput(){
		yield return new WaitForSeconds (0.5f);
		InputManager.instance.enableInputTaking = true;
	}

	public void MainmenuOnPauseMenuPressed(){
		SoundManager.instance.PlayMainMenuMusic ();
		ScoreManager.instance.Reset ();
		pauseMenuPanel.SetActive (false);
		gamePanel.SetActive (false);
		mainMenuPanel.SetActive (true);
		SoundManager.instance.PlayButtonClickSFX ();
		GeneralManager.instance.PostUpdatedScore ();
		GeneralManager.instance.UpdateAchievements ();
	}
	
	public void SkipButtonPressed(){
		popUpPanel.SetActive (true);
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "Skip", string.Empty, 0);
	}
	public void ExitPopUpYesPressed(){
		StartCoroutine (ExitGame ());
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("ExitScreen", "Exit", string.Empty, 0);
	}

	public void ExitPopUpNoPressed(){
		exitMenuPanel.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("ExitScreen", "Cancel", string.Empty, 0);
	}
	
	public void ExitPopUpRatePressed(){
		exitMenuPanel.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		if(GeneralManager.instance.IsInternetConnectionAvailable()){
			GeneralManager.instance.RateUsNow ();
			PlayerPrefs.SetInt ("RatingDone", 1);
			SoundManager.instance.PlayButtonClickSFX ();
			GoogleAnalyticsV4.instance.LogEvent ("ExitScreen", "RateUs", string.Empty, 0);
		} else {
			GameManager.instance.ShowGenericNotification ("No Internet", 2);
		}
	}

	public void ShowMyGame(){
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "MyGame", string.Empty, 0);
		Application.OpenURL ( PlayerPrefs.GetString("LinkOfGameToPromote", "https://play.google.com/store/apps/details?id=com.example.promotedgame") );
	}

	public void MoreGamesPressed(){
	}

	public IEnumerator ExitGameAfterAd(){
		quitScreen.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		Application.Quit ();
	}
	
	IEnumerator ExitGame(){
		if(AdMob.instance.IsRewardedVideoLoaded()){
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.EXIT_AD);
			GoogleAnalyticsV4.instance.LogEvent ("ExitScreenAd", "VideoAd", string.Empty, 0);
		} else {
			if (GeneralManager.instance.IsInterstitialAdLoaded ()) {
				GeneralManager.instance.ShowInterstitial (true);
				GeneralManager.instance.adPlacement = GeneralManager.AD_PLACEMENT.EXIT_AD;
				GoogleAnalyticsV4.instance.LogEvent ("ExitScreenAd", "Interstitial", string.Empty, 0);
		} else {
			quitScreen.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			Application.Quit ();
		}
		}
		yield return null;
	}

	public void MoreGameOnMainMenu(){
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.NON_REWARDED_VIDEO_AD);
		} else {
		    GeneralManager.instance.ShowInterstitial(true);
		}
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("MainMenuScreen", "MoreGames", string.Empty, 0);
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)){
			SoundManager.instance.PlayButtonClickSFX();
			if (myAdViewImage.enabled) {
				MyCustomAdManager.instance.MyAdCancelled ();
			} else if (loadingPanel.activeSelf || tutorialPanel.activeSelf) {

			} else if (dailyBonusPanel.activeSelf) {
				dailyBonusPanel.SetActive (false);
			} else if (unlockProModePanel.activeSelf) {
				unlockProModePanel.SetActive (false);
			} else if (getCashPanel.activeSelf) {
				getCashPanel.SetActive (false);
			} else if (betCashPanel.activeSelf) {
				betCashPanel.SetActive (false);
				gameModePanel.SetActive (true);
			} else if(fortunePanel.activeSelf){
				fortunePanel.SetActive(false);
			} else if (missionScreenPanel.activeSelf) {
				missionScreenPanel.SetActive (false);
				gameModePanel.SetActive(true);
			} else if (challengeScreenPanel.activeSelf) {
				challengeScreenPanel.SetActive (false);
				gameModePanel.SetActive(true);
			} else if(revivePanel.activeSelf){
				revivePanel.SetActive(false);
				DotsManager.instance.GameOver();
			} else if(getOneFreeWicketPanel.activeSelf){
				getOneFreeWicketPanel.SetActive(false);
				DotsManager.instance.GameOver();
			} else if ((gameOverPanelMultiplayer.activeSelf || gameOverPanel.activeSelf || gameOverPanelMissions.activeSelf || gameOverPanelChallenges.activeSelf) && gamePanel.activeSelf) {
				DotsManager.instance.GameOverContinuePressed ();
			} else if (gameModePanel.activeSelf) {
				teamSelectionPanel.SetActive(true);
				gameModePanel.SetActive (false);
			} else if (teamSelectionPanel.activeSelf) {
				teamSelectionPanel.SetActive (false);
				mainMenuPanel.SetActive(true);
			} else if (rateUsPopUpPanel.activeSelf) {
				rateUsPopUpPanel.SetActive (false);
			} else if (!exitMenuPanel.activeSelf && !gamePanel.activeSelf) {
				exitMenuPanel.SetActive(true);
			} else if (exitMenuPanel.activeSelf && !gamePanel.activeSelf) {
				exitMenuPanel.SetActive(false);
			} else if (!pauseMenuPanel.activeSelf && gamePanel.activeSelf) {
				PauseMenuButtonPressed();
			} else if (pauseMenuPanel.activeSelf) {
				ResumeOnPauseMenuPressed();
			}
		}
	}
}
