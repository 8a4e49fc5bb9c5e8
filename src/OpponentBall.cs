/*
 * Moves the ball in the opponent view after a hit and knocks the stumps on a bowled ball. Init
 * returns the ball to its start position past the right edge of the play area and clears the
 * per-delivery flags. Update glides the ball from OpponentBallManager's hit position to its result
 * target and calls Init once the ball leaves the opponent view's bounds, using the sizes that
 * MultiplayerManager computes.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpponentBall : MonoBehaviour {

	public OpponentBallManager.OpponentBallState ballState;

	[HideInInspector]
	public const float MOVE_DOWN_TIME_LENGTH = 5f;
	
	private const float DEC_FACTOR = 0.02f;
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
	
	private float preAnimTime;
	[HideInInspector]
	public float deltaYPos;
	private float i;
	private float j;
	private BoxCollider box;
	private Vector3 ballingEndPoint;
	private float ballSpeed = 1f;
	private bool isTuppaDone;
	public GameObject trail;
	[HideInInspector]
	public Rigidbody rigidBody;
	
	
	[HideInInspector]
	public bool cleanBold;
	
	public Vector3 ballVelocity;
	private float CONST_DELTA_TIME = 0.0165f;
	private float BALL_VELOCITY_REDUCING_CONST = 0.165f;
	private float facIncre = 0.1f;
	
	
	int counter;
	private Vector3 bowlingPart1_P0;
	
	private Vector3 bowlingPart1_P1;
	private Vector3 bowlingPart1_P2;

	
	private Vector3 bowlingPart2_P0;

	private Vector3 bowlingPart2_P1;
	private Vector3 bowlingPart2_P2;

	float forceInX;
	float forceInY;
	
	private float decFactor = DEC_FACTOR;

	private bool bounced;

	private float rotationAmount;

	void Awake () 
	{
		// The start x is HORIZONTAL_SIZE/2 + 1, one unit beyond the right edge of the play area; y
		// and z are kept from the scene.
		ballOriginalPos = new Vector3 (GameManager.instance.HORIZONTAL_SIZE/2 + 1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
	}

	void OnTriggerEnter (Collider c) 
	{
		// cleanBold stops a second stump hit in the same delivery from restarting the fall, and
		// Init clears it.
		if (c.gameObject.name.Equals ("Stump") && !cleanBold && ballState != OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT) 
		{
			cleanBold = true;
			StartCoroutine(ShowStumpAnim());			
		}
	}

	IEnumerator ShowStumpAnim()
	{
		// Turns the stumps 10 degrees every 0.025 s until they reach 90, which takes nine steps
		// and about 0.225 s.
		int angle = 0;
		while(angle<90)
		{
			yield return new WaitForSeconds(0.025f);
			angle+=10;
			GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,angle));
		}
	}
	
	void OnCollisionEnter (Collision c) 
	{
	}
	
	public void Init () 
	{
		i = 0;
		j = 0;
		cleanBold = false;
		ballState = OpponentBallManager.OpponentBallState.IDLE;
		trail.SetActive(false);
		preAnimTime = 0;
		moveDownTimer = 0;
		isTuppaDone = false;
		gameObject.transform.localPosition = ballOriginalPos;
		counter = 0;
		bounced = false;
	}

	void Update () 
	{
		if (GameManager.instance.isGamePaused) 
		{
			return;
		}
		if (ballState == OpponentBallManager.OpponentBallState.MOVING) 
		{	
			
		} else if (ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT) 
		{
			// j rises by 2 per second, so the move takes 0.5 s. Lerp clamps j at 1, so a target
			// inside the view leaves the ball resting there.
			j += Time.deltaTime * 1f/0.5f;
			transform.localPosition = Vector3.Lerp(OpponentBallManager.instance.ballHitPos,OpponentBallManager.instance.ballResultTarget , j);
			
			// Crossing any side of the view, centred on opponentGameScreenPos with the 3D sizes as
			// width and height, resets the ball.
			if (base.transform.localPosition.x > MultiplayerManager.instance.opponentGameScreenPos.x + MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D / 2 || 
			    base.transform.localPosition.y < MultiplayerManager.instance.opponentGameScreenPos.y - MultiplayerManager.instance.opponentScreen_VERTICAL_SIZE_3D / 2 || 
			    base.transform.localPosition.y > MultiplayerManager.instance.opponentScreen_VERTICAL_SIZE_3D/2 + MultiplayerManager.instance.opponentGameScreenPos.y || 
			    base.transform.localPosition.x < MultiplayerManager.instance.opponentGameScreenPos.x - MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D / 2) 
			{
				Init ();
			}
		}
	}
}
