/*
 * Drives the mission display panel: each time it is enabled, it asks MissionManager to choose or
 * restore the active mission and then shows its number and description. From here the player can
 * continue to loading, go back to mode selection, or skip the mission. SkipMission pays 250 cash
 * and calls ChangeMission directly, and UpdateMission calls ChangeMission and logs a skip by
 * video. Either way a new mission is drawn without changing the mission number.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionScreenPanel : MonoBehaviour {

    public GameObject loadingPanel;
    public GameObject gameModeSelectionPanel;
    public Text missionDesText;
    public Text missionTitleText;
    public Text totalCashText;
    public GameObject indicator;
    /// <summary>
    /// Frame count that Update uses to throttle the cash text refresh.
    /// </summary>
    int counter;

    public static MissionScreenPanel instance = null;

    void Awake()
    {
       instance = this;
    }

    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("Mission Display Panel");

        // Must run before the texts below, which read the activeMission it sets.
        MissionManager.instance.UpdateNextMission();

        // The mission number is shown against a fixed total of 1000.
        missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber().ToString() + "/" + "1000" ;
        missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();
        totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
    }

    public void MissionScreenContinuePressed () {
        loadingPanel.SetActive(true);
        gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("MissionDisplayPanel", "Continue", string.Empty, 0);
    }

    public void MissionScreenBackPressed () {
        gameModeSelectionPanel.SetActive(true);
        gameObject.SetActive(false);        
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("MissionDisplayPanel", "Back", string.Empty, 0);

    }

    public void UpdateMission()
    {
        MissionManager.instance.ChangeMission();

        missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber().ToString() + "/" + "1000" ;
        missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();

        GameManager.instance.ShowGenericNotification("Mission updated", 2f);

        GoogleAnalyticsV4.instance.LogEvent("MissionSkipOptions", "SkippedByWatchingVideo", string.Empty, 0);
    }

    public void SkipMissionByVideo()
    {
        GoogleAnalyticsV4.instance.LogEvent("MissionDisplayPanel", "SkipBydVideoPressed", string.Empty, 0);
        
        // The video is shown only when one is loaded. Otherwise the player gets a notice, and a
        // different event is logged depending on whether an internet connection is reported.
        if (AdMob.instance.IsRewardedVideoLoaded()) {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.SKIP_MISSION);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "MissionSkip", string.Empty, 0);
        } else 
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);
            
            if (GeneralManager.instance.IsInternetConnectionAvailable()) {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "MissionSkip", string.Empty, 0);
            } else {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "MissionSkip", string.Empty, 0);
            }
        }
    }

    public void SkipMission()
    {
        GoogleAnalyticsV4.instance.LogEvent("MissionDisplayPanel", "SkipByCashPressed", string.Empty, 0);

        // Skipping needs at least 250 cash and costs exactly that; the mission number stays the
        // same, because ChangeMission does not advance it.
        if (GeneralManager.instance.GetTotalCash() >= 250) {
            // Deduct score
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 250);
            MissionManager.instance.ChangeMission();

            missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber().ToString() + "/" + "1000" ;
            missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();

            GoogleAnalyticsV4.instance.LogEvent("MissionSkipOptions", "SkippedByCash", string.Empty, 0);
        } else {
            GameManager.instance.ShowGenericNotification("No enough cash", 2f);
        }        
    }

    /// <summary>
    /// The cash text updates every 21st frame, because counter is reset only after passing 20,
    /// while the video indicator is checked every frame.
    /// </summary>
    void Update () {
        counter++;
        if (counter > 20) {
            totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
            counter = 0;
        }

        if (AdMob.instance.IsRewardedVideoLoaded()) {
            indicator.SetActive(true);
        } else {
            indicator.SetActive(false);
        }
    }
}
