/*
 * Makes a poster pop up after a short random delay, shake five times either upward or rightward,
 * then hide and deactivate itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ApplausePoster : MonoBehaviour {
		private Image posterImage;
		private Vector3 originalPos;

		void Awake () {
				posterImage = GetComponent<Image>();
				posterImage.enabled = false;
				// The rest position is captured once here, so every shake returns the poster to
				// where it started.
				originalPos = gameObject.transform.localPosition;
		}
	
		// Use this for initialization
		void Start () {
	
		}


		void OnEnable ()
		{
				StartCoroutine (ShowPosterAnim ());
		}

		IEnumerator ShowPosterAnim ()
		{

				//Random delay to show poster so that they do not appear all at once
				float startDelay = UnityEngine.Random.Range (0.1f, 0.6f);
				yield return new WaitForSeconds (startDelay);
				posterImage.enabled = true;

				int count = 0;
				float rand = UnityEngine.Random.Range(1, 1000);
				Vector3 newPos = Vector3.zero;
				// The integer Range gives 1 to 999, so values 1 to 499 shake upward and the rest
				// shake rightward.
				if (rand < 500f)
				{
						newPos = new Vector3(originalPos.x, originalPos.y + 2f, originalPos.z);
				}
				else 
				{
						newPos = new Vector3(originalPos.x + 2f, originalPos.y, originalPos.z);
				}
				// Each pass takes 0.5 seconds, so five passes shake for 2.5 seconds.
				while (count < 5) {

						this.transform.localPosition = newPos;
						yield return new WaitForSeconds (0.25f);
						this.transform.localPosition = originalPos;
						yield return new WaitForSeconds (0.25f);
						count++;
				}
				posterImage.enabled = false;
				gameObject.SetActive (false);
		}

		void OnDisable ()
		{
				posterImage.enabled = false;
		}
	
		// Update is called once per frame
		void Update () {
	
		}
}
