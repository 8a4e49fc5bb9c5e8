/*
 * Shows an offer to keep playing after a wicket. While the panel is active, GameManager's shared
 * isGamePaused flag stays true, and disabling the panel clears it. The player can watch a rewarded
 * video, open the cash panel, share their run total, invite others, or cancel. Cancelling hides
 * the panel and ends the game through DotsManager. Each button logs an analytics event, and Update
 * keeps the cash text and an ad-ready indicator current every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetOneFreeWicketPanel : MonoBehaviour {

    public Text notification;
    public Text totalLives;
    public GameObject getCashPanel;
    public GameObject indicator;


    void Start ()
    {

    }
    /// <summary>
    /// Each opening resets the panel: the cash sub-panel and notification start hidden, and the
    /// game stays paused until OnDisable runs.
    /// </summary>
    void OnEnable()
    {
        getCashPanel.SetActive(false);
        GoogleAnalyticsV4.instance.LogScreen("GetOneFreeWicketPanel");
        GameManager.instance.isGamePaused = true;
        notification.enabled = false;
    }
    void OnDisable()
    {
        GameManager.instance.isGamePaused = false;
    }
    public void OnStoreButtonPressed()
    {
        getCashPanel.SetActive(true);
    }
    void Update()
    {
        // Refreshed every frame so cash bought in the cash panel shows at once; the indicator
        // below follows the rewarded video's loaded state the same way.
        totalLives.text = GeneralManager.instance.GetTotalCash().ToString();

        // Show indicator only while rewarded video loaded
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            indicator.SetActive(true);
        }
        else
        {
            indicator.SetActive(false);
        }
    }
    public void FreeWicketOnWatchingAd()
    {
        GoogleAnalyticsV4.instance.LogEvent("GetOneFreeWicketMenu", "FreeWicketOnWatchingAd", string.Empty, 0);

        // Sets the knocked stumps back to zero rotation and takes one wicket off the challenge
        // count, e.g. 3 down becomes 2. Hiding the panel next fires OnDisable, which unpauses the
        // game before music and scoreboard switch back to play.
        GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        ScoreManager.instance.wicketsDownSinceChallengeStarted --;
        gameObject.SetActive(false);
        SoundManager.instance.StopMainMenuMusic();
        SoundManager.instance.PlayInGameMusic();
        ScoreManager.instance.UpdateOversOnScoreboard();

    }
    /// <summary>
    /// Must be run with StartCoroutine; the message stays visible for 1.5 seconds and is then
    /// hidden.
    /// </summary>
    public IEnumerator ShowNotification(string message)
    {
        notification.enabled = true;
        notification.text = message;
        yield return new WaitForSeconds(1.5f);
        notification.enabled = false;
    }
    public void WatchAndEarnPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("GetOneFreeWicketMenu", "Watch&Earn", string.Empty, 0);

        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.FREE_WICKET);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "GetOneWicketWatch", string.Empty, 0);

        }
        else
        {
            // With no video loaded, analytics records whether the device was online, and the same
            // two-second notice follows in both cases.
            if (GeneralManager.instance.IsInternetConnectionAvailable())
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetOneWicketWatch", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetOneWicketWatch", string.Empty, 0);
            }
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);
        }
    }
    public void ShareOnFacebook()
    {
        SoundManager.instance.PlayButtonClickSFX();

        string score = PlayerPrefs.GetInt("TotalRuns", 0).ToString();
        string message = "My total runs are " + score + ". Beat my score." ;

        GeneralManager.instance.ShareOnFacebook(message, false, false, false);

        GoogleAnalyticsV4.instance.LogEvent("GetOneFreeWicketMenu", "ShareFB", string.Empty, 0);

    }
    public void InvitePeople()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GeneralManager.instance.Invite();

        GoogleAnalyticsV4.instance.LogEvent("GetOneFreeWicketMenu", "InviteFB", string.Empty, 0);

    }
    public void GetOneFreeWicketCancelPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("GetOneFreeWicketMenu", "Cancel", string.Empty, 0);

        // The panel is hidden first so its OnDisable clears the pause flag before GameOver runs.
        gameObject.SetActive(false);
        DotsManager.instance.GameOver();
    }
}
