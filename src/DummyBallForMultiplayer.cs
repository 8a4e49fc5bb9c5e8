using UnityEngine;

public class DummyBallForMultiplayer : MonoBehaviour {

	private const float DEC_FACTOR 			= 0.02f;
	private float CONST_DELTA_TIME 			= 0.0165f;
	private float BALL_VELOCITY_REDUCING_CONST	= 0.165f;


	public enum DummyBallState
	{
		IDLE,
		MOVING
	}

	public DummyBallState ballState;
	
	private float ballSpeed = 1;


	[HideInInspector]
	public Vector3 ballOriginalPos;

	private float moveDownTimer;

	[HideInInspector]
	public Vector3 preAnimP0;
	[HideInInspector]
	public Vector3 preAnimP1;
	[HideInInspector]
	public Vector3 preAnimP2;
	[HideInInspector]
	public Vector3 hitTargetPos;


	private void Awake()
	{
		// The start x is half the play width plus one unit, right of centre; y and z keep the
		// scene's values.
		ballOriginalPos = new Vector3 (((GameManager.instance.HORIZONTAL_SIZE))/2f + 1f   , transform.localPosition.y, transform.localPosition.z);
	}

	public void SetValues(float CONST_DELTA_TIME1, float BALL_VELOCITY_REDUCING_CONST1)
	{
		CONST_DELTA_TIME = CONST_DELTA_TIME1;
		BALL_VELOCITY_REDUCING_CONST = BALL_VELOCITY_REDUCING_CONST1;
	}

	private float i;
	private float j;

	float facIncre = 0.1f; //Factor
	float decFactor = DEC_FACTOR; //Factor
	private Vector3		ballingEndPoint;
	private bool isTuppaDone;


	public void Init()
	{
		i = 0;
		j = 0;
		bounced = false;
		transform.localPosition = ballOriginalPos;
		moveDownTimer = 0;
		ballState = DummyBallState.IDLE;
		isTuppaDone = false;
		ballVelocity = Vector3.zero;
	}

	[HideInInspector]
	public Rigidbody rigidBody;

	[HideInInspector]
	public Vector3 ballVelocity;
	
	[HideInInspector]
	public bool cleanBold;
	
	private int counter;
	
	private float forceInX;
	private float forceInY;
	private bool bounced;
	private float rotationAmount;

	// Update is called once per frame
	void Update () {
		if (GameManager.instance.isGamePaused)
		{
			return;
		}
		
		if (ballState == DummyBallState.IDLE)
		{
			
		}
		else if (ballState == DummyBallState.MOVING)
		{
			// A bounce frame does not move the ball: x speed drops to about two thirds and y
			// reverses at half strength, so (-9, -4) becomes about (-6, 2). bounced blocks a
			// second bounce until Init.
			if (transform.localPosition.y <= -3.5f   && !bounced)
			{	
				ballVelocity.x = ballVelocity.x * 0.6666f;
				ballVelocity.y = -ballVelocity.y/2;
				bounced = true;
			}
			else
			{
				// Scales the step to 60 fps frames: at 30 fps deltaTime is about 2, so each frame
				// moves and slows twice as much.
				float deltaTime = Time.deltaTime/0.01666f;
				transform.Translate(CONST_DELTA_TIME * ballVelocity * deltaTime, Space.World);
				ballVelocity.y -= BALL_VELOCITY_REDUCING_CONST * deltaTime;
			}

			if (transform.localPosition.x < -(GameManager.instance.HORIZONTAL_SIZE/2f + 5f))
			{
				Init ();
			}
		}

	}
}
