/*
 * A persistent singleton that ties the game to outside services. It loads a remote XML config into
 * PlayerPrefs at startup, shares and invites through the Facebook SDK, and reports leaderboard
 * scores and achievements to Google Play Games. It also gates interstitial ads behind a removal
 * flag and a 30-second cooldown, and schedules local Android notifications. Awake publishes the
 * static instance and starts the config download. Start initialises Facebook, begins a ten-second
 * ad caching loop and rebuilds the notification schedule. PlayerPrefs is the shared state: LoadXML
 * writes keys that ShareOnFacebook reads, and cash, ad removal and stat counters live there as
 * well.
 */
using UnityEngine;
using System.Collections;
using Assets.SimpleAndroidNotifications;
using System;

public class GeneralManager : MonoBehaviour {
    /// <summary>
    /// Default share images; ShareOnFacebook picks between these two at random when no mode flag is
    /// set.
    /// </summary>
    public const string ICON_1 = "https://assets.example/icons/CricketChallenge1024x500.jpg";
    public const string ICON_2 = "https://assets.example/icons/CricketChallenge1024.png";

    /// <summary>
    /// Share images used when a share comes from a finished mission, challenge or multiplayer
    /// match.
    /// </summary>
    public const string MISSION_COMPLETION_ICON = "https://assets.example/icons/CricketMissionCompleted.png";
    public const string CHALLENGE_COMPLETION_ICON = "https://assets.example/icons/CricketChallengeCompleted.png";
    public const string MULTIPLAYER_COMPLETION_ICON = "https://assets.example/icons/MultiplayerResult.png";

    /// <summary>
    /// Remote config read by LoadXML; selected child nodes under its Data root are copied into
    /// PlayerPrefs.
    /// </summary>
    private const string XML_PATH = "https://config.example/xmls/Cricket_Android.xml";

    /// <summary>
    /// Achievement ids used by UpdateAchievements, each reported at 100 percent progress.
    /// </summary>
    private const string ACHIEVEMENT_FIRST_FIFTY = "YOUR_ACHIEVEMENT_ID_FIRST_FIFTY";
    private const string ACHIEVEMENT_FIRST_CENTURY = "YOUR_ACHIEVEMENT_ID_FIRST_CENTURY";
    private const string ACHIEVEMENT_FIRST_DOUBLE_CENTURY = "YOUR_ACHIEVEMENT_ID_FIRST_DOUBLE_CENTURY";
    private const string ACHIEVEMENT_NEWBIE_CHALLENGER = "YOUR_ACHIEVEMENT_ID_NEWBIE_CHALLENGER";
    private const string ACHIEVEMENT_NEWBIE_ONMISSION = "YOUR_ACHIEVEMENT_ID_NEWBIE_ONMISSION";

    /// <summary>
    /// Leaderboard ids that PostUpdatedScore writes to; only the endless-mode one is public.
    /// </summary>
    public const string LEADERBOARD_MAX_RUNS_IN_ENDLESSMODE = "YOUR_LEADERBOARD_ID_MAX_RUNS_IN_ENDLESSMODE";
    private const string LEADERBOARD_TOTAL_SCORE = "YOUR_LEADERBOARD_ID_TOTAL_SCORE";
    private const string LEADERBOARD_TOTAL_SIXES = "YOUR_LEADERBOARD_ID_TOTAL_SIXES";
    private const string LEADERBOARD_TOTAL_FOURS = "YOUR_LEADERBOARD_ID_TOTAL_FOURS";
    private const string LEADERBOARD_TOTAL_RUNS = "YOUR_LEADERBOARD_ID_TOTAL_RUNS";
    private const string LEADERBOARD_MISSIONS_COMPLETED = "YOUR_LEADERBOARD_ID_MISSIONS_COMPLETED";
    private const string LEADERBOARD_CHALLENGES_COMPLETED = "YOUR_LEADERBOARD_ID_CHALLENGES_COMPLETED";




    public const string BUNLDE_VERSION = "1.0.0";
    public const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";

