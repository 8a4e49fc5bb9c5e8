/*
 * Runs a modal panel that pauses the game while shown and offers rewarded-video, share, invite,
 * store and cancel actions. OnEnable sets GameManager's pause flag and OnDisable clears it, so any
 * path that deactivates the gameObject resumes play. Update polls AdMob every frame and shows or
 * hides an indicator according to whether a rewarded video is loaded. Each button handler plays a
 * click sound and logs an analytics event.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UnlockProModePanel : MonoBehaviour
{
    public Text notification;

    public GameObject getCashPanel;

    public GameObject indicator;

    void Start()
    {
    }

    private void OnEnable()
    {
        // Each time the panel opens, it hides the cash sub-panel and any notification left over
        // from an earlier showing.
        getCashPanel.SetActive(false);
        GoogleAnalyticsV4.instance.LogScreen("UnlockProModePanel");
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
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            indicator.SetActive(true);
        } else
        {
            indicator.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivating the panel first triggers OnDisable, which clears the pause flag before the
    /// in-game music starts and the scoreboard overs refresh.
    /// </summary>
    public void UnlockProModeOnWatchingAd()
    {
        GoogleAnalyticsV4.instance.LogEvent("UnlockProModeMenu", "FreeWicketOnWatchingAd", string.Empty, 0);
        gameObject.SetActive(false);
        SoundManager.instance.StopMainMenuMusic();
        SoundManager.instance.PlayInGameMusic();
        ScoreManager.instance.UpdateOversOnScoreboard();
        PlayerPrefs.SetInt("IsProModeLocked", 1);
    }

    /// <summary>
    /// The caller must start this with StartCoroutine; it shows the message, waits 1.5 seconds of
    /// scaled time, then hides the text again.
    /// </summary>
    public IEnumerator ShowNotification(string message)
    {
        notification.enabled = true;
        notification.text = message;
        yield return new WaitForSeconds(1.5f);
        notification.enabled = false;
    }

    #region Button Press Actions

    public void WatchAndEarnPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("UnlockProModeMenu", "Watch&Earn", string.Empty, 0);
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.UNLOCK_PRO_MODE);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "UnlockProMode", string.Empty, 0);
        } else
        {
            // When no video is loaded, the logged event name records whether internet was
            // available, and then a two-second notice is shown.
            if (GeneralManager.instance.IsInternetConnectionAvailable())
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "UnlockProMode", string.Empty, 0);
            } else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "UnlockProMode", string.Empty, 0);
            }
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);
        }
    }

    public void ShareOnFacebook()
    {
        SoundManager.instance.PlayButtonClickSFX();
        string description = "Enjoying this Cricket T20 - Multiplayer Game, come join with me.";
        GeneralManager.instance.ShareOnFacebook(description, false, false, false);
        GoogleAnalyticsV4.instance.LogEvent("UnlockProModeMenu", "ShareFB", string.Empty, 0);
    }

    public void InvitePeople()
    {
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.Invite();
        GoogleAnalyticsV4.instance.LogEvent("UnlockProModeMenu", "InviteFB", string.Empty, 0);
    }

    public void UnlockProModeCancelPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("UnlockProModeMenu", "Cancel", string.Empty, 0);
        // Closing by deactivation runs OnDisable, which unpauses the game.
        gameObject.SetActive(false);
    }

    #endregion Button Press Actions
}
