/*
 * About every two seconds, iTween punches this object's scale by 1.5 on each axis for one second.
 */
using UnityEngine;

public class PunchScale : MonoBehaviour
{
	private const float delay = 1.0f;
	private float elapsedTime;
	Vector3 scaleAmount = new Vector3(1.5f, 1.5f, 1.5f);
	
	private void OnEnable ()
	{
	}

	private void Update ()
	{
		elapsedTime += Time.deltaTime;
		if (elapsedTime > 2.0f) {
			elapsedTime = 0.0f;
			iTween.PunchScale(this.gameObject, scaleAmount, 1);
		}
	}
}
