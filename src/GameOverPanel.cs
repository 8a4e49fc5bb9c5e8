/*
 * Drives the game-over screen. On enable it works out the strike rate, a score of strike rate
 * times runs, and the cash earned; it adds the score and cash to saved totals, bumps the play
 * counter and updates the saved endless best. When Play Games is ready it also reports the runs to
 * the leaderboard. Play again may show an interstitial first, then opens the loading panel.
 * Sharing is either a text message through GeneralManager or a PNG screenshot sent through an
 * Android share intent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class GameOverPanel : MonoBehaviour
{
    public GameObject loadingPanel;
    public GameObject gamePanel;
    public Text strikeRateText;
    public Text scoreText;
    public Text totalScoreText;
    public Text levelRunsText;
    public Text totalRunsText;
    public Text totalCashText;
    public Text CashEarnedText;
    public GameObject Parent3DObject;
    void Start()
    {
    }

	void OnEnable()
	{
		GoogleAnalyticsV4.instance.LogScreen("GameOver");
		Parent3DObject.SetActive(false);
        // Strike rate is runs per 100 balls, e.g. 30 runs off 20 balls gives 150; 0 with no balls.
        float strikeRate    = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : 100f / ScoreManager.instance.numOfBallPlayedinSession * ScoreManager.instance.levelRuns;
		strikeRateText.text = ((int)strikeRate).ToString();
        // The score multiplies strike rate by runs again: 150 × 30 gives 4500.
        int totalScore      = (int)(strikeRate * ScoreManager.instance.levelRuns);
        scoreText.text      = totalScore.ToString();
        // The saved total grows by each game's score and is shown after the update.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0)+ totalScore);
        totalScoreText.text = (PlayerPrefs.GetInt("TotalScore", 0)).ToString();

        levelRunsText.text  = ScoreManager.instance.levelRuns.ToString();
		totalRunsText.text  = PlayerPrefs.GetInt("TotalRuns", 0).ToString();

		// Pays 1.1 cash per run, truncated: 45 runs gives 49.5, shown as 49.
		int cashEarned      = (int)(ScoreManager.instance.levelRuns * 1.1f);
		CashEarnedText.text = "Cash Earned:" + cashEarned.ToString();
		GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash()+cashEarned);

        GameManager.instance.UpdateGamePlayCounter();

        // The endless best only ever rises, and UpdateChaseObject later reads it as the player's
        // own target.
        if (ScoreManager.instance.levelRuns > PlayerPrefs.GetInt("EndlessModeBestRuns", 0))
		{
			PlayerPrefs.SetInt("EndlessModeBestRuns", ScoreManager.instance.levelRuns);
		}
		// Games with zero runs are not reported.
		if (MultiplayerManager.instance.IsGPGSReadyToUse() && ScoreManager.instance.levelRuns != 0)
		{
			Social.ReportScore(ScoreManager.instance.levelRuns, "YOUR_LEADERBOARD_ID", (bool success) =>
			{
			});

		}
	}

	IEnumerator ShowAdAndThenLoading()
	{
		if (GeneralManager.instance.IsInterstitialAdLoaded() == true)
		{
			GeneralManager.instance.ShowInterstitial(false);
			// The short wait lets the ad open before the panels are switched.
			yield return new WaitForSeconds(0.05f);
		}

		DotsManager.instance.CheckRateUsLogic();
        GoogleAnalyticsV4.instance.LogEvent("GameOver", "PlayAgain", string.Empty, 0);

        loadingPanel.SetActive(true);
		gameObject.SetActive(false);
		gamePanel.SetActive(false);
		SoundManager.instance.PlayButtonClickSFX();
		yield return null;
	}
	public void ShowLoadningOnPlayAgain()
	{
	   StartCoroutine(ShowAdAndThenLoading());
	}
    public void ShareScreenshot()
    {
        string strMsg           = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
        GeneralManager.instance.ShareOnFacebook(strMsg, false, false, false);
        SoundManager.instance.PlayButtonClickSFX();
    }

    void Update()
    {
		// Rebuilt every frame, so cash spent or earned while this panel is open shows at once.
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
    }

	bool isProcessing = false;
	public IEnumerator ShareScreenshot1()
    {
		isProcessing = true;
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		// create new texture
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		// put buffer into texture
		screenTexture.ReadPixels(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0, 0);
		// apply
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		// Named by a timestamp to the second, so two captures in the same second write the same
		// file.
		string destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);

		// The Android share intent is only sent outside the Editor; in the Editor the PNG is still
		// written.
		if(!Application.isEditor)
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
		GetComponent<GUITexture>().enabled = true;
	}
}
