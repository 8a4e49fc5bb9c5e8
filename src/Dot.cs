/*
 * Sets up one on-screen target dot for a run. InitDotMovement activates the object and measures
 * its image and the left ball. It then picks a random movement with GetDotMovement and precomputes
 * the radius, the oscillation bounds and two randomly offset diagonal curves. Last, it calls
 * StartPreAnimation, which marks the dot PRE_ANIM and fills preAnimP0..P2 with an entry path. That
 * path depends on the movement type and, for linear oscillation, on dotNumber, so dot ONE and dot
 * TWO enter from opposite sides. Speeds are picked again and the curve timers zeroed on every
 * init.
 */
using UnityEngine;

public class Dot : MonoBehaviour {

	public enum DotNumber
	{
		ONE,
		TWO,
		NONE
	}

	public enum DotMovement
	{
		LINEAR_OSSCILATION,
		CIRCULAR_MOTION,
		UPPER_HALF_CIRCLE,
		LOWER_HALF_CIRCLE,
		LEFT_DIAGONAL,
		RIGHT_DIAGONAL,
		NONE
	}

	public enum DotState
	{
		PRE_ANIM,
		MOVING,
		HIT,
		NONE
	}

	public DotNumber dotNumber;
	public UnityEngine.UI.Image dotImage;

	[HideInInspector]
	public DotState dotState = DotState.NONE;
	[HideInInspector]
	public DotMovement dotMovement = DotMovement.NONE;
	/// <summary>
	/// Starting point of the entry path; OnEnable moves the image here.
	/// </summary>
	private Vector2 preAnimP0 = new Vector2 (-100, -100);
	private RectTransform currentDotRectTransform;

	private float speed = 2f;
	private float linearSpeed = 2f;

	private float radius;
	private float circlePosX;
	private float circlePosY;
	private float dotRadius;
	private float ballRadius;

	private float LINEAR_OSSCILATON_MAX_X;
	private float LINEAR_OSSCILATON_MIN_X;

	private float diagonalSpeed;

	private Vector2 preAnimP1;
	private Vector2 preAnimP2;

	private float preAnimTime;
	private float linearOsscilationPosY;

	private bool isGoingLeft;

	private float timeCounter;

	private Vector2 leftDiagonalBazierCurveP0;
	private Vector2 leftDiagonalBazierCurveP1;
	private Vector2 rightDiagonalBazierCurveP0;
	private Vector2 rightDiagonalBazierCurveP1;

	private float offset;

	private float leftDiagonalBazierCurveTimer;
	private float rightDiagonalBazierCurveTimer;

	private bool isLinearOscillationIsFromRight;

	/// <summary>
	/// Only clears the state; positions, curves and speeds stay until the next InitDotMovement.
	/// </summary>
	public void Reset()
	{
		dotState = DotState.NONE;
	}

	private float timerForHalfCircle;

	public void InitDotMovement()
	{
		gameObject.SetActive (true);

		currentDotRectTransform = dotImage.GetComponent<RectTransform> ();

		dotMovement = GetDotMovement ();
		Debug.Log ("dotMovement:" + dotMovement.ToString ());

		// Keeps three quarters of the dot's width clear of the screen edge: with Screen.width 1080
		// and an 80-wide dot, 540 - (40 + 20) = 480.
		radius = (Screen.width / 2f) - ((currentDotRectTransform.rect.width / 2) + (currentDotRectTransform.rect.width / 4));
		circlePosX = Screen.width / 2f;
		dotRadius = (currentDotRectTransform.rect.width / 2);
		ballRadius  = BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width / 2;


		// Oscillation keeps the dot's half-width plus 30 pixels from each side: an 80-wide dot on
		// a 1080-wide screen ranges from 70 to 1010.
		LINEAR_OSSCILATON_MIN_X = (currentDotRectTransform.rect.width / 2) + 30;
		LINEAR_OSSCILATON_MAX_X = Screen.width - LINEAR_OSSCILATON_MIN_X;

		float offsetMax = 0;


		leftDiagonalBazierCurveP1 = new Vector2 ((BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width * 2) , Screen.height - (BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.height));
		leftDiagonalBazierCurveP0 = new Vector2 (Screen.width - (BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width), Screen.height/2f);
		// offsetMax is the height between the mid-screen curve start and the ball's original y.
		// The random offset then lowers both left-diagonal points by up to half of it, replacing
		// the values set just above.
		offsetMax = leftDiagonalBazierCurveP0.y - (BallManager.instance.currentBallLeft.ballOriginalPos.y);
		offset = Random.Range (0, offsetMax/2);
		leftDiagonalBazierCurveP1 = new Vector2 ((BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width) , Screen.height - (BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.height) - offset);

		leftDiagonalBazierCurveP0 = new Vector2 (Screen.width - BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width, Screen.height/2f - offset);

		diagonalSpeed = Random.Range (0.5f, 1.3f);

		leftDiagonalBazierCurveTimer = 0;

		rightDiagonalBazierCurveP0 = new Vector2 ((BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width) , (Screen.height/2f));
		rightDiagonalBazierCurveP1 = new Vector2 (Screen.width-(BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width) , Screen.height - (BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width*2) );
		// This must read P0.y before the next line shifts P0, so it uses the unshifted mid-screen
		// height; offset is reused and from here holds the right-diagonal value.
		offsetMax = rightDiagonalBazierCurveP0.y  - (BallManager.instance.currentBallLeft.ballOriginalPos.y);
		offset = Random.Range (0, offsetMax/2);
		rightDiagonalBazierCurveP0 = new Vector2 ((BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width*2) , (Screen.height/2f) - offset);
		rightDiagonalBazierCurveP1 = new Vector2 (Screen.width-(BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width) , Screen.height - (BallManager.instance.currentBallLeft.GetComponent<RectTransform>().rect.width*2) - offset);
		rightDiagonalBazierCurveTimer = 0;

		timeCounter = 0;
		// Both speeds are picked again on each init, so consecutive dots move at different rates.
		speed = Random.Range (1f, 2.4f);
		linearSpeed = Random.Range (1f, 3.5f);

		StartPreAnimation ();
	}

