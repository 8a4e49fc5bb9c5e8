/*
 * Button handlers for the rating prompt: both close the panel, log an analytics event and play a
 * click sound, and only the rate-now path calls GeneralManager.RateUsNow.
 */
using UnityEngine;

public class RateUsPopUpPanel : MonoBehaviour
{
	void Start ()
	{
	}

	public void RateUsNowPressed ()
	{
		GeneralManager.instance.RateUsNow ();
		this.gameObject.SetActive (false);
		PlayerPrefs.SetInt ("RatingDone", 1); //do not prompt for rating again
		GoogleAnalyticsV4.instance.LogEvent ("RateUsScreen", "RateNowPressed", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void RateUsLaterPressed ()
	{
		this.gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("RateUsScreen", "RateLaterPressed", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	void Update ()
	{
	}
}