    public const string IOS_ID = "YOUR_IOS_APP_ID";
    public const string GOOGLE_PLAY_APP_URL = "https://www.facebook.com/appcenter/YOUR_FACEBOOK_APP_ID";
    public const string IOS_APP_URL = "http://itunes.apple.com/app/id"+IOS_ID;
	
    /// <summary>
    /// Set in Awake; other scripts reach this manager through this field.
    /// </summary>
    public static GeneralManager instance;
	 public Texture2D scrTexture;
 	
	 
    public enum GameMode
    {
        GAMEMODE_ENDLESS,
        GAMEMODE_MISSIONS,
        GAMEMODE_CHALLENGES,
        GAMEMODE_MULTIPLAYER,
        NONE
    };


	/// <summary>
	/// Starts at NONE until a mode is chosen.
	/// </summary>
	[HideInInspector]
	public GameMode currentGameMode = GameMode.NONE;
	public static string screenshotFilename = "someScreenshot.png";

	 
    public bool isTwitterSharePending = false;
    public bool isTwitterPhotoPostPending = false;
    public bool isQuitting = false;

    [HideInInspector]
    public bool isOneGameOver = false;

    /// <summary>
    /// Records which ad is showing so ShowNextStateAfterAd knows where to go once it closes.
    /// </summary>
    public enum AD_PLACEMENT
    {
        LAUNCH_AD,
        GAMEOVER_AD,
        PAUSEMENU_AD,
        EXIT_AD,
        NONE
    };
    public AD_PLACEMENT adPlacement;

    /// <summary>
    /// Stopping by name first means a repeated call restarts the two-second delay instead of
    /// running a second timer alongside it.
    /// </summary>
    public void ExitGame()
    {
        StopCoroutine("ExitGameNow");
        StartCoroutine("ExitGameNow");
    }

    /// <summary>
    /// Clears every pending local notification; Start calls this before scheduling a fresh set.
    /// </summary>
    public void CancelAllNotifications()
    {
        NotificationManager.CancelAll();
    }

    /// <summary>
    /// Shares the store link with a preview image chosen by the flags. When several flags are true
    /// the mission flag wins, then challenges, then multiplayer. Analytics records the start here
    /// and the outcome in HandleResult.
    /// </summary>
    public void ShareOnFacebook(string message, bool isThisFromMission = false, bool isThisFromChallenges = false, bool isThisFromMultiplayer = false)
    {
        GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", "Initiated", string.Empty, 0L);
        string iconLink = ICON_1;
        if (!isThisFromMission && !isThisFromChallenges && !isThisFromMultiplayer)
        {
            // The integer overload returns 1 to 999, so 1..499 (499 of 999 values) picks ICON_1
            // and 500..999 picks ICON_2, close to an even split.
            float chance = UnityEngine.Random.Range(1, 1000);
            
            if (chance < 500)
            {
                iconLink = ICON_1;
            }
            else
            {
                iconLink = ICON_2;
            }
        }
        else
        {
            if(isThisFromMission)
            {
                iconLink = MISSION_COMPLETION_ICON;
            }
            else if(isThisFromChallenges)
            {
                iconLink = CHALLENGE_COMPLETION_ICON;
            }
            else if(isThisFromMultiplayer)
            {
                iconLink = MULTIPLAYER_COMPLETION_ICON;
            }
        }

        // Uses the link saved by LoadXML when the remote config supplied one, else the Play Store
        // page built from this build's bundle identifier.
        string urlToUse = PlayerPrefs.GetString("FB_STORY_CLICK_LINK", "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);

        Facebook.Unity.FB.ShareLink(
            new Uri(urlToUse),
            message,
            "'Cricket Challenge T20 - Multiplayer' - Get it on iOS and Google play",
            new Uri(iconLink),
            HandleResult);
    }

    /// <summary>
    /// Callback for both the share in ShareOnFacebook and the app request in Invite. Errors are
    /// ignored and cancellations are logged. On a non-empty raw result it logs the invite count and
    /// posting success.
    /// </summary>
    protected void HandleResult(Facebook.Unity.IResult result)
    {
        if (result == null)
        {
            return;
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
            GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", "Cancelled", string.Empty, 0L);
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
            if (result.ResultDictionary.ContainsKey("to"))
            {
                // Counts comma-separated recipients: a value of a,b,c gives 3.
                int count = result.ResultDictionary["to"].ToString().Split(',').Length;
                GoogleAnalyticsV4.instance.LogEvent("FacebookInvitesSent", count.ToString(), string.Empty, 0L);
            }

            if (result.ResultDictionary.ContainsKey("posted"))
            {
                // Compared after lowercasing, so both True and true count as success.
                if (result.ResultDictionary["posted"].ToString().ToLower().Equals("true"))
                {
                    GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", "Success", string.Empty, 0L);
                }
            }
        }
        else
        {
            // Share succeeded without postID
        }
    }

    /// <summary>
    /// Only checks reported reachability, so any carrier or local network counts as available.
    /// </summary>
    public bool IsInternetConnectionAvailable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return false;
        return true;
    }

