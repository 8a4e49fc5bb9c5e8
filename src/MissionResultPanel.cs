/*
 * Shows the end-of-mission result when enabled, choosing the completed or failed texts from
 * MissionManager's completed flag. On success it adds the mission cash reward, and in every case
 * it adds a score derived from runs and balls to the saved total. Its play-again button goes
 * through an optional interstitial ad back to the challenge screen, and its share button posts a
 * text. A separate coroutine saves a screenshot and hands it to an Android share intent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionResultPanel : MonoBehaviour
{
    public GameObject challengeScreenPanel;
    public GameObject gamePanel;
    public Text totalScoreText;
    public Text totalCashText;
    public Text CashEarnedText;
    public GameObject Parent3DObject;
    public Text completionStatusText;
    public Text bravoText;
    public Text youDidItText;
    public Text playeMoreText ;

    public Text oopsText;
    public Text badluckText;
    public Text tryNextTimeText;

    bool isProcessing;

    void Start()
    {

    }

    /// <summary>
    /// Shows the interstitial only when one is loaded, then waits briefly before switching panels.
    /// The challenge screen is turned on before this object is turned off. Turning it off halts the
    /// coroutine only at its next yield, so the lines after still run.
    /// </summary>
    IEnumerator ShowAdAndThenLoading()
    {
        if (GeneralManager.instance.IsInterstitialAdLoaded()) {
            GeneralManager.instance.ShowInterstitial(false);
            yield return new WaitForSeconds(0.05f);
        }

        DotsManager.instance.CheckRateUsLogic();

        GoogleAnalyticsV4.instance.LogEvent("MissionResult", "PlayAgain", string.Empty, 0);
        
        challengeScreenPanel.SetActive(true);
        gameObject.SetActive(false);
        gamePanel.SetActive(false);            
        SoundManager.instance.PlayButtonClickSFX();            
        yield return null;
    }

    public void ShowLoadningOnPlayAgain()
    {
        StartCoroutine(ShowAdAndThenLoading());
    }

    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("MissionResult");

        oopsText.gameObject.SetActive(false);
        badluckText.gameObject.SetActive(false);
        tryNextTimeText.gameObject.SetActive(false);
        bravoText.gameObject.SetActive(false);
        youDidItText.gameObject.SetActive(false);
        // All six message texts start hidden, so only the set for this outcome shows, whatever the
        // previous enable left visible.
        playeMoreText.gameObject.SetActive(false);

        // Reads the flag that CheckForMissionCompletion set at game end. The reward is added to
        // saved cash each time the panel is enabled while the flag is true.
        if (MissionManager.instance.isActiveMissionCompleted)
        {
            completionStatusText.color = new Color(0f, 202f / 255f, 246f / 255f);
            completionStatusText.text = "MISSON COMPLETED";

            bravoText.gameObject.SetActive(true);
            youDidItText.gameObject.SetActive(true);
            playeMoreText.gameObject.SetActive(true);

            GoogleAnalyticsV4.instance.LogEvent("MissionResult", "MissionCompleted", string.Empty, 0);

            CashEarnedText.text = "Cash Rewarded:" + GameManager.REWARD_CASH_ON_MISSION_COMPLETION;
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + GameManager.REWARD_CASH_ON_MISSION_COMPLETION);
            
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("MissionResult", "MissionFailed", string.Empty, 0);

            completionStatusText.color = Color.red;
            completionStatusText.text = "MISSION NOT COMPLETED";

            oopsText.gameObject.SetActive(true);
            badluckText.gameObject.SetActive(true);
            tryNextTimeText.gameObject.SetActive(true);

            CashEarnedText.text = "Cash Rewarded:0" ;
        }

        Parent3DObject.SetActive(false);

        // Runs per 100 balls times runs, e.g. 40 runs off 20 balls gives 200*40 = 8000; 0 with no
        // balls.
        float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100.0f / ScoreManager.instance.numOfBallPlayedinSession) * ScoreManager.instance.levelRuns;
        float finalScore = strikeRate * ScoreManager.instance.levelRuns;

        // The score is truncated to an int and added to the saved TotalScore, and the display then
        // shows that running total, not this game's score.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + (int)finalScore);
        totalScoreText.text = PlayerPrefs.GetInt("TotalScore", 0).ToString();

        GameManager.instance.UpdateGamePlayCounter();
    }

    /// <summary>
    /// Builds the share text from the saved TotalRuns and includes the mission description only
    /// when the mission was completed, then passes it to GeneralManager for sharing.
    /// </summary>
    public void ShareScreenshot()
    {
        GoogleAnalyticsV4.instance.LogEvent("MissionResult", "ShareFB", string.Empty, 0);
        string shareText;

        if (!MissionManager.instance.isActiveMissionCompleted) {
            shareText = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
        } else {
            shareText = "I completed Mission '" + MissionManager.instance.activeMission.GetMissionDescription() + "' in 'Cricket Challenge T20 - Multiplayer' and won against all odds. My Total Runs are:" + PlayerPrefs.GetInt("TotalRuns", 0);
        }
        
        GeneralManager.instance.ShareOnFacebook(shareText, true, false, false);

        SoundManager.instance.PlayButtonClickSFX();            
    }

    /// <summary>
    /// Refreshes the cash display every frame, so a reward added in OnEnable or a change made
    /// elsewhere shows at once.
    /// </summary>
    void Update()
    {
        totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
    }

    public IEnumerator ShareScreenshot1()
    {
        isProcessing = true;
        // Waits for the end of the frame so ReadPixels captures the fully rendered screen.
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        // The file name is the local time to the second, so two shares within the same second
        // write the same file.
        string destination = System.IO.Path.Combine(Application.persistentDataPath,
                     System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        System.IO.File.WriteAllBytes(destination, dataToSave);

        // Only outside the editor does it build an Android ACTION_SEND intent carrying the PNG as
        // a file URI and start it from the current Unity activity.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }

        isProcessing = false;
        // Requires a GUITexture on this object, which is enabled once the share has been started.
        GetComponent<GUITexture>().enabled = true;
    }
}
