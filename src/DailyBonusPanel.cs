using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Daily bonus popup: one cash bonus per day, counted in days since the first claim, for
/// DAILY_BONUS_DAYS days; once they are over the popup closes as soon as it opens.
/// </summary>
public class DailyBonusPanel : MonoBehaviour {

	public const int CASH_REWARD_FOR_DAILY_BONUS = 500;
	public const int DAILY_BONUS_DAYS = 7;

	public Text bonusText;

	void OnEnable(){
		GoogleAnalyticsV4.instance.LogScreen ("DailyBonus");

		if (PlayerPrefs.GetInt ("IS_DAILY_BONUS_LIMIT_OVER", 0) == 1) {
			gameObject.SetActive (false);
		} else if (GetDayNumber () < PlayerPrefs.GetInt ("LAST_BONUS_REWARDED_DAY_NUMBER", 0)) {
			bonusText.text = "Come back tomorrow for your next bonus";
		} else {
			bonusText.text = "Day " + (GetDayNumber () + 1) + " bonus: " + CASH_REWARD_FOR_DAILY_BONUS + " cash";
		}
	}

	/// <summary>
	/// Whole days since the first claim, read the way MainMenuPanel.ShouldDailyBonusShown reads
	/// them; 0 before any claim.
	/// </summary>
	int GetDayNumber(){
		if (!PlayerPrefs.HasKey ("LaunchDateAndTime")) {
			return 0;
		}

		TimeSpan daysPassed = DateTime.Now - Convert.ToDateTime (PlayerPrefs.GetString ("LaunchDateAndTime"));
		return daysPassed.Days;
	}

	/// <summary>
	/// The launch date is stored at midnight, so the next bonus is due on the next calendar day.
	/// </summary>
	public void ClaimPressed(){
		SoundManager.instance.PlayButtonClickSFX ();

		int dayNum = GetDayNumber ();
		if (dayNum < PlayerPrefs.GetInt ("LAST_BONUS_REWARDED_DAY_NUMBER", 0)) {
			gameObject.SetActive (false);
			return;
		}

		if (!PlayerPrefs.HasKey ("LaunchDateAndTime")) {
			PlayerPrefs.SetString ("LaunchDateAndTime", DateTime.Now.Date.ToString ());
		}

		GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + CASH_REWARD_FOR_DAILY_BONUS);
		PlayerPrefs.SetInt ("DAY_NUM", dayNum);
		PlayerPrefs.SetInt ("LAST_BONUS_REWARDED_DAY_NUMBER", dayNum + 1);
		if (dayNum + 1 >= DAILY_BONUS_DAYS) {
			PlayerPrefs.SetInt ("IS_DAILY_BONUS_LIMIT_OVER", 1);
		}

		GameManager.instance.ShowGenericNotification ("Daily bonus of " + CASH_REWARD_FOR_DAILY_BONUS + " cash added", 2f);
		GoogleAnalyticsV4.instance.LogEvent ("DailyBonus", "Claimed", (dayNum + 1).ToString (), 0);

		gameObject.SetActive (false);
	}

	public void ClosePressed(){
		SoundManager.instance.PlayButtonClickSFX ();
		gameObject.SetActive (false);
	}
}
