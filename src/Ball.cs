/*
 * Drives one bowled ball as a state machine stepped in Update. Init prepares a delivery and sets
 * PRE_ANIM. PRE_ANIM starts CalculatePitchPoint, which runs the same flight on BallManager's test
 * ball and passes the landing point to RingManager. CIRCULAR_PROGRESS holds the ball at its start
 * until the ring spot is fixed and the counter passes 50, and then ShootBall begins the MOVING
 * flight with one bounce. A bat hit switches it to MOVING_AFTER_HIT, a straight glide to a target.
 * A missed ball leaving on the left, or a hit ball leaving the field, leads back to Init, while a
 * stump trigger calls UserOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {

    // All constants
    private float ballSpeed = 1.0f; 
    /// <summary>
    /// Distance scale applied to ballVelocity per simulated step. Init rescales it to 0.0165 times
    /// the ball speed, so with a speed of 1.15 each step moves 0.018975 times the velocity.
    /// </summary>
    private float CONST_DELTA_TIME = 0.0165f;
    /// <summary>
    /// Amount taken off the vertical velocity per step, acting as gravity. Init keeps it at ten
    /// times CONST_DELTA_TIME, which is 0.165 times the ball speed.
    /// </summary>
    private float BALL_VELOCITY_REDUCING_CONST = 0.165f;

    private float facIncre = 0.1f;

    [HideInInspector]
    public const float MOVE_DOWN_TIME_LENGTH = 5f;
    private const float DEC_FACTOR = 0.02f;

    public BallManager.BallState ballState;

    [HideInInspector]
    public Vector3 ballOriginalPos;

    public bool ShouldDetectCollisionWithStump;

    private float moveDownTimer;

    [HideInInspector]
    public Vector3 preAnimP0,preAnimP1,preAnimP2;

    [HideInInspector]
    public Vector3 hitTargetPos;

    private float preAnimTime;

	/// <summary>
	/// i and j hold Lerp progress. Init zeroes both, and j grows by Time.deltaTime / 0.75 during
	/// MOVING_AFTER_HIT.
	/// </summary>
	private float i=0, j = 0;

    [HideInInspector]
    public float deltaYPos;

	private BoxCollider box;

    private Vector3 ballingEndPoint;

	private bool isTuppaDone;

    public GameObject trail;

    [HideInInspector]
    public Rigidbody rigidBody;

    private float decFactor = DEC_FACTOR;

    private Vector3 ballVelocity;

    [HideInInspector]
    public bool cleanBold;

    /// <summary>
    /// Nineteen vertical start velocities used instead of Random.Range when real-time multiplayer
    /// is on. GetRandomValue picks one by the session ball count.
    /// </summary>
    private float[] randomValues = { -4.5f, -3.5f, -3.0f, -2.5f, -2.0f, -1.5f, -1.0f, -0.5f, -4.0f,-3.2f, -2.1f, -4.1f, -4.6f, -3.8f, -2.0f, -2.9f, -3.7f, -3.2f, -4.1f};
    
    /// <summary>
    /// Gate for shooting: Update shoots once this exceeds 50, which IncrementCounter causes by
    /// setting it to 55 one second after it starts.
    /// </summary>
    private int counter;

    private Vector3 bowlingPart1_P0, bowlingPart1_P1, bowlingPart1_P2;
    private Vector3 bowlingPart2_P0, bowlingPart2_P1, bowlingPart2_P2;

	private float forceInX, forceInY;


    /// <summary>
    /// Limits the MOVING flight to a single bounce. ShootBall clears it.
    /// </summary>
    private bool bounced;

    /// <summary>
    /// Degrees added about the z axis each frame while moving. ShootBall picks an integer from 5 to
    /// 29.
    /// </summary>
    private float rotationAmount;

    /// <summary>
    /// Stops Update from starting IncrementCounter again on every CIRCULAR_PROGRESS frame. It is
    /// reset in PRE_ANIM and in ShootBall.
    /// </summary>
    private bool isIncrementCounterRoutineStarted;

	void Awake()
	{
        // The start point lies one unit past half of HORIZONTAL_SIZE, the x bound Update uses for
        // the right edge, and keeps the scene's y and z. BallManager.Start copies it into
        // preAnimP2, so it must be set here in Awake.
        ballOriginalPos = new Vector3((GameManager.instance.HORIZONTAL_SIZE / 2) + 1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
	}

    /// <summary>
    /// Marks the delivery as out. cleanBold then blocks both a second stump trigger and a bat hit
    /// until Init clears it.
    /// </summary>
    public void UserOut(){

        cleanBold = true;

        SoundManager.instance.PlayOutSound();

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {

            GameManager.instance.ShowIngameNotification("New Batsman", 1f);

            // Send this message to other player
            if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                // Real-time opponents receive a two-byte OPPONENT_RUNS message whose second byte
                // is zero.
                byte[] dataToBeSent = new byte[2];
                dataToBeSent[0] = (byte)Constants.DATA_TYPE.OPPONENT_RUNS;
                dataToBeSent[1] = 0;    // Dummy value just to fill up size

                MultiplayerManager.instance.SendData(dataToBeSent);
            }

            
        }
        else
        {
            // Outside multiplayer the revive offer appears one second later.
            StartCoroutine(ShowReviveOnCleanBold());
        }

        
    }


    void OnTriggerEnter(Collider c)
    {
        // Only a live delivery counts: detection must be switched on, the other collider must be
        // named Stump, and the ball must be neither out already nor hit.
        if (ShouldDetectCollisionWithStump && c.gameObject.name.Equals("Stump") && !cleanBold & ballState != BallManager.BallState.MOVING_AFTER_HIT)
        {

            SoundManager.instance.PlayStumpSFX();

            StartCoroutine(ShowStumpAnim());

            UserOut();

        }
    }

    IEnumerator ShowStumpAnim()
    {

        int angle = 0;

        // Tips the stumps in 10 degree steps every 0.025 seconds, so nine steps reach 90 degrees
        // after about 0.225 seconds. Init sets the rotation back to zero.
        while (angle < 90)
        {

            yield return new WaitForSeconds(0.025f);

            angle += 10;

            GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler(new Vector3(0,0,angle));


        }

         
    }

    IEnumerator ShowReviveOnCleanBold()
    {
        yield return new WaitForSeconds(1f);

        DotsManager.instance.ShowRevive();
    }

    void OnCollisionEnter(Collision c)
    {
    }

    // This method will be called to re initialize a particular ball
    public void Init()
    {

        // The session ends once the ball count reaches overs times six, checked before the count
        // is raised. With two overs, the thirteenth call sees 12 and stops the ball instead of
        // bowling.
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER &&
            ScoreManager.instance.numOfBallPlayedinSession >= MultiplayerManager.instance.numOfOversTobePlayed * 6)
        {
            StartCoroutine(EndMultiplayerMode());
            return;
        }

        GameManager.instance.RepositionWicketPoint();

        //Update the ScoreBoard
        ScoreManager.instance.UpdateOversOnScoreboard();

		i = 0f;
        j = 0f;

        cleanBold = false;

        BallManager.instance.isRunsUpdatedForCurrentBall = false;

        trail.SetActive(false);

        GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        // A new over starts when the count, not yet incremented, is a multiple of six. So the very
        // first ball, at count 0, also picks a bowling type and raises numOfOvers.
        if (ScoreManager.instance.numOfBallPlayedinSession % 6 == 0)
        {
            BallManager.instance.numOfOvers++;
            BallManager.instance.bowlingType = BallManager.instance.GetNewBowlingType();

            GameManager.instance.ShowIngameNotification("Next Over - '" + BallManager.instance.GetBowlingTypeText(BallManager.instance.bowlingType) + "'", 2f);

        }

        ScoreManager.instance.numOfBallPlayedinSession++;

        preAnimTime = 0f;
        moveDownTimer = 0f;

        ballState = BallManager.BallState.PRE_ANIM;

        // A display speed of 100, for example, is remapped by BallManager to 1.15. Both step
        // constants scale by that factor, so a faster type moves farther and loses more height per
        // step.
        float ballDisplaySpeed = BallManager.instance.GetBowlingSpeed(BallManager.instance.bowlingType);

        ballSpeed = BallManager.instance.GetActualBallSpeed(ballDisplaySpeed);

        CONST_DELTA_TIME = 0.0165f * ballSpeed;
        BALL_VELOCITY_REDUCING_CONST = 0.165f * ballSpeed;

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            BallManager.instance.dummyBallForMultiplayer.SetValues(CONST_DELTA_TIME, BALL_VELOCITY_REDUCING_CONST);
        }

        BallManager.instance.isScoringDone = false;

		if (RingManager.instance != null) {
			RingManager.instance.ResetRing();
		}

        isTuppaDone = false;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
    }

    float GetRandomValue()
    {

       // The index is the session ball count modulo 19, so ball count 20 gives index 1 and the
       // value -3.5.
       int id = Mathf.Abs(ScoreManager.instance.numOfBallPlayedinSession % randomValues.Length);

        return randomValues[id];


    }

    IEnumerator CalculatePitchPoint()
    {
        // The horizontal gap from the ball's start to the batsman sets the x speed: a gap of 37
        // gives -31, and a gap of 18.5 gives -15.5.
        float posDiff = ballOriginalPos.x - BatsManManager.instance.batsman.transform.localPosition.x;

        if (!MultiplayerManager.instance.isRealTimeMultiplayerOn)
        {

            // Single player draws an integer y from -5 to -1.
            ballVelocity = new Vector3((posDiff / 37f) * -31f,
                                       Random.Range(-5, 0), 0f);


        }
        else
        {

            ballVelocity = new Vector3((posDiff / 37f) * -31f,
                                       GetRandomValue(), 0f);

        }

        // The opponent ball receives the same start velocity.
        OpponentBallManager.instance.opponentBall.ballVelocity = ballVelocity;

        yield return null;
        yield return null;
        yield return null;

        Vector3 velocity = ballVelocity;

        int count = 0;

        BallManager.instance.testBall.SetActive(true);

        BallManager.instance.testBall.transform.localPosition = ballOriginalPos;

        // Steps the test ball with the fixed per-step constants until it falls to -3.5, the height
        // at which the live flight bounces, or until 1000 steps have run.
        while (BallManager.instance.testBall.transform.localPosition.y > -3.5f && count < 1000)
        {
            BallManager.instance.testBall.transform.Translate(CONST_DELTA_TIME * velocity );

            velocity.y -= BALL_VELOCITY_REDUCING_CONST;

            count++;

        }



        // The last step can overshoot below -3.5, so y is snapped to the bounce height before
        // RingManager receives the point.
        BallManager.instance.testBall.transform.localPosition = new Vector3(BallManager.instance.testBall.transform.localPosition.x, -3.5f,
                                                                            BallManager.instance.testBall.transform.localPosition.z);

        RingManager.instance.FixTuppaPoint(BallManager.instance.testBall.transform.localPosition);

        BallManager.instance.testBall.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Starts with counter at 0 and after one second lifts it past Update's threshold of 50.
    /// </summary>
    IEnumerator IncrementCounter()
    {
        counter = 0;
        isIncrementCounterRoutineStarted = true;
        yield return new WaitForSeconds(1f);
        counter = 55;
    }

    IEnumerator GotoCircularState()
    {

        yield return new WaitForSeconds(2f);

        ballState = BallManager.BallState.CIRCULAR_PROGRESS;


    }

    // Update is called once per frame
    void Update()
    {

		// While paused no state advances and the ball does not move.
		if (GameManager.instance.isGamePaused) {
			return;
		}

        if (ballState == BallManager.BallState.PRE_ANIM)
        {

            // PRE_ANIM lasts one frame: the next frame already runs CIRCULAR_PROGRESS while
            // CalculatePitchPoint is still in progress.
            isIncrementCounterRoutineStarted = false;

            ballState = BallManager.BallState.CIRCULAR_PROGRESS;

            BallManager.instance.isScoringDone = false;

            BatsManManager.instance.ResetBat();

            StartCoroutine(CalculatePitchPoint());

            counter = 0;

            return;

        }
        else if (ballState == BallManager.BallState.CIRCULAR_PROGRESS)
        {

            if (RingManager.instance.isSpotFixed && !isIncrementCounterRoutineStarted)
            {

                StartCoroutine(IncrementCounter());
            }

            // The ball is pinned to its start every frame until it is shot.
            gameObject.transform.localPosition = ballOriginalPos;

            if (counter > 50)
            {

                // This block shoukd be common for single player and multiplayer modes
                // State update
                if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
                {

                    // With real-time play on, a guest never shoots from this branch; only the
                    // host's path below launches the ball.
                    if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
                    {

                        // Only host should decide when to shoot the ball
                        if (MultiplayerManager.instance.currentMultiplayerRole == RealTimeStatics.ROLE_HOST)
                        {
                            // Only master will send the following message:
                            // "SHOOT THE BALL!"
                            byte[] dataToBeSent = new byte[1];
                            dataToBeSent[0] = (byte)Constants.DATA_TYPE.OPPONENT_LAUNCH_BALL;

                            MultiplayerManager.instance.SendData(dataToBeSent);

                            // The host sender has to also shoot the ball
                            ShootBall();
                            

                        }

                    }
                    else
                    {
                        // Multiplayer without a real-time connection shoots locally, like single
                        // player.
                        ShootBall();
                    }

                }
                else
                {
                    ShootBall();
                }

            }

        }
        else if (ballState == BallManager.BallState.MOVING)
        {
            // On first reaching -3.5 the ball bounces: x keeps two thirds and y flips upward at
            // half its size, so a y of -10 becomes 5. This frame skips the move.
            if (transform.localPosition.y <= -3.5f && !bounced)
            {

                // Loss of energy at each bounce
                ballVelocity.x = ballVelocity.x * 0.6666f;
                ballVelocity.y = -ballVelocity.y / 2.0f;
                bounced = true;

                SoundManager.instance.PlayBallBounceSFX();

            } 
            else
            {


                // Movement is scaled to frame time. At 0.01666 seconds per frame the factor is 1
                // and each frame equals one step of the CalculatePitchPoint simulation; at 30
                // frames per second it is about 2.
                float deltaTime = Time.deltaTime / 0.01666f;

                transform.Translate(CONST_DELTA_TIME * ballVelocity * deltaTime, Space.World);

                ballVelocity.y -= BALL_VELOCITY_REDUCING_CONST * deltaTime;

            }

            gameObject.transform.Rotate(Vector3.forward * rotationAmount);

			// Continous Play
			if(transform.localPosition.x<-(GameManager.instance.HORIZONTAL_SIZE/2+5)) {                
                // A ball that passes five units beyond the left bound was not hit, and the next
                // delivery starts at once.
                MissionManager.instance.isThisFirstBall = false;
				Init();
			}


        }
        else if (ballState == BallManager.BallState.IDLE)
        {
            return;
        }
        else if (ballState == BallManager.BallState.MOVING_AFTER_HIT)        
        {

             gameObject.transform.Rotate(Vector3.forward * rotationAmount);

            // j reaches 1 after 0.75 seconds, where Vector3.Lerp stops at ballResultTarget.
            j += Time.deltaTime * 1 / 0.75f;

            transform.localPosition = Vector3.Lerp(BallManager.instance.ballHitPos, 
                                                   BallManager.instance.ballResultTarget,
                                                   j);

            // Once the ball passes the right, top or bottom bound, it is set half a unit beyond
            // that edge. Past the left miss bound it stays where it is. Either way
            // GetReadyForNextBall starts.
            if (gameObject.transform.localPosition.x > GameManager.instance.HORIZONTAL_SIZE / 2 ||
                gameObject.transform.localPosition.y < -GameManager.instance.VERTICAL_SIZE / 2 ||
                gameObject.transform.localPosition.y > GameManager.instance.VERTICAL_SIZE / 2 ||
                transform.localPosition.x < -(GameManager.instance.HORIZONTAL_SIZE / 2 + 5) 

               )
            {
                if (transform.localPosition.x > GameManager.instance.HORIZONTAL_SIZE / 2)
                {
                    transform.localPosition = new Vector3(GameManager.instance.HORIZONTAL_SIZE / 2 + 0.5f,
                                                          transform.localPosition.y,
                                                          transform.localPosition.z);
                }
                else if (transform.localPosition.y < -GameManager.instance.VERTICAL_SIZE / 2)
                {
                    transform.localPosition = new Vector3( transform.localPosition.x ,
                                                          -GameManager.instance.VERTICAL_SIZE / 2 - 0.5f,
                                                          transform.localPosition.z);
                }
                else if (transform.localPosition.y > GameManager.instance.VERTICAL_SIZE / 2)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x ,
                                                          GameManager.instance.VERTICAL_SIZE / 2 + 0.5f,
                                                          transform.localPosition.z);
                }


                // GetReadyForNextBall switches to IDLE at once, so this branch does not run again
                // and start a second coroutine.
                StartCoroutine(GetReadyForNextBall());



            }

        }



        
    }

    public void ShootBall(){

        isIncrementCounterRoutineStarted = false;

        float diff;

        // The end point mirrors the ball's start about the ring: x = 2 × ring x − start x. A start
        // at 10 and a ring at 4 give -2.
        diff = ballOriginalPos.x - RingManager.instance.ring.rectTransform.position.x;

        float actualYDiffVal = ballOriginalPos.y;

        // A ring right of its original spot lowers the end height at random, by up to 2 units.
        if (RingManager.instance.ring.rectTransform.position.x > RingManager.instance.ORIGINAL_POS.x)
        {

            actualYDiffVal = Random.Range(ballOriginalPos.y - 2f, ballOriginalPos.y);
        }

        ballingEndPoint = new Vector3(RingManager.instance.ring.rectTransform.position.x - diff,
                                      actualYDiffVal, ballOriginalPos.z);

        ballState = BallManager.BallState.MOVING;

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            BallManager.instance.dummyBallForMultiplayer.ballState = DummyBallForMultiplayer.DummyBallState.MOVING;
        }

        OpponentBallManager.instance.opponentBall.ballState = OpponentBallManager.OpponentBallState.MOVING;


        // Clearing counter and the routine flag makes the next CIRCULAR_PROGRESS wait for a fresh
        // IncrementCounter.
        counter = 0;

        rotationAmount = Random.Range(5, 30);
        bounced = false;

        // The dummy ball starts from this ball's position with the velocity that
        // CalculatePitchPoint set.
        BallManager.instance.dummyBallForMultiplayer.gameObject.transform.localPosition = this.gameObject.transform.localPosition;

        BallManager.instance.dummyBallForMultiplayer.ballVelocity = ballVelocity;

    }

	IEnumerator EndMultiplayerMode()
    {
        // Makes the ball stop, this is required, other wise based on some situation
        // the ads might not load even after a lot of tries.
        ballState = BallManager.BallState.IDLE;

        yield return new WaitForSeconds(1.5f);

        DotsManager.instance.GameOver();
    }

    IEnumerator GetReadyForNextBall()
    {
        int i = 0;

        ballState = BallManager.BallState.IDLE;

        while(!BallManager.instance.isRunsUpdatedForCurrentBall && i < 100)
        {
            i++;
            yield return null;
        }
         

        // The loop ends either with the flag set or with i at 100, which passes i > 90, so Init
        // follows in both cases.
        if (BallManager.instance.isRunsUpdatedForCurrentBall || i > 90)
        {
            // Continue
            ballState = BallManager.BallState.PRE_ANIM;

            MissionManager.instance.isThisFirstBall = false;

            Init();
        }

        yield return null;
    }

}