    /// <summary>
    /// Cash lives in PlayerPrefs under TotalCash and reads as 0 before it is ever set.
    /// </summary>
    public int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }

    /// <summary>
    /// Stores the value as given, replacing the previous total.
    /// </summary>
    public void SetTotalCash(int cash)
    {
        PlayerPrefs.SetInt("TotalCash", cash);
    }

    /// <summary>
    /// Pushes each stat to its leaderboard only once Play Games is ready. A stat is sent only when
    /// nonzero; levelRuns and TotalScore are sent only when positive. The result callbacks ignore
    /// success.
    /// </summary>
    public void PostUpdatedScore()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse())
        {

            if (ScoreManager.instance.levelRuns > 0)
            {
                Social.ReportScore(ScoreManager.instance.levelRuns, LEADERBOARD_MAX_RUNS_IN_ENDLESSMODE, (bool success) =>
                {
                    
                });
            }
            if (PlayerPrefs.GetInt("TotalScore", 0) > 0)
            {

                Social.ReportScore(PlayerPrefs.GetInt("TotalScore", 0), LEADERBOARD_TOTAL_SCORE, (bool success) =>
                {
                    
                });
            }

            if (PlayerPrefs.GetInt("TotalRuns", 0) != 0)
            {
                
                Social.ReportScore(PlayerPrefs.GetInt("TotalRuns", 0), LEADERBOARD_TOTAL_RUNS, (bool success) =>
                {
                    
                });
            }
            if (PlayerPrefs.GetInt("TotalFours", 0) != 0)
            {
                
                Social.ReportScore(PlayerPrefs.GetInt("TotalFours", 0), LEADERBOARD_TOTAL_FOURS, (bool success) =>
                {
                    
                });
            }
            if (PlayerPrefs.GetInt("TotalSixes", 0) != 0)
            {
                
                Social.ReportScore(PlayerPrefs.GetInt("TotalSixes", 0), LEADERBOARD_TOTAL_SIXES, (bool success) =>
                {
                    
                });
            }

            // The current mission number is reported as the missions-completed count.
            if (MissionManager.instance.GetCurrentMissionNumber() != 0)
            {
                Social.ReportScore(MissionManager.instance.GetCurrentMissionNumber(), LEADERBOARD_MISSIONS_COMPLETED, (bool success) =>
                {
                    
                });
            }

            if (PlayerPrefs.GetInt("ChallengeCompleteCounter", 0) != 0)
            {
                Social.ReportScore(PlayerPrefs.GetInt("ChallengeCompleteCounter", 0), LEADERBOARD_CHALLENGES_COMPLETED, (bool success) =>
                {
                    
                });
            }
        }
    }

    /// <summary>
    /// Reports the same mission number to a separate leaderboard id, again only once Play Games is
    /// ready.
    /// </summary>
    public void PostCompletedMissionsCount()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse())
        {
            Social.ReportScore(MissionManager.instance.GetCurrentMissionNumber(), "YOUR_LEADERBOARD_ID_COMPLETED_MISSIONS_COUNT", (bool success) =>
            {
                
            });
        }
    }


    /// <summary>
    /// Reports the saved perfect-hit total, including 0, once Play Games is ready.
    /// </summary>
    public void PostUpdatedPerfectHits()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse())
        {

            Social.ReportScore(PlayerPrefs.GetInt("PERFECT_HITS_TOTAL", 0), "YOUR_LEADERBOARD_ID_PERFECT_HITS_TOTAL", (bool success) =>
            {

            });
        }
    }


    /// <summary>
    /// The three run ranges don't overlap, so at most one run achievement is reported per call: 150
    /// runs reports only the century and 250 only the double century. Mission and challenge
    /// achievements are checked independently of runs.
    /// </summary>
    public void UpdateAchievements()
    {
        if (!MultiplayerManager.instance.IsGPGSReadyToUse())
        {
            return;
        }

        if (ScoreManager.instance.levelRuns >= 50 && ScoreManager.instance.levelRuns < 100)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_FIRST_FIFTY, 100.0f, (bool success) => { });
            
        }
        if (ScoreManager.instance.levelRuns >= 100 && ScoreManager.instance.levelRuns < 200)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_FIRST_CENTURY, 100.0f, (bool success) => { });
            
        }
        if (ScoreManager.instance.levelRuns >= 200)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_FIRST_DOUBLE_CENTURY, 100.0f, (bool success) => { });
            
        }

        if (MissionManager.instance.isActiveMissionCompleted)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_NEWBIE_ONMISSION, 100.0f, (bool success) => { });
            
        }

        if (ChallengeManager.instance.isChallengeDone)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_NEWBIE_CHALLENGER, 100.0f, (bool success) => { });
            
        }
    }

    /// <summary>
    /// Called after an ad closes. The launch ad leads into MainScene, the exit ad hands off to the
    /// main menu's exit coroutine, and other placements do nothing. The placement is reset to NONE
    /// in every case, so a second call does nothing.
    /// </summary>
    public void ShowNextStateAfterAd()
    {
        switch (adPlacement)
        {
            case AD_PLACEMENT.LAUNCH_AD:
                Application.LoadLevel("MainScene");
                break;
            case AD_PLACEMENT.EXIT_AD:
                StartCoroutine(MainMenu.instance.ExitGameAfterAd());
                break;
        }

        adPlacement = AD_PLACEMENT.NONE;
    }

    /// <summary>
    /// Waits two seconds before quitting.
    /// </summary>
    IEnumerator ExitGameNow()
    {
        Debug.Log("ExitGameNow");
        yield return new WaitForSeconds(2.0f);
        Application.Quit();
    }

    /// <summary>
    /// Any nonzero stored value counts as removed.
    /// </summary>
    public bool GetIsAdsRemoved()
    {
        if (PlayerPrefs.GetInt("IsAdsRemoved", 0) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Stored as 1 or 0 so GetIsAdsRemoved can read it back.
    /// </summary>
    public void SetIsAdsRemoved(bool flag)
    {
        if (flag == true)
            PlayerPrefs.SetInt("IsAdsRemoved", 1);
        else
            PlayerPrefs.SetInt("IsAdsRemoved", 0);
    }

    /// <summary>
    /// Opens the store page for this app through the market scheme, keyed on the bundle identifier.
    /// </summary>
    public void RateUsNow()
    {
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object, and so the instance field, valid across scene loads
    /// such as the MainScene load in ShowNextStateAfterAd. The config download begins here, before
    /// Start runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
		
        StartCoroutine(LoadXML());
    }
   

    /// <summary>
    /// Sends a Facebook app request with only a message set; HandleResult counts recipients from
    /// the to field.
    /// </summary>
    public void Invite()
    {
        Facebook.Unity.FacebookDelegate<Facebook.Unity.IAppRequestResult> callback = HandleResult;
        Facebook.Unity.FB.AppRequest(
            "Come join and play with me.",
            null,
            null,
            null,
            null,
            string.Empty,
            string.Empty,
            callback
        );
        SoundManager.instance.PlayButtonClickSFX();
    }

    void OnInitComplete()
    {
    }

	/* To handle when Unity app pause/resume */
    void OnHideUnity(bool isGameShown)
    {
		
    }
	
    void Start()
    {
        // Facebook must be initialised before ShareLink or AppRequest are used; both callbacks
        // passed here are empty.
        Facebook.Unity.FB.Init(OnInitComplete, OnHideUnity);

      
        
        StartCoroutine(CacheInterstitialAds());

        // Clearing before scheduling keeps each launch to one fresh set; in the reverse order the
        // new notifications would be cancelled too.
        CancelAllNotifications();


        ScheduleLocalNotifcations();


    }


    /// <summary>
    /// Queues 41 notifications: one 3 to 19 minutes out and one at two hours. It then adds one per
    /// day for days 1 to 39, each with a jitter of -20 to 19 minutes. Every notification gets a
    /// random id and a random title and message.
    /// </summary>
    public void ScheduleLocalNotifcations()
    {
        var notification = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromMinutes(UnityEngine.Random.Range(3,20)),
            Title = GetTitle(),
            Message = GetMessage(),
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0,0.5f, 0),
            LargeIcon = "app_icon"
        };
        NotificationManager.SendCustom(notification);
        notification = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromMinutes(120),
            Title = GetTitle(),
            Message = GetMessage(),
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };
        NotificationManager.SendCustom(notification);

        for (int loopCounter = 1; loopCounter < 40; loopCounter++)
        {
            notification = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = TimeSpan.FromMinutes(loopCounter * 24 * 60 + UnityEngine.Random.Range(-20,20)),
                Title = GetTitle(),
                Message = GetMessage(),
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Bell,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(notification);
        }
    }

    string GetTitle()
    {
        // Picks 0 to 12; a value with no case falls to the default title.
        int counter = UnityEngine.Random.Range(0, 13);
        switch(counter)
        {
            case 0:
                return "Batsman is fully energised, lets hit sixes";
            case 1:
                return "Get ready for Cricket Challenge Multiplayer";
            case 2:
                return "Challenges are waiting for you..";
            case 4:
                return "Get back to Missions";
            case 5:
                return "Face challenges to earn cash";
            case 6:
                return "Play multiplayer Cricket.";
            case 7:
                return "Play multiplayer with Friends.";
            case 8:
                return "Friends are waiting...";
            case 9:
                return "Earn PowerUps and hit sixes";
            case 10:
                return "Get Spring Bat and hit shots";
            case 11:
                return "Play Pro mode and earn more cash";
            case 12:
                return "Invite friends and beat them";
            default:
                return "Challenge your friends and play against them";
        }
    }

    string GetMessage()
    {
        // Picks 0 to 5, one value per case.
        int counter = UnityEngine.Random.Range(0, 6);
        switch (counter)
        {
            case 0:
                return "Cricket-T20";
            case 1:
                return "Cricket Challenge Multiplayer";
            case 2:
                return "Cricket Fever";
            case 3:
                return "Batting Fever";
            case 4:
                return "Cricket T20 - Multiplayer";
            case 5:
                return "Multiplayer Cricket";
            default:
                return "20-20 Cricket";
        }
    }

    /// <summary>
    /// Runs for the object's lifetime, asking AdMob to cache an interstitial every ten seconds.
    /// </summary>
    IEnumerator CacheInterstitialAds()
    {
        while(true)
        {
            yield return new WaitForSeconds(10.0f);
            
          AdMob.instance.CacheInterstitial();
        }
    }

    /// <summary>
    /// Stores val under the MyAds key as given.
    /// </summary>
    public static void Set_MyAds(int val)
    {
        PlayerPrefs.SetInt("MyAds", val);
    }

    public static void Set_LetangAds(int val)
    {
        PlayerPrefs.SetInt("LetangAds", val);
    }


    /// <summary>
    /// True if either the custom ad or an AdMob interstitial is ready.
    /// </summary>
    public bool IsInterstitialAdLoaded()
    {
        if(MyCustomAdManager.instance.IsMyAdReady() || AdMob.instance.IsLoaded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Seconds since the last interstitial; Update adds frame time and ShowInterstitial resets it.
    /// </summary>
    public float lastAdTime = 0;
    void Update()
    {
        lastAdTime += Time.deltaTime;

    }

    /// <summary>
    /// Shows nothing once ads are removed. Otherwise it needs more than 30 seconds since the last
    /// ad unless forced. It prefers AdMob when loaded, falls back to the custom ad, and resets the
    /// timer on both paths.
    /// </summary>
    public void ShowInterstitial(bool isForceFul = false)
    {
        if(GetIsAdsRemoved())
        {
            return;
        }

        if(lastAdTime > 30f || isForceFul)
        {
            if (AdMob.instance.IsLoaded())
            {
                AdMob.instance.ShowInterstitial();
                lastAdTime = 0;
            } else {
                MyCustomAdManager.instance.ShowMyAd();
                lastAdTime = 0;
            }
        }
    }

    /// <summary>
    /// Filled by LoadXML from the promoted-game icon link.
    /// </summary>
    public UnityEngine.Texture2D textureForIcon;
    public UnityEngine.UI.Image bottomLeftCorner;
    public UnityEngine.UI.Image topRightCorner;
    /// <summary>
    /// Filled by LoadXML from the MyAdImageLink value.
    /// </summary>
    public Texture2D myAdDownloadedImage;
    /// <summary>
    /// The request starts at once, and the three-second wait runs while it downloads. On success
    /// each known child of Data is copied into PlayerPrefs under the same key, and missing nodes
    /// leave earlier saved values in place. On error it only logs, so values saved in a previous
    /// session stay in use.
    /// </summary>
    IEnumerator LoadXML()
    {
        WWW www = new WWW(XML_PATH);
		
        yield return new WaitForSeconds(3.0f);
        Debug.Log("b4 www:"+XML_PATH);

        yield return www;

        Debug.Log("afrter www");
        if (www.error == null)
        {
            Debug.Log("Loaded following XML " + www.data);
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, external entities and DTDs referenced by the downloaded XML are
            // not fetched.
            xmlDoc.XmlResolver = null;

            xmlDoc.LoadXml(www.data);
            System.Xml.XmlNode rootNode = xmlDoc.SelectSingleNode("Data");
            if (rootNode.SelectSingleNode("MyAdImageLink") != null)
            {
                PlayerPrefs.SetString("MyAdImageLink", rootNode.SelectSingleNode("MyAdImageLink").InnerText);
            }
			
            if (rootNode.SelectSingleNode("MyAdNavigateLink") != null)
            {
                PlayerPrefs.SetString("MyAdNavigateLink", rootNode.SelectSingleNode("MyAdNavigateLink").InnerText);
            }
			
            if (rootNode.SelectSingleNode("LinkOfGameToPromote") != null)
            {
                PlayerPrefs.SetString("LinkOfGameToPromote", rootNode.SelectSingleNode("LinkOfGameToPromote").InnerText);
            }
			
            if (rootNode.SelectSingleNode("IconOfGameToPromote") != null)
            {
                PlayerPrefs.SetString("IconOfGameToPromote", rootNode.SelectSingleNode("IconOfGameToPromote").InnerText);
            }
			
            if (rootNode.SelectSingleNode("FB_STORY_CLICK_LINK") != null)
            {
                PlayerPrefs.SetString("FB_STORY_CLICK_LINK", rootNode.SelectSingleNode("FB_STORY_CLICK_LINK").InnerText);
            }
			

            // HasKey is also true for links saved in an earlier session, so the icon is downloaded
            // even when this XML lacks the node.
            if (PlayerPrefs.HasKey("IconOfGameToPromote"))
            {
                WWW wwwForIcon = new WWW(PlayerPrefs.GetString("IconOfGameToPromote"));
                yield return wwwForIcon;
                textureForIcon = wwwForIcon.texture;
                Debug.Log("Texture received");
            }
			
            // The same applies to the custom ad image, which becomes myAdDownloadedImage.
            if (PlayerPrefs.HasKey("MyAdImageLink"))
            {
                WWW myAdImage = new WWW(PlayerPrefs.GetString("MyAdImageLink"));
                yield return myAdImage;
                myAdDownloadedImage = myAdImage.texture;
                Debug.Log("Texture received");
            }
			
        } else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
}
