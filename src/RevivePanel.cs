/*
 * Revive screen. Enabling it pauses the game, and OnDisable unpauses it, so every path that closes
 * the panel resumes play. The player can revive by paying 5000 cash or by watching a rewarded
 * video, or can cancel, which ends the game through DotsManager. Update refreshes the cash label
 * and the ad-ready indicator every frame. A successful revive resets the stumpsToBeDown rotation
 * and swaps menu music for in-game music.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RevivePanel : MonoBehaviour
{
	public Text notification;
	public Text totalLives;
	public GameObject getCashPanel;
	public GameObject indicator;

	void Start ()
	{
	}

	void OnEnable ()
	{
		getCashPanel.SetActive (false);
		GoogleAnalyticsV4.instance.LogScreen ("Revive");
		// PowerUpProgressbar checks this flag, so power-up timers stop while the panel is open.
		GameManager.instance.isGamePaused = true;
		notification.enabled = false;
	}

	void OnDisable ()
	{
		GameManager.instance.isGamePaused = false;
	}
	
	public void OnStoreButtonPressed ()
	{
		getCashPanel.SetActive (true);
	}

	void Update ()
	{
		totalLives.text = GeneralManager.instance.GetTotalCash ().ToString ();
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			indicator.SetActive (true);
		} else {
			indicator.SetActive (false);
		}
	}

	/// <summary>
	/// Revives without a cash check or deduction, otherwise doing the same reset and music swap as
	/// RevivePressed.
	/// </summary>
	public void FreeReviveOnWatchingAd ()
	{
		GoogleAnalyticsV4.instance.LogEvent ("ReviveMenu", "FreeRevive", string.Empty, 0);
		GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		this.gameObject.SetActive (false);
		SoundManager.instance.StopMainMenuMusic ();
		SoundManager.instance.PlayInGameMusic ();
	}

	public void RevivePressed ()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("ReviveMenu", "Revive", string.Empty, 0);
		// The rotation is reset before the cash check, so it happens on both branches.
		GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		// The player needs at least 5000: with 5200 the cash drops to 200, while 4999 shows the
		// notice and the panel stays open.
		if (GeneralManager.instance.GetTotalCash () >= 5000) {
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - 5000);
			this.gameObject.SetActive (false);
			SoundManager.instance.StopMainMenuMusic ();
			SoundManager.instance.PlayInGameMusic ();
		} else {
			StartCoroutine (ShowNotification ("No cash, please earn first"));
		}
	}

	/// <summary>
	/// Shows the message for 1.5 seconds of scaled time; each overlapping call hides the label when
	/// its own wait ends.
	/// </summary>
	public IEnumerator ShowNotification (string message)
	{
		notification.enabled = true;
		notification.text = message;
		yield return new WaitForSeconds (1.5f);
		notification.enabled = false;
	}

	public void WatchAndEarnPressed ()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("ReviveMenu", "Watch&Earn", string.Empty, 0);
		// Shows the video only when one is loaded. Otherwise it logs whether the internet was
		// reachable, shows a generic notice and leaves the panel open.
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.FREE_REVIVE);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "RevivePanelWatchAndEarn", string.Empty, 0);
		} else {
			if(GeneralManager.instance.IsInternetConnectionAvailable())
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "RevivePanelWatchAndEarn", string.Empty, 0);
			else
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "RevivePanelWatchAndEarn", string.Empty, 0);
			
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2.0f);
		}
	}

	public void ShareOnFacebook ()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		string msg = "My total runs are " + PlayerPrefs.GetInt ("TotalRuns", 0).ToString () + ". Beat my score.";
		GeneralManager.instance.ShareOnFacebook (msg, false, false, false);
		GoogleAnalyticsV4.instance.LogEvent ("ReviveMenu", "ShareFB", string.Empty, 0);
	}

	public void InvitePeople ()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GeneralManager.instance.Invite ();
		GoogleAnalyticsV4.instance.LogEvent ("ReviveMenu", "InviteFB", string.Empty, 0);
	}

	public void ReviveCancelPressed ()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("ReviveMenu", "Cancel", string.Empty, 0);
		this.gameObject.SetActive (false);
		// Closing first unpauses the game through OnDisable, and then the game is ended.
		DotsManager.instance.GameOver ();
	}
}
