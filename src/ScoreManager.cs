/*
 * Holds one session's runs, fours, sixes and balls played, mirrored into separate Text sets for
 * endless, missions and challenges, with multiplayer using the endless set. UpdateLevelRuns, which
 * ScoreBoard calls once per scored ball, adds the runs, keeps the chase target and endless best
 * current, and grows lifetime TotalRuns. UpdateOversOnScoreboard formats balls as overs, and in
 * challenges mode it ends the game once the balls run out. Reset zeroes counters and labels, and
 * ShowApplauseAnimations drives the flashes, posters and stadium lights.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Keeps cpunts of all game related scores.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public Text Endless_levelRunsText;
	public Text Endless_oversNumberText;
	public Text Endless_foursNumberText;
	public Text Endless_sixesNumberText;


	public Text Missions_levelRunsText;
	public Text Missions_oversNumberText;
	public Text Missions_foursNumberText;
	public Text Missions_sixesNumberText;
	public Slider missionProgressSlider;
	public Slider challengeProgressSlider;
	public Text missionTextOnScoreBoard;


	public Text Challenge_myTeamTitleText;
	public Text Challenge_myTeamScoreText;
	public Text Challenge_opponentTeamTitleText;
	public Text Challenge_opponentTeamScoreText;
	public Text Challenge_ballsNumText;
	public Text Challenge_foursNumberText;
	public Text Challenge_sixesNumberText;

	[HideInInspector]
	public int numOfBallPlayedinSession;
	[HideInInspector]
	public int levelRuns;
	[HideInInspector]
	public float angle;
	[HideInInspector]
	public int crushedDot;

	[HideInInspector]
	public int numOfFours = 0;
	[HideInInspector]
	public int numOfSixes = 0;


	//For Challenges Mode
	[HideInInspector]
	public int wicketsDownSinceChallengeStarted;


	public static ScoreManager instance = null;


	public GameObject stadiumLight1;
	public GameObject stadiumLight2;

	public Image[] cameraFlashes;
	public Image[] applausePosters;



	void Awake ()
	{
		instance = this;
		levelRuns = 0;
	}

	/// <summary>
	/// Also zeroes MissionManager.totalTimeUsed; the challenge labels keep their placeholder text
	/// until UpdateOversOnScoreboard fills them.
	/// </summary>
	public void Reset ()
	{
		numOfFours = 0;
		numOfSixes = 0;

		//missions
		MissionManager.instance.totalTimeUsed = 0;

		levelRuns = 0;
		Endless_levelRunsText.text = levelRuns.ToString ();
		Endless_oversNumberText.text = "0";
		Endless_foursNumberText.text = "0";
		Endless_sixesNumberText.text = "0";

		Missions_levelRunsText.text = levelRuns.ToString ();
		Missions_oversNumberText.text = "0";
		Missions_foursNumberText.text = "0";
		Missions_sixesNumberText.text = "0";


		//For challenges mode
		Challenge_myTeamTitleText.text = "NULL";
		Challenge_myTeamScoreText.text = "NULL";
		Challenge_opponentTeamTitleText.text = "NULL";
		Challenge_opponentTeamScoreText.text = "NULL";
		Challenge_ballsNumText.text = "NULL";
		Challenge_foursNumberText.text = "0";
		Challenge_sixesNumberText.text = "0";
		challengeProgressSlider.value = 0;

	}

	public void UpdateOversOnScoreboard ()
	{
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS ||
		    GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER) {
			// Overs are whole overs plus leftover balls: 14 balls gives 14/6 = 2 and 14%6 = 2,
			// shown as 2.2, while 12 balls shows just 2.
			int overs = numOfBallPlayedinSession / 6;
			int balls = numOfBallPlayedinSession % 6;

			if (balls == 0) {
				Endless_oversNumberText.text = overs.ToString ();
			} else {
				Endless_oversNumberText.text = overs.ToString () + "." + balls.ToString ();
			}

		} else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS) {
			int overs = numOfBallPlayedinSession / 6;
			int balls = numOfBallPlayedinSession % 6;

			if (balls == 0) {
				Missions_oversNumberText.text = overs.ToString ();
			} else {
				Missions_oversNumberText.text = overs.ToString () + "." + balls.ToString ();
			}
			
			//update mission title as well
			if (!MissionManager.instance.isActiveMissionCompleted) {
				missionTextOnScoreBoard.text = "Mission: " + MissionManager.instance.activeMission.GetMissionDescription ();
			} else {
				missionTextOnScoreBoard.text = "Mission Completed: " + MissionManager.instance.activeMission.GetMissionDescription ();
			}
		} else if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES) {
			Challenge_myTeamTitleText.text = ChallengeManager.instance.GetTeamName (TeamSelectionManager.instance.currentTeam);
			Challenge_opponentTeamTitleText.text = ChallengeManager.instance.GetTeamName (ChallengeManager.instance.opponentTeam);

			// Balls left is the challenge ball count minus balls played; 30 - 12 shows 18.
			Challenge_ballsNumText.text = (ChallengeManager.instance.currentChallengeBalls - instance.numOfBallPlayedinSession).ToString ();
			// Shown as runs/wickets, each being this session's count added to the
			// ChallengeScreenPanel base; a base of 50/2 plus 24 runs and 1 wicket shows 74/3.
			Challenge_myTeamScoreText.text = (ChallengeScreenPanel.instance.baseRunsByCurrentTeam + levelRuns).ToString () + "/" +
				(ChallengeScreenPanel.instance.baseWicketsByCurrentTeam + wicketsDownSinceChallengeStarted);
			Challenge_opponentTeamScoreText.text = ChallengeScreenPanel.instance.team2ScoreText.text;
			// levelRuns is cast to float so the division is not integer division; 45 of 90 runs
			// gives 0.5.
			challengeProgressSlider.value = (float)(levelRuns) / ChallengeManager.instance.currentChallengeRuns;


			// The game ends only once balls played exceed the challenge ball count and the
			// challenge is not flagged done.
			if (instance.numOfBallPlayedinSession > ChallengeManager.instance.currentChallengeBalls && !ChallengeManager.instance.isChallengeDone) {

				ChallengeManager.instance.isChallengeDone = false;
				DotsManager.instance.GameOver ();
			}
		}
	}

	/// <summary>
	/// Ten off/on cycles of 0.2 s each give about 2 s of flicker, and both lights end switched on.
	/// </summary>
	IEnumerator AnimateStadiumLights ()
	{
		int count = 0;
		while (count < 10) {
			stadiumLight1.SetActive (false);
			stadiumLight2.SetActive (false);
			yield return new WaitForSeconds (0.1f);
			stadiumLight1.SetActive (true);
			stadiumLight2.SetActive (true);
			yield return new WaitForSeconds (0.1f);
			count++;
		}
	}

	private void ShowCameraFlashesAndPosters ()
	{
		for (int i = 0; i < cameraFlashes.Length; i++) {
			cameraFlashes [i].gameObject.SetActive (true);
		}

		for (int i = 0; i < applausePosters.Length; i++) {
			applausePosters [i].gameObject.SetActive (true);
		}

	}

	public void ShowApplauseAnimations ()
	{
		ShowCameraFlashesAndPosters ();
		// Stopping by name first restarts the flicker on quick successive boundaries instead of
		// running two loops.
		StopCoroutine ("AnimateStadiumLights");
		StartCoroutine ("AnimateStadiumLights");
	}

	/// <summary>
	/// Challenges mode updates only fours and sixes here; its run total is drawn by
	/// UpdateOversOnScoreboard.
	/// </summary>
	public void UpdateLevelRuns (int runs)
	{
		// The runs are already doubled when the multiplier is on.
		levelRuns += runs;

		//check if ChaseObject is active and then update the total scores accordingly, so that the circuit score remains updated in realtime.
		if (GameManager.instance.chaseObject.activeSelf) {
			// When levelRuns passes the target and IsGPGSReadyToUse is false, the chase object is
			// hidden with a notice; when it is true, UpdateChaseObject is called. Otherwise the
			// label shows the runs still needed, so a target of 120 at 95 runs shows 25.
			if (!MultiplayerManager.instance.IsGPGSReadyToUse ()) {
				//if scoretobechased is negative, deactivate chase object
				if (GameManager.instance.scoreToBeChased < levelRuns) {
					GameManager.instance.scoreToBeChasedText.text = "0";
					GameManager.instance.chaseObject.SetActive (false);
					GameManager.instance.ShowGenericNotification ("You beat your own highscore", 2.0f);
				} else {
					GameManager.instance.scoreToBeChasedText.text = (GameManager.instance.scoreToBeChased - levelRuns).ToString ();
				}
			} else {
				if (GameManager.instance.scoreToBeChased < levelRuns) {
					GameManager.instance.UpdateChaseObject ();
				} else {
					GameManager.instance.scoreToBeChasedText.text = (GameManager.instance.scoreToBeChased - levelRuns).ToString ();
				}
			} 
		}

		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER) {
			Endless_foursNumberText.text = numOfFours.ToString ();
			Endless_sixesNumberText.text = numOfSixes.ToString ();
			Endless_levelRunsText.text = levelRuns.ToString ();
		} else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS) {
			Endless_foursNumberText.text = numOfFours.ToString ();
			Endless_sixesNumberText.text = numOfSixes.ToString ();
			Endless_levelRunsText.text = levelRuns.ToString ();

			//update the local highscore  
			if (instance.levelRuns > PlayerPrefs.GetInt ("EndlessModeBestRuns", 0)) {
				// The best score is saved during play as soon as levelRuns passes the stored
				// value.
				PlayerPrefs.SetInt ("EndlessModeBestRuns", instance.levelRuns);
			}
		} else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS) {
			Missions_foursNumberText.text = numOfFours.ToString ();
			Missions_sixesNumberText.text = numOfSixes.ToString ();
			Missions_levelRunsText.text = levelRuns.ToString ();
		} else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES) {
			Challenge_foursNumberText.text = numOfFours.ToString ();
			Challenge_sixesNumberText.text = numOfSixes.ToString ();
		}


		// Lifetime TotalRuns gains the awarded runs in every mode, including any multiplier
		// doubling.
		PlayerPrefs.SetInt ("TotalRuns", PlayerPrefs.GetInt ("TotalRuns", 0) + runs);


	}
}
