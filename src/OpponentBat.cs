/*
 * Decides where the opponent's ball goes when it enters this bat's trigger. The bat-tip direction,
 * measured from bat_VP, goes through GetFinalResultVector. That method keeps the direction if it
 * lies within the wedge between the current shot's two reference directions, and otherwise swaps
 * in a random direction in the XY plane. The normalised result then sets the target and state on
 * OpponentBallManager. currentShot has to be set elsewhere before a hit, since NONE gives a zero
 * direction.
 */
using UnityEngine;

public class OpponentBat : MonoBehaviour {

	private BoxCollider box;
	/// <summary>
	/// Singleton reference, set in Awake; the last instance to wake wins.
	/// </summary>
	public static OpponentBat instance = null;
	public enum ShotType{GROUNDED_SHOT,SHOT_2,SHOT_3,SHOT_4,NONE};
	[HideInInspector]
	public ShotType currentShot;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		
	}



	/// <summary>
	/// Vector3.Angle is unsigned (0 to 180), so a direction is kept when it is no farther from
	/// either edge than the two edges are from each other. For example, with edges 40 degrees
	/// apart, a vector 10 degrees from vector1 and 30 from vector2 is returned unchanged. Integer
	/// Random.Range excludes its upper bound, so -45..-20 gives -45 to -21 degrees. When both tests
	/// fail, the inside-edge branch is taken because it is checked first.
	/// </summary>
	public Vector3 GetFinalResultVector(Vector3 resultVector)
	{
		Vector3 vector1 = Vector3.right;
		Vector3 vector2 = Vector3.right;
		if(currentShot == ShotType.GROUNDED_SHOT)
		{
			vector1 = GameManager.instance.BottomLeftRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;
			vector2 = GameManager.instance.TopRightRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;

			float batSizeAngle = Vector3.Angle(vector1,vector2);

			float angleBetweenResultVectorAndOutsideBat = Vector3.Angle(resultVector,vector1);
			float angleBetweenResultVectorAndInsideBat = Vector3.Angle(resultVector,vector2);

			if(angleBetweenResultVectorAndOutsideBat <= batSizeAngle && angleBetweenResultVectorAndInsideBat <= batSizeAngle)
			{
				return resultVector;
			}
			else if(angleBetweenResultVectorAndInsideBat > batSizeAngle){
				return Quaternion.Euler(0, 0, Random.Range(-45,-20)) * Vector3.right;
			}
			else if(angleBetweenResultVectorAndOutsideBat > batSizeAngle)
			{
				return Quaternion.Euler(0, 0, Random.Range(0,20)) * Vector3.right;
			}
		}
		else if(currentShot == ShotType.SHOT_2)
		{
			vector1 = GameManager.instance.BottomRightRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;
			vector2 = GameManager.instance.TopLeftRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;

			float batSizeAngle = Vector3.Angle(vector1,vector2);

			float angleBetweenResultVectorAndOutsideBat = Vector3.Angle(resultVector,vector1);
			float angleBetweenResultVectorAndInsideBat = Vector3.Angle(resultVector,vector2);

			if(angleBetweenResultVectorAndOutsideBat <= batSizeAngle && angleBetweenResultVectorAndInsideBat <= batSizeAngle)
			{
				return resultVector;
			}
			else if(angleBetweenResultVectorAndInsideBat > batSizeAngle){
				return Quaternion.Euler(0, 0, Random.Range(-20,10)) * Vector3.right;
			}
			else if(angleBetweenResultVectorAndOutsideBat > batSizeAngle)
			{
				return Quaternion.Euler(0, 0, Random.Range(30,60)) * Vector3.right;
			}
		}
		else if(currentShot == ShotType.SHOT_3)
		{
			// SHOT_3 ignores the input direction and always picks 20 to 39 degrees.
			return Quaternion.Euler(0, 0, Random.Range(20,40)) * Vector3.right;
		}
		else if(currentShot == ShotType.SHOT_4)
		{
			// Identity rotation, so the lower edge for SHOT_4 is plain Vector3.right.
			vector1 = Quaternion.Euler(0, 0, 0) * Vector3.right;
			vector2 = GameManager.instance.TopLeftRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;

			float batSizeAngle = Vector3.Angle(vector1,vector2);

			float angleBetweenResultVectorAndOutsideBat = Vector3.Angle(resultVector,vector1);
			float angleBetweenResultVectorAndInsideBat = Vector3.Angle(resultVector,vector2);

			if(angleBetweenResultVectorAndOutsideBat <= batSizeAngle && angleBetweenResultVectorAndInsideBat <= batSizeAngle)
			{
				return resultVector;
			}
			else if(angleBetweenResultVectorAndInsideBat > batSizeAngle){
				return Quaternion.Euler(0, 0, Random.Range(0,40)) * Vector3.right;
			}
			else if(angleBetweenResultVectorAndOutsideBat > batSizeAngle)
			{
				return Quaternion.Euler(0, 0, Random.Range(40,60)) * Vector3.right;
			}
		}

		// Reached only when currentShot is NONE; for the other shots one of the three branches
		// always returns.
		return Vector3.zero;
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.tag.Equals("OpponentBall") && MultiplayerManager.instance.IsPlayingAnyShot())
		{
			// A ball already travelling after a hit must not have its target reset by another
			// trigger contact.
			if(OpponentBallManager.instance.opponentBall.ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT){
				return;
			}
			if(OpponentBallManager.instance.opponentBall.cleanBold){
				return;
			}

			Vector3 resultVector = MultiplayerManager.instance.tip.transform.position - MultiplayerManager.instance.bat_VP.transform.position;
			resultVector = GetFinalResultVector(resultVector);
			resultVector.Normalize ();
			OpponentBallManager.instance.ballHitPos = OpponentBallManager.instance.opponentBall.gameObject.transform.localPosition;

			// The target lies one opponentScreen_HORIZONTAL_SIZE_3D length from the ball's local
			// position along the chosen direction, and z is then pinned to 100. A zero direction
			// from NONE leaves x and y at the hit point.
			OpponentBallManager.instance.ballResultTarget = OpponentBallManager.instance.ballHitPos + resultVector*MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D;
			OpponentBallManager.instance.ballResultTarget = new Vector3 (OpponentBallManager.instance.ballResultTarget.x,OpponentBallManager.instance.ballResultTarget.y,100f);
			// Setting MOVING_AFTER_HIT arms the first guard above for any later trigger contact.
			OpponentBallManager.instance.opponentBall.ballState = OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT;
			OpponentBallManager.instance.opponentBall.trail.SetActive (true);
		}
	}

	void OnCollisionEnter(Collision c)
	{

	}
}