	public DotMovement GetDotMovement()
	{
		// The int overload returns 1 to 899, so linear oscillation gets 399 of 899 values (about
		// 44%) and each other movement gets 100 (about 11%), with RIGHT_DIAGONAL taking 800 to 899
		// as the fallthrough.
		int decisionMaker = Random.Range (1, 900);
		if (decisionMaker < 400) {
			return DotMovement.LINEAR_OSSCILATION;
		} else if (decisionMaker < 500) {
			return DotMovement.UPPER_HALF_CIRCLE;
		} else if (decisionMaker < 600) {
			return DotMovement.LOWER_HALF_CIRCLE;
		} else if (decisionMaker < 700) {
			return DotMovement.CIRCULAR_MOTION;
		} else if (decisionMaker < 800) {
			return DotMovement.LEFT_DIAGONAL;
		}
		return DotMovement.RIGHT_DIAGONAL;
	}

	private void StartPreAnimation()
	{
		dotState = DotState.PRE_ANIM;
		if (dotMovement == DotMovement.LINEAR_OSSCILATION) {
			
			// Dot ONE starts at the top above the right bound and ends at the left bound; TWO
			// mirrors it, and isLinearOscillationIsFromRight records which side it came from.
			if (dotNumber == DotNumber.ONE) {
				
				preAnimP0 = new Vector2 (LINEAR_OSSCILATON_MAX_X, Screen.height);
				preAnimP1 = new Vector2 (Screen.width, linearOsscilationPosY);
				preAnimP2 = new Vector2 (LINEAR_OSSCILATON_MIN_X, linearOsscilationPosY);
				isLinearOscillationIsFromRight = true;
			}
			else {
				
				preAnimP2 = new Vector2 (LINEAR_OSSCILATON_MAX_X, linearOsscilationPosY);
				preAnimP1 = new Vector2 (0, linearOsscilationPosY);
				preAnimP0 = new Vector2 (LINEAR_OSSCILATON_MIN_X, Screen.height);
				isLinearOscillationIsFromRight = false;
			}
		}
		else if (dotMovement == DotMovement.LEFT_DIAGONAL) {
			
			
			// Both diagonals start at a top corner, pass that same side at mid-height and end at
			// their curve's shifted P0; isGoingLeft is the opposite of the starting corner.
			preAnimP0 = new Vector2 (0, Screen.height);
			preAnimP1 = new Vector2 (0, Screen.height/2f);
			preAnimP2 = leftDiagonalBazierCurveP0;
			isGoingLeft = false;
		}
		else if (dotMovement == DotMovement.RIGHT_DIAGONAL) {
			
			preAnimP0 = new Vector2 (Screen.width, Screen.height);
			preAnimP1 = new Vector2 (Screen.width, Screen.height/2f);
			preAnimP2 = rightDiagonalBazierCurveP0;
			isGoingLeft = true;
		}
		else if (dotMovement == DotMovement.UPPER_HALF_CIRCLE || dotMovement == DotMovement.LOWER_HALF_CIRCLE || dotMovement == DotMovement.CIRCULAR_MOTION)
		{
			// The int overload gives 1 to 99, so 1 to 49 (49 of 99) starts top-right and ends near
			// the left edge with timerForHalfCircle 0, and the rest mirror this with the timer at
			// 1.
			float randomChance = Random.Range (1, 100);
			if (randomChance < 50) {
				preAnimP0 = new Vector2 (Screen.width, Screen.height);
				preAnimP1 = new Vector2 (Screen.width, circlePosY - (Screen.width / 4f));
				preAnimP2 = new Vector2 (((currentDotRectTransform.rect.width / 2) + 30), circlePosY);
				timerForHalfCircle = 0;
				isGoingLeft = false;
			} else {
				preAnimP0 = new Vector2 (0, Screen.height);
				preAnimP1 = new Vector2 (0, circlePosY - (Screen.width / 4f));
				preAnimP2 = new Vector2 (Screen.width - ((currentDotRectTransform.rect.width / 2) + 30), circlePosY);
				isGoingLeft = true;
				timerForHalfCircle = 1;
			}
		}
		// preAnimTime restarts at zero for every movement type.
		preAnimTime = 0;

	}

	void OnEnable()
	{
		// When InitDotMovement activates an inactive object, this runs before StartPreAnimation,
		// so it uses the previous run's P0, or (-100, -100) the first time.
		dotImage.transform.position = preAnimP0;
	}
}
