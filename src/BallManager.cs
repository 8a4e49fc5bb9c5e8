/*
 * Holds shared ball settings as a singleton: the active Ball, the multiplayer dummy ball, the
 * bowling type for the current over, and the hit start and target that Bat writes and Ball reads
 * during MOVING_AFTER_HIT. It also turns a bowling type into a display speed, and that speed into
 * the factor by which Ball scales its step constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallManager : MonoBehaviour {

    public Ball currentBallLeft;

    public DummyBallForMultiplayer dummyBallForMultiplayer;

	/// <summary>
	/// GetNewBowlingType returns only FAST through SPIN. RANDOM and NONE fall to the default
	/// branches, giving the text NONE and a speed of 0.
	/// </summary>
	public enum BOWLING_TYPE {FAST = 0, FAST_MEDIUM=1, MEDIUM_FAST=2, MEDIUM=3, MEDIUM_SLOW=4, SLOW_MEDIUM=5, SLOW=6, SPIN=7 , RANDOM=8, NONE=9}

	/// <summary>
	/// Ball.Update handles PRE_ANIM, CIRCULAR_PROGRESS, MOVING, MOVING_AFTER_HIT and IDLE. In the
	/// other states the ball neither moves nor changes state.
	/// </summary>
	public enum BallState {PRE_ANIM = 0, CIRCULAR_PROGRESS = 1 , MOVING = 2, MOVING_AFTER_HIT = 3 , HIT = 4 , IDLE = 5, NONE = 6}

	public static BallManager instance = null;

	[HideInInspector]
	public BOWLING_TYPE bowlingType = BOWLING_TYPE.SLOW_MEDIUM;

	[HideInInspector]
	public Color currentColor;

	[HideInInspector]
	public bool isRunsUpdatedForCurrentBall;

    [HideInInspector]
    public bool shouldMoveDownwards;

    [HideInInspector]
    public float MOVE_DOWN_DISTANCE;

	/// <summary>
	/// Screen sizes are read in Awake, as the engine allows no screen query while the component is
	/// built.
	/// </summary>
	private Vector3 preAnimP0_Left= new Vector3(0,0,0), preAnimP1_Left;
	private Vector3 preAnimP0_Right, preAnimP1_Right;
	private Vector3 preAnimP2_Left;
	private Vector3 preAnimP2_Right;

	[HideInInspector]
	public Vector3 ballHitPos;
	[HideInInspector]
	public Vector3 ballResultTarget;

	public Image tuppaLine;

	[HideInInspector]
	public float decrementFactor = -999f;

	[HideInInspector]
	public bool isScoringDone;

	public Image dummyBallForCollision;

    [HideInInspector]
    public int numOfOvers;

    // For Visual debugging
    public GameObject testBall;

	void Awake(){

		// Set in Awake so other components' Start and later calls can reach it.
		instance = this;

		currentBallLeft.ballState = BallState.NONE;

		currentBallLeft.hitTargetPos = new Vector3(Screen.width/2f, Screen.height+20, 0f);

		preAnimP1_Left = new Vector3(Screen.width/2f,0,0);
		preAnimP0_Right = new Vector3(Screen.width, 0, 0);
		preAnimP1_Right = new Vector3(Screen.width/2f, 0, 0);

	}

	void Update(){

	}

    public  string GetBowlingTypeText(BOWLING_TYPE bowlType)
    {

        switch (bowlType)
        {

            case BOWLING_TYPE.FAST:
                return "FAST";

            case BOWLING_TYPE.FAST_MEDIUM:
                return "FAST-MEDIUM";

            case BOWLING_TYPE.MEDIUM_FAST:
                return "MEDIUM-FAST";

            case BOWLING_TYPE.MEDIUM:
                return "MEDIUM";

            case BOWLING_TYPE.MEDIUM_SLOW:
                return "MEDIUM-SLOW";

            case BOWLING_TYPE.SLOW_MEDIUM:
                return "SLOW-MEDIUM";

            case BOWLING_TYPE.SLOW:
                return "SLOW";

            case BOWLING_TYPE.SPIN:
                return "SPIN";


            default:
                return "NONE";
        }
    }


    // Function to get the bowling type for each ball
    public BOWLING_TYPE GetNewBowlingType()
    {

        // Draws an integer from 1 to 799 and sorts it into bands of 100. Before session ball 13,
        // draws under 200 become 350, so the fast types are replaced by MEDIUM. Init calls this at
        // ball counts 0, 6 and 12, so the first three overs are never FAST or FAST_MEDIUM.
        int randomNumber = Random.Range(1, 800);

        if (randomNumber < 200 && ScoreManager.instance.numOfBallPlayedinSession < 13)
        {
            randomNumber = 350;
        }

        if (randomNumber < 100)
        {
            return BOWLING_TYPE.FAST;
        }
        else if (randomNumber < 200)
        {
            return BOWLING_TYPE.FAST_MEDIUM;
        }
        else if (randomNumber < 300)
        {
            return BOWLING_TYPE.MEDIUM_FAST;
        }
        else if (randomNumber < 400)
        {
            return BOWLING_TYPE.MEDIUM;
        }
        else if (randomNumber < 500)
        {
            return BOWLING_TYPE.MEDIUM_SLOW;
        }
        else if (randomNumber < 600)
        {
            return BOWLING_TYPE.SLOW_MEDIUM;
        }
        else if (randomNumber < 700)
        {
            return BOWLING_TYPE.SLOW;
        }
        else
        {
            return BOWLING_TYPE.SPIN;
        }

    }

    
    public float GetActualBallSpeed(float ballDisplaySpeed)
    {

        // Maps 50 to 150 linearly onto 0.8 to 1.5, so 100 gives 1.15. Values outside the range are
        // extrapolated, so a display speed of 0 yields 0.45.
        return Remap(ballDisplaySpeed,
                     50f, 150f,
                     0.8f, 1.5f);
    }



    public float Remap (float value, float from1, float to1, float from2, float to2) {
 		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

    public float GetBowlingSpeed(BOWLING_TYPE bowlType)
    {

        // Integer Random.Range excludes its upper bound, so FAST gives 140 to 149 and SLOW gives
        // 50 to 64. SPIN overlaps the slower medium bands.
        switch (bowlType)
        {

            case BOWLING_TYPE.FAST:
                return Random.Range(140, 150);

            case BOWLING_TYPE.FAST_MEDIUM:
                return Random.Range(130, 140);

            case BOWLING_TYPE.MEDIUM_FAST:
                return Random.Range(112, 130);

            case BOWLING_TYPE.MEDIUM:
                return Random.Range(97, 112);

            case BOWLING_TYPE.MEDIUM_SLOW:
                return Random.Range(80, 97);

            case BOWLING_TYPE.SLOW_MEDIUM:
                return Random.Range(65, 80);

            case BOWLING_TYPE.SLOW:
                return Random.Range(50, 65);

            case BOWLING_TYPE.SPIN:
                return Random.Range(70, 90);

            default:
                Debug.LogError("This should not happen:" + bowlType);
                return 0;
        }
    }

	// Use this for initialization
	void Start () {

        // Start runs after the Awake calls of objects loaded with the scene, so Ball.Awake has
        // already set ballOriginalPos.
        currentBallLeft.preAnimP0 = new Vector3(0,0,0);
        currentBallLeft.preAnimP1 = new Vector3(Screen.width/2f,0,0);
        currentBallLeft.preAnimP2 = currentBallLeft.ballOriginalPos;

	}

    void OnEnable()
    {
    }

	public void InitBeforeGame(){

		currentBallLeft.gameObject.transform.localPosition = currentBallLeft.ballOriginalPos;

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            instance.dummyBallForMultiplayer.gameObject.transform.localPosition = currentBallLeft.gameObject.transform.localPosition;
        }

		// Sets the pre-animation points and the hit target for the game start, replacing those
		// from Awake and Start.
		currentBallLeft.hitTargetPos = new Vector3(-20, Screen.height/2f, 0f);
		currentBallLeft.preAnimP0 = new Vector3(Screen.width, 0, 0);
		currentBallLeft.preAnimP1 = new Vector3(Screen.width, Screen.height/2f, 0);
		currentBallLeft.preAnimP2 = currentBallLeft.ballOriginalPos;

	}

    public void Reset()
    {

        // NONE halts the ball in place until Init sets PRE_ANIM again.
        currentBallLeft.ballState = BallState.NONE;

    }
}
