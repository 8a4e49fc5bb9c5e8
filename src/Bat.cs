/*
 * Turns the bat's contact with the ball into a shot direction. When the trigger fires,
 * MyOnTriggerEnter checks the bat and ball states. It aims from the bat toward its tip and passes
 * that aim through GetFinalResultVector, which keeps it inside a wedge set by the current shot
 * type; with the spring bat it aims straight at the six-run scoreboard instead. It then writes the
 * hit position and a target into BallManager and switches the Ball to MOVING_AFTER_HIT, which
 * Ball.Update follows.
 */
using UnityEngine;

public class Bat : MonoBehaviour {

	private BoxCollider box;
	// Use this for initialization
	void Start () {

	}

    void OnEnable()
    {

	}

    /// <summary>
    /// Each shot type has two boundary directions from the bat. Vector3.Angle is unsigned, so a
    /// direction lies between them in the plane when its angle to each is no larger than the angle
    /// between the two, and such a direction is returned as given. Otherwise the side it strays
    /// past decides the replacement: Vector3.right turned about z by a random integer angle from
    /// that shot's range.
    /// </summary>
    public Vector3 GetFinalResultVector(Vector3 resultVector)
    {
        Vector3 secondVector = Vector3.right;
        Vector3 thirdVector = Vector3.right;

        if (BatsManManager.instance.currentShot == BatsManManager.ShotType.GROUNDED_SHOT)
        {

            secondVector = (GameManager.instance.BottomLeftRunsObject.transform.position - BatsManManager.instance.bat.transform.position);
            thirdVector = (GameManager.instance.TopRightRunsObject.transform.position - BatsManManager.instance.bat.transform.position);
            

            var angleBetweenSecondVectorAndThirdVector = Vector3.Angle(secondVector, thirdVector);

            var angleBetweenResultANdSecondVector = Vector3.Angle(resultVector, secondVector);
            var angleBetweenResultANdThirdVector = Vector3.Angle(resultVector, thirdVector);


            // With boundaries 90 degrees apart, a result 30 and 60 degrees from them passes and is
            // kept.
            if (angleBetweenResultANdSecondVector <= angleBetweenSecondVectorAndThirdVector && angleBetweenResultANdThirdVector <= angleBetweenSecondVectorAndThirdVector)
            {
                return resultVector;
            }


            if (angleBetweenResultANdThirdVector > angleBetweenSecondVectorAndThirdVector)
            {
                // Too far from the top-right boundary: an angle from -45 to -21 degrees, pointing
                // right and downward.
                return Quaternion.Euler(0, 0, Random.Range(-45, -20)) * Vector3.right;                
            }
            else if (angleBetweenResultANdSecondVector > angleBetweenSecondVectorAndThirdVector)
            {
                // Too far from the bottom-left boundary: 0 to 19 degrees, slightly upward.
                return Quaternion.Euler(0, 0, Random.Range(0, 20)) * Vector3.right;                
            }
            

        }
        else if (BatsManManager.instance.currentShot == BatsManManager.ShotType.SHOT_2)
        {
            // SHOT_2 uses the bottom-right and top-left run objects as its boundaries.
            secondVector = (GameManager.instance.BottomRightRunsObject.transform.position - BatsManManager.instance.bat.transform.position);
            thirdVector = (GameManager.instance.TopLeftRunsObject.transform.position - BatsManManager.instance.bat.transform.position);

            var angleBetweenSecondVectorAndThirdVector = Vector3.Angle(secondVector, thirdVector);

            var angleBetweenResultANdSecondVector = Vector3.Angle(resultVector, secondVector);
            var angleBetweenResultANdThirdVector = Vector3.Angle(resultVector, thirdVector);

            if (angleBetweenResultANdSecondVector <= angleBetweenSecondVectorAndThirdVector && angleBetweenResultANdThirdVector <= angleBetweenSecondVectorAndThirdVector)
            {
                return resultVector;
            }


            if (angleBetweenResultANdThirdVector > angleBetweenSecondVectorAndThirdVector)
            {
                return Quaternion.Euler(0, 0, Random.Range(-20, 10)) * Vector3.right;
            }
            else if (angleBetweenResultANdSecondVector > angleBetweenSecondVectorAndThirdVector)
            {
                return Quaternion.Euler(0, 0, Random.Range(30, 60)) * Vector3.right;
            }



        }



        else if (BatsManManager.instance.currentShot == BatsManManager.ShotType.SHOT_3)
        {
            // SHOT_3 and SHOT_4 use plain Vector3.right as the lower boundary and the top-left run
            // object as the upper one, and differ only in their replacement ranges.
            secondVector = (Quaternion.Euler(0, 0, 0) * Vector3.right);
            thirdVector = (GameManager.instance.TopLeftRunsObject.transform.position - BatsManManager.instance.bat.transform.position);

            var angleBetweenSecondVectorAndThirdVector = Vector3.Angle(secondVector, thirdVector);

            var angleBetweenResultANdSecondVector = Vector3.Angle(resultVector, secondVector);
            var angleBetweenResultANdThirdVector = Vector3.Angle(resultVector, thirdVector);

            if (angleBetweenResultANdSecondVector <= angleBetweenSecondVectorAndThirdVector && angleBetweenResultANdThirdVector <= angleBetweenSecondVectorAndThirdVector)
            {
                return resultVector;
            }


            if (angleBetweenResultANdThirdVector > angleBetweenSecondVectorAndThirdVector)
            {
                return Quaternion.Euler(0, 0, Random.Range(0, 20)) * Vector3.right;
            }
            else if (angleBetweenResultANdSecondVector > angleBetweenSecondVectorAndThirdVector)
            {
                return Quaternion.Euler(0, 0, Random.Range(40,60)) * Vector3.right;
            }

        }

        else if (BatsManManager.instance.currentShot == BatsManManager.ShotType.SHOT_4)
        {
            secondVector = (Quaternion.Euler(0, 0, 0) * Vector3.right);
            thirdVector = (GameManager.instance.TopLeftRunsObject.transform.position - BatsManManager.instance.bat.transform.position);

            var angleBetweenSecondVectorAndThirdVector = Vector3.Angle(secondVector, thirdVector);

            var angleBetweenResultANdSecondVector = Vector3.Angle(resultVector, secondVector);
            var angleBetweenResultANdThirdVector = Vector3.Angle(resultVector, thirdVector);

            if (angleBetweenResultANdSecondVector <= angleBetweenSecondVectorAndThirdVector && angleBetweenResultANdThirdVector <= angleBetweenSecondVectorAndThirdVector)
            {
                return resultVector;
            }


            if (angleBetweenResultANdThirdVector > angleBetweenSecondVectorAndThirdVector)
            {
                return Quaternion.Euler(0, 0, Random.Range(0, 40)) * Vector3.right;
            }
            else if (angleBetweenResultANdSecondVector > angleBetweenSecondVectorAndThirdVector)
            {
                return Quaternion.Euler(0, 0, Random.Range(40, 60)) * Vector3.right;
            }
        }
        
        // Reached only when currentShot is none of the four types, since a failed wedge test
        // always satisfies one of the two checks that follow it.
        return Vector3.zero;
    }

