/*
 * Loops an iTween effect on its object while it is active, starting after delay seconds. The
 * effect is either a downward position punch every 1.1 s, or, when only punchScale is set, a
 * z-axis shake every 2.4 s. Enabling the object starts the loop and disabling it stops the loop.
 */
using UnityEngine;
using System.Collections;

public class MyGameAnimation : MonoBehaviour {

	public bool punchPosition;
	public bool punchScale;
	public float delay;

	// Use this for initialization
	void Start () {
	}

	void OnEnable () 
	{
		StartCoroutine("Animate");
	}

	void OnDisable () 
	{
		StopCoroutine("Animate");
	}

	/// <summary>
	/// punchPosition wins when both flags are set; with neither set, the loop only yields each
	/// frame.
	/// </summary>
	IEnumerator Animate()
	{
		yield return new WaitForSeconds(delay);
		while (gameObject.activeSelf) 
		{
			if (punchPosition) 
			{
				iTween.PunchPosition(gameObject,iTween.Hash("y",-0.6f,"time",1));
				yield return new WaitForSeconds(1.1f);
			} else if (punchScale)
			{
				iTween.ShakeRotation(gameObject,new Vector3(0.0f,0.0f,5.0f),1);
				yield return new WaitForSeconds(1.3f);
				yield return new WaitForSeconds(1.1f);
			}
			yield return null;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
