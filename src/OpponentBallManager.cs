/*
 * Holds the opponent ball, its hit data, the opponent runs text and the popup that shows runs or
 * OUT. Awake registers the singleton and sets the screen-based points. Start then fills the ball's
 * pre-animation points, and by then the ball's own Awake has already set ballOriginalPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentBallManager : MonoBehaviour {

	public OpponentBall opponentBall;
	
	[HideInInspector]
	public Color currentColor;

	public enum OpponentBallState 
	{ 
		IDLE,
		MOVING,	
		MOVING_AFTER_HIT,
		NONE
	};
	
	public enum BOWLING_TYPE 
	{ 
		FAST,
		FAST_MEDIUM, 
		MEDIUM_FAST,
		MEDIUM, 
		MEDIUM_SLOW,
		SLOW_MEDIUM,
		SLOW,
		SPIN,
		RANDOM,
		NONE
	};

	public Text numberToAnimate;
	
	[HideInInspector]
	public BOWLING_TYPE bowlingType = BOWLING_TYPE.SLOW_MEDIUM;

	
	[HideInInspector]
	public bool isRunsUpdatedForCurrentBall;

	[HideInInspector]
	public bool shouldMoveDownwards;

	[HideInInspector]
	public float decrementFactor = -999;
	
	[HideInInspector]
	public float MOVE_DOWN_DISTANCE;

	//all pre animation points

	private Vector3 preAnimP0_Left = new Vector3 (0, 0, 0);
	/// <summary>
	/// Set in Awake, as the engine allows no screen query while the object is built.
	/// </summary>
	private Vector3 preAnimP1_Left;
	private Vector3 preAnimP2_Left;

	private Vector3 preAnimP0_Right;
	private Vector3 preAnimP1_Right;
	private Vector3 preAnimP2_Right;
	
	[HideInInspector]
	public Vector3 ballHitPos;
	[HideInInspector]
	public Vector3 ballResultTarget;
	
	
	[HideInInspector]
	public bool isScoringDone;
	
	
	[HideInInspector]
	public int numOfOvers;
	public static OpponentBallManager instance = null;
	
	public Text runsText;

	public float Remap(float value, float from1, float to1, float from2, float to2) 
	{
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	void Awake()
	{
		instance = this;
		opponentBall.ballState = OpponentBallManager.OpponentBallState.NONE;
		// The hit target sits 20 pixels above the top centre of the screen.
		opponentBall.hitTargetPos = new Vector3 (Screen.width / 2f, Screen.height + 20, 0);
		preAnimP1_Left = new Vector3 (Screen.width / 2f, 0, 0);
		preAnimP0_Right = new Vector3 (Screen.width, 0, 0);
		preAnimP1_Right = new Vector3 (Screen.width / 2f, 0, 0);
	}

	// Use this for initialization
	void Start () {
		opponentBall.preAnimP0 = new Vector3 (0, 0, 0);
		opponentBall.preAnimP1 = new Vector3 (Screen.width / 2f, 0, 0);
		opponentBall.preAnimP2 = opponentBall.ballOriginalPos;		
	}
	
	void OnEnable() 
	{
	}

	/// <summary>
	/// Sets NONE, a state in which OpponentBall's Update does not move the ball.
	/// </summary>
	public void Reset()
	{
		opponentBall.ballState = OpponentBallManager.OpponentBallState.NONE;
	}

	/// <summary>
	/// Zero is shown as OUT and any other value as its number, and the ball is then reset for the
	/// next delivery.
	/// </summary>
	public void ShowRunTextAnimation (int AwardScore) 
	{
		if (AwardScore == 0) 
		{
			numberToAnimate.text = "OUT";
		} 
		else 
		{
			numberToAnimate.text = AwardScore.ToString();
		}
		numberToAnimate.gameObject.SetActive(true);
		instance.opponentBall.Init ();
	}
}