    public void MyOnTriggerEnter(Collider c)
    {
        if (c.name.Equals("Ball"))
        {
            // The hit counts only while the bat is in HIT with a non-idle animation.
            if (BatsManManager.instance.batState == BatsManManager.BatState.HIT && !BatsManManager.instance.GetCurrentAnimationIdle())
            {


                // Each of the four shot timing values has its own limit, and any one above its
                // limit discards the contact.
                if(BatsManManager.instance.GetShot1Time() > 0.65f)
                {
                    return;
                }

                if (BatsManManager.instance.GetShot2Time() > 0.5f)
                {
                    return;
                }


                if (BatsManManager.instance.GetShot3Time() > 0.6f)
                {
                    return;
                }

                if (BatsManManager.instance.GetShot4Time() > 0.5f)
                {
                    return;
                }
                // A ball already hit, or already out, ignores the bat, so one delivery is struck
                // at most once.
                if (BallManager.instance.currentBallLeft.ballState == BallManager.BallState.MOVING_AFTER_HIT)
                {
                    return;
                }

                if (BallManager.instance.currentBallLeft.cleanBold)
                {
                    return;
                }

                SoundManager.instance.PlayRandomBatHitSFX();

                Vector3 resultVector;

                if (GameManager.instance.isSpringBatActive)

                {
                    // The spring bat aims straight at the six-run scoreboard, skipping the wedge
                    // correction.
                    resultVector = (GameManager.instance.ScoreBoard_6Runs.transform.position - BatsManManager.instance.bat.transform.position);
                }
                else
                {
                    resultVector = (BatsManManager.instance.batTip.transform.position - BatsManManager.instance.bat.transform.position);
                    resultVector = GetFinalResultVector(resultVector);
                }

                // A zero vector from GetFinalResultVector stays zero after Normalize, which leaves
                // the target at the hit point.
                resultVector.Normalize();

                BallManager.instance.ballHitPos = BallManager.instance.currentBallLeft.gameObject.transform.localPosition;
                // The target lies one HORIZONTAL_SIZE along the shot direction from the hit point,
                // and its z is then set to 100 whatever the direction.
                BallManager.instance.ballResultTarget = (BallManager.instance.ballHitPos + resultVector * GameManager.instance.HORIZONTAL_SIZE);
                BallManager.instance.ballResultTarget = new Vector3(BallManager.instance.ballResultTarget.x, BallManager.instance.ballResultTarget.y, 100);

                BallManager.instance.currentBallLeft.ballState = BallManager.BallState.MOVING_AFTER_HIT;

                // The trail shows for the hit and is switched off again by Ball.Init.
                BallManager.instance.currentBallLeft.trail.SetActive(true);

            }

        }
    }

    void OnTriggerEnter(Collider c)
    {
        // Engine trigger events are routed through MyOnTriggerEnter, which is public and can also
        // be called directly.
        MyOnTriggerEnter(c);
    }

    void OnCollisionEnter(Collision c)
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
