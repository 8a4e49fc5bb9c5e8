/*
 * Places a ring at a point given to FixTuppaPoint and blinks it, setting isSpotFixed to true only
 * once the blinking finishes. ResetRing runs on enable: it hides the ring and returns it to
 * ORIGINAL_POS.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Script for ring animation in between innings or in game when the bowler completes the over.
/// </summary>
public class RingManager : MonoBehaviour
{
	/// <summary>
	/// Not read anywhere.
	/// </summary>
	private const int FRAMES_FOR_RING_MOVEMENT = 100;
	public Image ring;
	[HideInInspector]
	public bool isSpotFixed = false;
	Vector3 finalSpotPos;
	[HideInInspector]
	public Vector3 ORIGINAL_POS;
	float offset = 0.0f;
	int counter = 0;

	public static RingManager instance = null;

	/// <summary>
	/// Awake reads the GameManager and BallManager instances, so both must already be assigned.
	/// </summary>
	void Awake ()
	{
		instance = this;
		ORIGINAL_POS = new Vector3 (GameManager.instance.RING_ORIGINAL_X_POS,
		                            BallManager.instance.tuppaLine.rectTransform.position.y,
		                           ring.rectTransform.position.z);
	}

	void Start ()
	{
	}

	void OnEnable ()
	{
		ResetRing ();
	}

	public void ResetRing ()
	{
		ring.enabled = false;
		isSpotFixed = false;
		ring.rectTransform.position = ORIGINAL_POS;
	}

	public void FixTuppaPoint (Vector3 pos)
	{
		ring.enabled = true;
		finalSpotPos = pos;
		isSpotFixed = false;
		counter = 0;
		ring.rectTransform.position = finalSpotPos;

		// Stopping by name first restarts the blink if a new point is fixed mid-animation.
		StopCoroutine ("AnimateRing");
		StartCoroutine ("AnimateRing");
	}


	//blinking animation
	IEnumerator AnimateRing ()
	{
		int counter = 0;
		// counter runs from 0 to 5, giving six 0.2 s blink cycles, about 1.2 s in all.
		while (counter <= 5) {
			ring.enabled = false;
			yield return new WaitForSeconds (0.1f);
			ring.enabled = true;
			yield return new WaitForSeconds (0.1f);
			counter++;
		}

		isSpotFixed = true;
		yield return null;
	}
}
