/*
 * Coordinates the end-of-game and lost-wicket screens through a static instance. GameOver pauses
 * the game, resets the ring, records mission time and play count, and opens the result panel for
 * the current game mode; one second later it posts score and achievements. ShowRevive handles a
 * lost wicket, either counting it against a challenge's limit or opening the revive panel. On
 * continue, an interstitial is shown if one is loaded, then GameOverAfterAd returns to the main
 * menu, where CheckRateUsLogic may open the rating prompt. InitDotMovement reactivates the ball
 * and hides the four result panels before play resumes.
 */
using UnityEngine;
using System.Collections;

public class DotsManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; each new instance replaces the previous one.
	/// </summary>
	public static DotsManager instance = null;
	public GameObject pauseButton;
	public GameObject mainMenuPanel;
	public GameObject gamePanel;
	public GameObject rateUsPopUpPanel;

	private float width = 70;
	private bool movingLeft = true;

	public GameObject missionResult;
	public GameObject normalGameOver;
	public GameObject multiplayerGameOver;
	public GameObject challengesGameOver;
	public GameObject revivePanel;

	public GameObject getOneFreeWicketPanel;
	[HideInInspector]
	public bool isThisFirstClick = true;

	public GameObject unlockProModePanel;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	private float moveDownStartLocation;
	private float moveDownFinalLocation;
	private float height;
	private float t;
	private float i;

	public void GameOverContinuePressed()
	{
		Debug.Log ("GameOverContinuePressed");
		SoundManager.instance.PlayButtonClickSFX ();
		// Run as a coroutine so the short wait after the ad does not block the click handler.
		StartCoroutine (GameOverContinue());
	}

	public void InitDotMovement()
	{
		BallManager.instance.currentBallLeft.gameObject.SetActive(true);
		// Hides every game-over panel that GameOver can open, so a fresh run starts without them.
		missionResult.SetActive (false);
		normalGameOver.SetActive (false);
		multiplayerGameOver.SetActive (false);
		challengesGameOver.SetActive (false);
	}

	public void ClearFirstClick()
	{
		isThisFirstClick = false;
	}

	public void GameOverAfterAd()
	{
		mainMenuPanel.SetActive (true);
		CheckRateUsLogic ();
		gamePanel.SetActive (false);
		// Pausing here also stops Update loops that check isGamePaused, such as the multiplayer
		// dummy ball's.
		GameManager.instance.isGamePaused = true;
	}

	public void CheckRateUsLogic()
	{
		// A stored RatingDone of 1 suppresses every later prompt.
		if (PlayerPrefs.GetInt ("RatingDone", 0) == 1) {
			return;
		}

		// Thresholds run every 8 games from 8 to 120, each with its own once-only flag, and only
		// the first matching branch fires per call. With GamePlayCounter 20 and no flags set, this
		// call sets RatingAt10 and the next call sets RatingAt20, so missed prompts come one per
		// call. Once RatingAt150 is set nothing more is shown.
		if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 8 && PlayerPrefs.GetInt ("RatingAt10", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt10", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 16 && PlayerPrefs.GetInt ("RatingAt20", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt20", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 24 && PlayerPrefs.GetInt ("RatingAt30", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt30", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 32 && PlayerPrefs.GetInt ("RatingAt40", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt40", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 40 && PlayerPrefs.GetInt ("RatingAt50", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt50", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 48 && PlayerPrefs.GetInt ("RatingAt60", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt60", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 56 && PlayerPrefs.GetInt ("RatingAt70", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt70", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 64 && PlayerPrefs.GetInt ("RatingAt80", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt80", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 72 && PlayerPrefs.GetInt ("RatingAt90", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt90", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 80 && PlayerPrefs.GetInt ("RatingAt100", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt100", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 88 && PlayerPrefs.GetInt ("RatingAt110", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt110", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 96 && PlayerPrefs.GetInt ("RatingAt120", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt120", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 104 && PlayerPrefs.GetInt ("RatingAt130", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt130", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 112 && PlayerPrefs.GetInt ("RatingAt140", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt140", 1);
		} else if (PlayerPrefs.GetInt ("GamePlayCounter", 0) >= 120 && PlayerPrefs.GetInt ("RatingAt150", 0) == 0) {
			rateUsPopUpPanel.SetActive (true);
			PlayerPrefs.SetInt ("RatingAt150", 1);
		}
	}

	private IEnumerator GameOverContinue ()
	{
		// With no loaded ad the menu appears at once; otherwise it waits 0.05 s after starting the
		// ad.
		if (GeneralManager.instance.IsInterstitialAdLoaded ())
		{
			GeneralManager.instance.ShowInterstitial (false);
			yield return new WaitForSeconds (0.05f);
		}

		GameOverAfterAd ();
		yield return null;
	}

	private IEnumerator ShowMissionResult(bool isMissionCompleted)
	{
		missionResult.SetActive (true);
		yield return null;
	}
	
	private IEnumerator ShowGameover_Multiplayer()
	{
		multiplayerGameOver.SetActive (true);
		yield return null;
	}
	
	private IEnumerator ShowNormalGameover()
	{
		normalGameOver.SetActive (true);
		yield return null;
	}

	private IEnumerator ShowChallengesGameover()
	{
		challengesGameOver.SetActive (true);
		yield return null;
	}

	private void ShowGetMoreWicketsPanel()
	{
		// Like the revive panel, this swaps the in-game music for the menu music.
		getOneFreeWicketPanel.SetActive (true);
		SoundManager.instance.StopInGameMusic ();
		SoundManager.instance.PlayMainMenuMusic ();
	}

	public void ShowRevive()
	{
		// Challenge mode counts each lost wicket: with currentChallengeWickets 3, the third loss
		// marks the challenge not done and offers an extra wicket, while earlier losses only show
		// a notification.
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES) {
			ScoreManager.instance.wicketsDownSinceChallengeStarted++;
			if (ScoreManager.instance.wicketsDownSinceChallengeStarted >= ChallengeManager.instance.currentChallengeWickets) {
				ChallengeManager.instance.isChallengeDone = false;
				ShowGetMoreWicketsPanel ();
			} else {
				GameManager.instance.ShowIngameNotification ("New Batsman", 1f);
			}
		} else {
			revivePanel.SetActive (true);
			SoundManager.instance.StopInGameMusic ();
			SoundManager.instance.PlayMainMenuMusic ();
		}

		// Runs on both paths, so the overs display is refreshed whichever panel appears.
		ScoreManager.instance.UpdateOversOnScoreboard ();
	}
	
	public void GameOver()
	{
		// Only real-time multiplayer games leave their room here.
		if (MultiplayerManager.instance.isRealTimeMultiplayerOn) {
			MultiplayerManager.instance.LeaveRoom();
		}

		RingManager.instance.ResetRing ();
		GameManager.instance.isGamePaused = true;
		GeneralManager.instance.isOneGameOver = true;
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
		{
			MissionManager.instance.numOfGamesPlayed ++;
		}

		BallManager.instance.currentBallLeft.ballState = BallManager.BallState.HIT;
		// A start time of zero or less gives zero time used; otherwise it is the seconds elapsed
		// since startTime.
		if (MissionManager.instance.startTime <= 0)
		{
			MissionManager.instance.totalTimeUsed = 0;
		}
		else
		{
			MissionManager.instance.totalTimeUsed = Time.time - MissionManager.instance.startTime;
		}

		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
		{
			// CheckForMissionCompletion is only called when the active mission is not already
			// flagged complete.
			bool isMissionCompleted = MissionManager.instance.isActiveMissionCompleted || MissionManager.instance.CheckForMissionCompletion();
			StartCoroutine(ShowMissionResult(isMissionCompleted));
		}
		else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
		{
			StartCoroutine(ShowChallengesGameover());
		}
		else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
		{
			StartCoroutine(ShowGameover_Multiplayer());
		}
		else
		{
			StartCoroutine(ShowNormalGameover());
		}

		// Runs for every mode, after the result panel has been requested.
		StartCoroutine (UpdateGPGSData ());
	}

	private IEnumerator UpdateGPGSData (){
		// Posting waits one second; WaitForSeconds counts scaled time.
		yield return new WaitForSeconds (1);
		GeneralManager.instance.PostUpdatedScore ();
		GeneralManager.instance.UpdateAchievements ();
	}
}
