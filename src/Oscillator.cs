/*
 * Swings a UI dot left and right in a cosine motion; timeCounter grows two radians per second, so
 * one full swing takes about 3.14 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Oscillator : MonoBehaviour {

	private float timeCounter;

	public Image dot;
	private RectTransform currentDotRectTransform;
	private float radius;

	// Use this for initialization
	void Start () {
		currentDotRectTransform = dot.GetComponent<RectTransform> ();
		// Keeps the dot's centre three quarters of its width from each edge. For example, a 1080
		// px screen and an 80 px dot give radius 480, so x spans 60 to 1020.
		radius = Screen.width/2f - (currentDotRectTransform.rect.width/2 + currentDotRectTransform.rect.width/4) ;
	}
	
	// Update is called once per frame
	void Update () {
		timeCounter += (Time.smoothDeltaTime) * 2;
		float x = (Mathf.Cos(timeCounter)*radius);
		currentDotRectTransform.position = new Vector3 (Screen.width/2f - x, currentDotRectTransform.position.y, 0);
	}
}
