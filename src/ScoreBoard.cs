/*
 * Trigger zone over a scoreboard image that awards AwardScore runs when the player's ball enters
 * it while moving after a hit or idle. BallManager.isRunsUpdatedForCurrentBall limits this to once
 * per ball. On a hit it animates the number, sends the raw score to the opponent in real-time
 * multiplayer, doubles it under the 2X multiplier, records fours and sixes, and passes the runs to
 * ScoreManager. An out-board then opens the revive screen; otherwise missions mode updates its
 * PlayerPrefs counters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Script used on Scoreboards @ middle pitch area for all modes.
/// </summary>
public class ScoreBoard : MonoBehaviour
{
	public Text numberToAnimate;
	public int AwardScore;
	public bool isThisForOut;
	public Image scoreBoardImage;

	void OnEnable ()
	{
		BoxCollider boxCollider = this.GetComponent<BoxCollider> ();
		// The collider is sized and centered on the image rect, so the hit area follows the
		// board's layout.
		boxCollider.size = new Vector3 (scoreBoardImage.rectTransform.rect.width,
		                                scoreBoardImage.rectTransform.rect.height,
		                                1.0f);
		boxCollider.center = scoreBoardImage.rectTransform.rect.center;
		if(isThisForOut) {
			scoreBoardImage.color = Color.red;
		}
	}

	void OnTriggerEnter (Collider c)
	{
		if (BallManager.instance.isRunsUpdatedForCurrentBall)
			return;

		if (!c.tag.Equals ("PlayerBall"))
			return;

		if (!(BallManager.instance.currentBallLeft.ballState == BallManager.BallState.MOVING_AFTER_HIT ||
		    BallManager.instance.currentBallLeft.ballState == BallManager.BallState.IDLE))
			return;

		iTween.PunchScale (numberToAnimate.gameObject, iTween.Hash ("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 1));
		iTween.PunchRotation (numberToAnimate.gameObject, iTween.Hash ("z", 90f, "time", 1));

		int scoreToBeAwarded = AwardScore;
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER && MultiplayerManager.instance.isRealTimeMultiplayerOn) {
			// The packet is a type byte followed by the score before any multiplier.
			byte[] bytesToSend = new byte[2];
			bytesToSend [0] = (byte)Constants.DATA_TYPE.OPPONENT_RUNS;
			bytesToSend [1] = (byte)AwardScore;
			MultiplayerManager.instance.SendData (bytesToSend);
		}

		if (GameManager.instance.is2XMultiplierActive) {
			scoreToBeAwarded = AwardScore * 2;
		}

		// The four and six checks use the raw AwardScore, so a doubled four still counts as a
		// four.
		if (AwardScore == 4) { //make changes to total fours
			PlayerPrefs.SetInt ("TotalFours", PlayerPrefs.GetInt ("TotalFours", 0) + 1);
			ScoreManager.instance.ShowApplauseAnimations ();
			ScoreManager.instance.numOfFours++;
			GameManager.instance.animated4Runs.SetActive (true);
			SoundManager.instance.PlayApplauseSFX ();
		}
		if (AwardScore == 6) {//make changes to total sixes 
			PlayerPrefs.SetInt ("TotalSixes", PlayerPrefs.GetInt ("TotalSixes", 0) + 1);
			ScoreManager.instance.ShowApplauseAnimations ();
			ScoreManager.instance.numOfSixes++;
			GameManager.instance.animated6Runs.SetActive (true);
			SoundManager.instance.PlayApplauseSFX ();
		}


		ScoreManager.instance.UpdateLevelRuns (scoreToBeAwarded);
		// Set after awarding, so any later trigger for the same ball returns at the top.
		BallManager.instance.isRunsUpdatedForCurrentBall = true;

		if (isThisForOut) {
			DotsManager.instance.ShowRevive ();
			return;
		} else {
			//Update scores for missions only for missions mode
			if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS) {
				PlayerPrefs.SetInt ("TotalRunsForMissions", PlayerPrefs.GetInt ("TotalRunsForMissions", 0) + AwardScore);
				if (AwardScore == 4) {
					PlayerPrefs.SetInt ("numOfFOURInAGame", PlayerPrefs.GetInt ("numOfFOURInAGame", 0) + 1);
				}
				if (AwardScore == 6) {
					PlayerPrefs.SetInt ("numOfSIXInAGame", PlayerPrefs.GetInt ("numOfSIXInAGame", 0) + 1);
					if (MissionManager.instance.isThisFirstBall) {
						MissionManager.instance.sixStartCounter++;
					}
				}
				// A six extends the numOfSIXInARow streak and any other score resets it, so 6, 6,
				// 4 leaves 0; out-boards never reach this.
				if (AwardScore == 6) {
					PlayerPrefs.SetInt ("numOfSIXInARow", PlayerPrefs.GetInt ("numOfSIXInARow", 0) + 1);
				} else {
					PlayerPrefs.SetInt ("numOfSIXInARow", 0);
				}
				
			}
		}
	}

	IEnumerator AwardScore1 ()
	{
		scoreBoardImage.color = Color.green;
		yield return new WaitForSeconds (0.5f);
		scoreBoardImage.color = Color.yellow;
		yield return null;
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
}
