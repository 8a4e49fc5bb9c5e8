/*
 * Trigger zone that credits AwardScore to the opponent instead of the player, and only in
 * non-real-time multiplayer. OnEnable fetches the Image and fits the BoxCollider to its rect. A
 * hit counts only when the opponent's ball is moving after a hit and the run number is not already
 * showing. It then adds to opponentLevelScore and updates the opponent's run text and animation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script used in non-realtime multiplayer mode so that when oppo ball hits a scoreboard, the oppo gets the score and not the player.
/// </summary>
public class ScoreBoardForOpponent : MonoBehaviour
{
	public Text numberToAnimate;
	public int AwardScore;
	[HideInInspector]
	public Image scoreBoardImage;

	void OnEnable ()
	{
		scoreBoardImage = this.GetComponent<Image> ();
		BoxCollider boxCollider = this.GetComponent<BoxCollider> ();
		boxCollider.size = new Vector3 (scoreBoardImage.rectTransform.rect.width,
                                       scoreBoardImage.rectTransform.rect.height,
                                       1.0f);
		boxCollider.center = scoreBoardImage.rectTransform.rect.center;

	}

	void OnTriggerEnter (Collider c)
	{
		if (!(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER &&
		    !MultiplayerManager.instance.isRealTimeMultiplayerOn))
			return;
		
		if (!(OpponentBallManager.instance.opponentBall.ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT &&
		    c.tag.Equals ("OpponentBall") && !numberToAnimate.gameObject.activeSelf)) {
			return;
		}

		MultiplayerManager.instance.opponentLevelScore += AwardScore;
		OpponentBallManager.instance.runsText.text = MultiplayerManager.instance.opponentLevelScore.ToString ();
		OpponentBallManager.instance.ShowRunTextAnimation (AwardScore);
	}
}
