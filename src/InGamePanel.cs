/*
 * Drives the in-match screen. Enabling it sets up a round: it places the stumps and batsman from
 * UI marker images and clears power-up states. It then initialises the ball, dot and score
 * managers, picks the scoreboard panel for the game mode, and either starts the countdown or opens
 * a two-step tutorial. While active, Update runs a check every tenth frame for mission progress
 * and the rewarded-ad buttons. Power-up buttons spend counts kept in PlayerPrefs and set flags on
 * GameManager, while the watch buttons show a rewarded video instead. Disabling the panel clears
 * isInGame and hides the 3D objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InGamePanel : MonoBehaviour {

    public Camera cam;
    public GameObject inGame3DObjects;

    /// <summary>
    /// UI images whose world positions are copied onto the batsman and the three stump objects in
    /// OnEnable, so moving these markers in the layout moves those objects.
    /// </summary>
    public GameObject batsmanPositionImage;
    public GameObject stumpsPositionImage1;
    public GameObject stumpsPositionImage2;
    public GameObject stumpsPositionImage3;

    /// <summary>
    /// Only one of these three is shown at a time, chosen by game mode in OnEnable.
    /// </summary>
    public GameObject scoreboardTextPanel_Endless;
    public GameObject scoreboardTextPanel_Missions;
    public GameObject scoreboardTextPanel_Challenges;

    public GameObject powerUpProgressBar_SpringBat;
    public GameObject powerUpProgressBar_NoWicket;
    public GameObject powerUpProgressBar_2X;


    public Text powerUpSpringBatCount;
    public Text powerUpNoWicketCount;
    public Text powerUp2XCount; 

    /// <summary>
    /// Shown only while a rewarded video is loaded and no real-time multiplayer match is running;
    /// Update toggles them.
    /// </summary>
    public GameObject earnPowerUpSpringBatButton;
    public GameObject earnPowerUpNoWicketButton;
    public GameObject earnPowerUp2XButton;

    /// <summary>
    /// Hidden while the first tutorial page is up and shown again when it is dismissed.
    /// </summary>
    public GameObject BoxPowerUpSpringBatButton;
    public GameObject BoxPowerUpNoWicketButton;
    public GameObject BoxPowerUp2XButton;

    /// <summary>
    /// Turned on by the Spring Bat power-up and turned off at every OnEnable.
    /// </summary>
    public GameObject bigBat;

    /// <summary>
    /// Frame count used to run Update's checks only on every tenth frame.
    /// </summary>
    int counter = 0;

    // Use this for initialization
    void Start ()
    {

    }
	
	void FixedUpdate ()
    {

    }
    /// <summary>
    /// Does all its work before its single yield, so each start from Update makes one progress
    /// check. Progress arrives in percent and is scaled to the slider's 0..1 range, e.g. 45 becomes
    /// 0.45. Nothing is updated while isActiveMissionCompleted is true.
    /// </summary>
    IEnumerator UpdateCircularProgress()
    {
        if (!MissionManager.instance.isActiveMissionCompleted)
        {
            ScoreManager.instance.missionProgressSlider.value = MissionManager.instance.GetProgressInPercentage() / 100f;

            bool isMissionCompleted = MissionManager.instance.CheckForMissionCompletion();

            // On completion a two-second banner appears and the scoreboard line gets the 'Mission
            // Completed: ' prefix.
            if (isMissionCompleted)
            {
                // Mission completed
                GameManager.instance.ShowIngameNotification("MISSION COMPLETED", 2f);

                ScoreManager.instance.missionTextOnScoreBoard.text = "Mission Completed: " + MissionManager.instance.activeMission.GetMissionDescription();
            }
        }
        yield return null;
    }
    /// <summary>
    /// Returns at once while the bat is already active, so a second press cannot spend another
    /// charge. Otherwise it spends one stored charge, e.g. a count of 2 becomes 1, and shows the
    /// big bat and its bar and sets the shared flag. With no charges it keeps the flag off and
    /// tells the player. All three counts are redrawn afterwards.
    /// </summary>
    public void PowerUpSpringBatPressed()
    {
        if (GameManager.instance.isSpringBatActive)
        {
            return;
        }
        if (PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0) > 0)
        {
            bigBat.SetActive(true);
            PlayerPrefs.SetInt("POWER_UP_SPRING_BAT_COUNT", PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0) - 1);
            GameManager.instance.isSpringBatActive = true;
            powerUpProgressBar_SpringBat.SetActive(true);
            GameManager.instance.ShowIngameNotification("'Spring Bat' activated for 40 seconds", 2.0f);

            GoogleAnalyticsV4.instance.LogEvent("PowerUpUsed", "SpringBat", string.Empty, 0);

        }
        else
        {
            GameManager.instance.isSpringBatActive = false;
            bigBat.SetActive(false);

            GameManager.instance.ShowIngameNotification("No 'Spring Bat' bagged. Please get it first.", 2.0f);
        }
        powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0).ToString();
        powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0).ToString();
        powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0).ToString();
    }
    /// <summary>
    /// Redraws the three power-up counts from PlayerPrefs, for callers that change the counts
    /// outside this panel's buttons.
    /// </summary>
    public void UpdatePowerUpsCountOnScreen()
    {
        powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0).ToString();
        powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0).ToString();
        powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0).ToString();

    }
    /// <summary>
    /// Same pattern as the spring bat: no effect while active, else one stored charge is spent. The
    /// flag is set before RemoveStumps is called.
    /// </summary>
    public void PowerUpNoWicketPressed()
    {
        if (GameManager.instance.isNoWicketActive)
        {
            return;
        }
        if (PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0) > 0)
        {
            PlayerPrefs.SetInt("POWER_UP_NO_WICKET_COUNT", PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0) - 1);
            GameManager.instance.isNoWicketActive = true;
            powerUpProgressBar_NoWicket.SetActive(true);
            GameManager.instance.ShowIngameNotification("No Wicket' activated for 40 seconds", 2.0f);

            // Only reached when a charge was actually spent; the empty-count branch leaves the
            // stumps as they are.
            GameManager.instance.RemoveStumps();

            GoogleAnalyticsV4.instance.LogEvent("PowerUpUsed", "NoWicket", string.Empty, 0);


        }
        else
        {
            GameManager.instance.isNoWicketActive = false;
            GameManager.instance.ShowIngameNotification("'No Wicket' is not bagged. Please get it first." , 2.0f);
        }

        powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0).ToString();
        powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0).ToString();
        powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0).ToString();
    }
    /// <summary>
    /// Same pattern for the 2X multiplier: no effect while active. Otherwise one charge is spent,
    /// or a notice says none are owned, and then all counts are redrawn.
    /// </summary>
    public void PowerUp2XMultiplierPressed()
    {
        if (GameManager.instance.is2XMultiplierActive)
        {
            return;
        }
        if (PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0) > 0)
        {
            PlayerPrefs.SetInt("POWER_UP_2X_COUNT", PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0) - 1);
            GameManager.instance.is2XMultiplierActive = true;
            powerUpProgressBar_2X.SetActive(true);
            GameManager.instance.ShowIngameNotification("'2X Multipler' activated for 30 seconds" , 2.0f);

            GoogleAnalyticsV4.instance.LogEvent("PowerUpUsed", "2XMultiplier", string.Empty, 0);


        }
        else
        {
            GameManager.instance.is2XMultiplierActive = false;
            GameManager.instance.ShowIngameNotification("No '2X Multipler' bagged. Please get it first." , 2.0f);
        }

        powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0).ToString();
        powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0).ToString();
        powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0).ToString();
    }
    /// <summary>
    /// Shows a rewarded video with the spring bat reward type; nothing is granted in this method.
    /// The interstitial-suppress flag is set before the pause menu opens, so that call already sees
    /// it. Without a loaded video, a notice is shown and analytics records whether the device was
    /// online.
    /// </summary>
    public void WatchToGetSpringBat()
    {
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.BUY_SPRING_BAT);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "GetSpringBatInGame", string.Empty, 0);


            MainMenu.instance.dontShowInterstitialAd = true;

            MainMenu.instance.PauseMenuButtonPressed();
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No Video Available, check internet connectiion", 2f);


            if (GeneralManager.instance.IsInternetConnectionAvailable())
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetSpringBatInGame", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetSpringBatInGame", string.Empty, 0);
            }
        }
    }
    /// <summary>
    /// Same flow as WatchToGetSpringBat, with the no-wicket reward type and its own analytics
    /// label.
    /// </summary>
    public void WatchToGetNoWicket()
    {
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.BUY_NO_WICKET);

            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "GetNoWicketInGame", string.Empty, 0);

            MainMenu.instance.dontShowInterstitialAd = true;

            MainMenu.instance.PauseMenuButtonPressed();
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);


            if (GeneralManager.instance.IsInternetConnectionAvailable())
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetNoWicketInGame", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetNoWicketInGame", string.Empty, 0);
            }
        }
    }
    /// <summary>
    /// Same flow again, with the 2X reward type and the Get2XInGame analytics label.
    /// </summary>
    public void WatchToGet2X()
    {
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.BUY_2X);

            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "Get2XInGame", string.Empty, 0);


            MainMenu.instance.dontShowInterstitialAd = true;

            MainMenu.instance.PauseMenuButtonPressed();
        }

        else
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);


            if (GeneralManager.instance.IsInternetConnectionAvailable())
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "Get2XInGame", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "Get2XInGame", string.Empty, 0);
            }
        }
    }
    void OnDisable()
    {
        StopCoroutine(GameManager.instance.GeneratePowerUp());

        // Clears isInGame; the 3D objects are hidden only if the reference is assigned, so
        // disabling works without it.
        GameManager.instance.isInGame = false;

        // Deactive all 3D Objects
        if (inGame3DObjects)
        {
            inGame3DObjects.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Frees assets no longer referenced before this round's objects are switched on.
        Resources.UnloadUnusedAssets();

        // Get opponennt batsman color (multiplayer)
        MultiplayerManager.instance.opponentColor = BatsManManager.instance.GetOpponentBatsManColor();

        BannerAdManager.instance.HideBannerAd();

        // Power-ups are generated only outside multiplayer.
        if (GeneralManager.instance.currentGameMode != GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            StartCoroutine(GameManager.instance.GeneratePowerUp());
        }
        SoundManager.instance.StopMainMenuMusic();

        GoogleAnalyticsV4.instance.LogScreen("InGame");

        GameManager.instance.isInGame = true;

        // Set stumps position according to panels
        GameManager.instance.stumps.SetActive(true);
        GameManager.instance.stumpsToBeDown.SetActive(true);
        GameManager.instance.stumpsToBeDown1.SetActive(true);

        // Each stump object takes the x and y of its marker image's world position and keeps its
        // own z, so only its placement on the screen plane follows the UI layout.
        GameManager.instance.stumps.transform.localPosition = new Vector3(stumpsPositionImage1.GetComponent<Image>().rectTransform.position.x, stumpsPositionImage1.GetComponent<Image>().rectTransform.position.y, GameManager.instance.stumps.transform.localPosition.z);
        GameManager.instance.stumpsToBeDown1.transform.localPosition = new Vector3(stumpsPositionImage2.GetComponent<Image>().rectTransform.position.x, stumpsPositionImage2.GetComponent<Image>().rectTransform.position.y, GameManager.instance.stumpsToBeDown1.transform.localPosition.z);
        GameManager.instance.stumpsToBeDown.transform.localPosition = new Vector3(stumpsPositionImage3.GetComponent<Image>().rectTransform.position.x, stumpsPositionImage3.GetComponent<Image>().rectTransform.position.y, GameManager.instance.stumpsToBeDown.transform.localPosition.z);

        BatsManManager.instance.SetBatsmanPosition(batsmanPositionImage);

        GameManager.instance.powerUp_Cashpack.SetActive(false);

        // Power-up flags and bars are cleared so nothing carries over from an earlier round; the
        // stored counts are left as they are.
        GameManager.instance.isSpringBatActive = false;
        GameManager.instance.is2XMultiplierActive = false;
        GameManager.instance.isNoWicketActive = false;

        powerUpProgressBar_2X.SetActive(false);
        powerUpProgressBar_NoWicket.SetActive(false);
        powerUpProgressBar_SpringBat.SetActive(false);

        // Activate all 3D Objects
        inGame3DObjects.SetActive(true);

        // Set balls position on screen and how many left
        BallManager.instance.InitBeforeGame();

        // Setup Dots
        DotsManager.instance.InitDotMovement();

        // Reset score board
        ScoreManager.instance.Reset();
       
        // The countdown starts directly once the tutorial has been seen, or in a real-time
        // multiplayer match. Otherwise the first tutorial page opens with the power-up boxes
        // hidden, and Tutorial2OKPressed starts the countdown later.
        if (PlayerPrefs.GetInt("IsTutorialShown", 0) == 1 || MultiplayerManager.instance.isRealTimeMultiplayerOn)
        {            
            BallManager.instance.currentBallLeft.Init();
            GameManager.instance.StartShowingCountDown();
        }
        else
        {
            BoxPowerUpSpringBatButton.SetActive(false);
            BoxPowerUp2XButton.SetActive(false);
            BoxPowerUpNoWicketButton.SetActive(false);

            GameManager.instance.tutorialObject1.SetActive(true);
        }


        // All three scoreboard panels are hidden and then one is shown by mode. Multiplayer shares
        // the endless panel, and a mode matching none of these leaves all three hidden.
        scoreboardTextPanel_Endless.SetActive(false);
        scoreboardTextPanel_Missions.SetActive(false);
        scoreboardTextPanel_Challenges.SetActive(false);

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS || GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            scoreboardTextPanel_Endless.SetActive(true);
        }
        else if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
        {
            scoreboardTextPanel_Challenges.SetActive(true);
        }
        else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
        {
            scoreboardTextPanel_Missions.SetActive(true);
        }

        // Update Blank balls on scoreboard
        ScoreManager.instance.UpdateOversOnScoreboard();
        
        // The chase object is updated only in endless mode and hidden in every other mode.
        if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS)
        {
            GameManager.instance.UpdateChaseObject();
        }
        else
        {
            GameManager.instance.chaseObject.SetActive(false);
        }

        BatsManManager.instance.PlayIdleAnimation();

        // Multiplayer objects are shown or hidden on every enable, so a switch between modes
        // leaves none behind.
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            MultiplayerManager.instance.ShowMultiplayerReleatedObjects();
        }
        else
        {
            MultiplayerManager.instance.HideMultiplayerReleatedObjects();
        }

        // Hide Banner Ads
        StartCoroutine(HideBannerAds());

        powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0).ToString();
        powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0).ToString();
        powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0).ToString();

        bigBat.SetActive(false);
    }
    /// <summary>
    /// Hides the banner again every five seconds while the panel stays active; the loop ends once
    /// activeSelf turns false.
    /// </summary>
    IEnumerator HideBannerAds()
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(5.0f);
            BannerAdManager.instance.HideBannerAd();
        }
    }
    /// <summary>
    /// The activeSelf guard makes repeated presses harmless. Dismissing page one brings back the
    /// power-up boxes and shows page two.
    /// </summary>
    public void Tutorial1OKPressed()
    {
        if(GameManager.instance.tutorialObject1.activeSelf)
        {
            GameManager.instance.tutorialObject1.SetActive(false);
            GameManager.instance.tutorialObject2.SetActive(true);

            BoxPowerUpSpringBatButton.SetActive(true);
            BoxPowerUp2XButton.SetActive(true);
            BoxPowerUpNoWicketButton.SetActive(true);

        }
    }
    /// <summary>
    /// Dismissing page two starts the round the same way as the non-tutorial path in OnEnable. It
    /// also stores IsTutorialShown = 1, so later rounds skip the tutorial.
    /// </summary>
    public void Tutorial2OKPressed()
    {
        if (GameManager.instance.tutorialObject2.activeSelf)
        {
            GameManager.instance.tutorialObject2.SetActive(false);

            BallManager.instance.currentBallLeft.Init();
            GameManager.instance.StartShowingCountDown();

            PlayerPrefs.SetInt("IsTutorialShown", 1);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Checks run on every tenth frame. While paused, the counter is not reset, so the first
        // unpaused frame runs the checks at once. The early return also skips the banner flag at
        // the end of Update.
        counter ++;
        if (counter >= 10)
        {
            if (GameManager.instance.isGamePaused)
            {
                return;
            }
            // Mission time is measured only after a start time above zero has been recorded.
            if (MissionManager.instance.startTime > 0)
            {
                MissionManager.instance.totalTimeUsed = Time.time - MissionManager.instance.startTime;
            }
            
            if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
            {
                StartCoroutine(UpdateCircularProgress());
            }

            counter = 0;

            // Earn buttons appear only when a rewarded video is loaded and the match is not
            // real-time multiplayer; in every other case they are hidden.
            if (AdMob.instance.IsRewardedVideoLoaded())
            {
                if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER && MultiplayerManager.instance.isRealTimeMultiplayerOn)
                {
                    earnPowerUpSpringBatButton.SetActive(false);
                    earnPowerUpNoWicketButton.SetActive(false);
                    earnPowerUp2XButton.SetActive(false);
                }
                else
                {
                    earnPowerUpSpringBatButton.SetActive(true);
                    earnPowerUpNoWicketButton.SetActive(true);
                    earnPowerUp2XButton.SetActive(true);
                }
            }
            else
            {
                earnPowerUpSpringBatButton.SetActive(false);
                earnPowerUpNoWicketButton.SetActive(false);
                earnPowerUp2XButton.SetActive(false);
            }
        }

        
        // Reset on each frame that gets past the pause check above.
        BannerAdManager.instance.isShowingBannerAds = false;
    }
}
