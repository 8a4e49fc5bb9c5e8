/*
 * Runs when the multiplayer game-over panel becomes active. It leaves the room, turns the bet mode
 * into a cash stake, and compares the player's runs with the opponent's to style the result. It
 * credits cash on a draw or win, logs the outcome to analytics, and adds a strike-rate-based
 * amount to the stored total score. While the panel is active, Update keeps the cash label in step
 * with the stored total. The play-again button runs a coroutine that may show an interstitial ad
 * before switching to the loading panel, and the share methods send a text message or a saved
 * screenshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelMultiplayer : MonoBehaviour 
{
	/// <summary>
	/// Switched on when play again is chosen, at the same moment this panel and the game panel are
	/// switched off.
	/// </summary>
	public GameObject loadingPanel;
	public GameObject gamePanel;
	public Text winLoseText;
	public Text totalCashText;
	public Text CashEarnedText;
	public GameObject Parent3DObject;

	public Text playerName, opponentName, playerScore, opponentScore;
	public Image playerAvatar, opponentAvatar;

	/// <summary>
	/// The first three texts are shown on a win or draw; the last three only on a loss.
	/// </summary>
	public Text bravoText;
	public Text youDidItText;
	public Text playeMoreText;
	public Text oopsText;
	public Text badluckText;
	public Text tryNextTimeText;
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Unity calls this every time the panel is enabled, so each showing repeats the cash credit,
	/// the analytics event and the score addition.
	/// </summary>
	void OnEnable()
	{
		// Stays 0 for any bet mode other than the three checked below, so nothing is shown or
		// credited as cash then.
		int cash = 0;
		GoogleAnalyticsV4.instance.LogScreen ("GameOverMultiplayer");

		MultiplayerManager.instance.LeaveRoom ();
		if(MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_2000_CASH)
		{
			cash = 2000;
		}
		else if(MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_3000_CASH)
		{
			cash = 3000;
		}
		else if(MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_5000_CASH)
		{
			cash = 5000;
		}

		playerScore.text = ScoreManager.instance.levelRuns.ToString() + " Runs";
		opponentScore.text = MultiplayerManager.instance.opponentLevelScore.ToString() + " Runs";

		// Placeholder names used when real-time multiplayer is off; replaced by the players'
		// display names otherwise.
		playerName.text = "You";
		opponentName.text = "Opponent";

		if(MultiplayerManager.instance.isRealTimeMultiplayerOn)
		{
			playerName.text = MultiplayerManager.instance.player.DisplayName;
			opponentName.text = MultiplayerManager.instance.opponent.DisplayName;

			// An avatar changes only when its picture texture exists; each time, a new sprite
			// covering the whole texture is made with its pivot at the bottom-left corner.
			if(MultiplayerManager.instance.playerPic != null)
			{
				Sprite tempSprite = Sprite.Create(MultiplayerManager.instance.playerPic, new Rect(0, 0, MultiplayerManager.instance.playerPic.width, MultiplayerManager.instance.playerPic.height), Vector2.zero);
				playerAvatar.sprite = tempSprite;
			}

			if(MultiplayerManager.instance.opponentPic != null)
			{
				Sprite tempSprite = Sprite.Create(MultiplayerManager.instance.opponentPic, new Rect(0, 0, MultiplayerManager.instance.opponentPic.width, MultiplayerManager.instance.opponentPic.height), Vector2.zero);
				opponentAvatar.sprite = tempSprite;
			}
		}

        // Equal runs count as a draw and pay the stake once; more runs pay double (a 3000 bet
        // credits 6000); fewer runs show the stake as lost.
        if(ScoreManager.instance.levelRuns == MultiplayerManager.instance.opponentLevelScore)
		{
			winLoseText.color = Color.green;
			winLoseText.text = "Match Draw";

			playerName.color = Color.green;
			playerScore.color = Color.green;
			opponentName.color = Color.green;
			opponentScore.color = Color.green;

			bravoText.gameObject.SetActive(true);
			youDidItText.gameObject.SetActive(true);
			playeMoreText.gameObject.SetActive(true);
			oopsText.gameObject.SetActive(false);
			badluckText.gameObject.SetActive(false);
			tryNextTimeText.gameObject.SetActive(false);

			CashEarnedText.text = "Cash Earned:" + cash.ToString();

			// Credits by reading the stored total and setting it back with the stake added.
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + cash);

			if(MultiplayerManager.instance.isRealTimeMultiplayerOn)
			{
				GoogleAnalyticsV4.instance.LogEvent ("RealTimeMultiplayerModeResult","Match_Draw",string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent ("VirtualPlayerModeResult","Match_Draw",string.Empty, 0);
			}
		}
		else if(ScoreManager.instance.levelRuns > MultiplayerManager.instance.opponentLevelScore)
		{
			winLoseText.color = Color.green;
			winLoseText.text = "You Won";

			playerName.color = Color.green;
			playerScore.color = Color.green;
			opponentName.color = Color.red;
			opponentScore.color = Color.red;

			bravoText.gameObject.SetActive(true);
			youDidItText.gameObject.SetActive(true);
			playeMoreText.gameObject.SetActive(true);
			oopsText.gameObject.SetActive(false);
			badluckText.gameObject.SetActive(false);
			tryNextTimeText.gameObject.SetActive(false);

			CashEarnedText.text = "Cash Earned:" + (cash*2).ToString();

			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + (cash*2));

			if(MultiplayerManager.instance.isRealTimeMultiplayerOn)
			{
				GoogleAnalyticsV4.instance.LogEvent ("RealTimeMultiplayerModeResult","UserWon",string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent ("VirtualPlayerModeResult","UserWon",string.Empty, 0);
			}
		}
		else
		{
			winLoseText.color = Color.red;
			winLoseText.text = "Opponent Won";

			playerName.color = Color.red;
			playerScore.color = Color.red;
			opponentName.color = Color.green;
			opponentScore.color = Color.green;

			bravoText.gameObject.SetActive(false);
			youDidItText.gameObject.SetActive(false);
			playeMoreText.gameObject.SetActive(false);
			oopsText.gameObject.SetActive(true);
			badluckText.gameObject.SetActive(true);
			tryNextTimeText.gameObject.SetActive(true);

			// Only the label changes on this branch; no cash call is made here.
			CashEarnedText.text = "Cash Lost:" + cash.ToString();

			if(MultiplayerManager.instance.isRealTimeMultiplayerOn)
			{
				GoogleAnalyticsV4.instance.LogEvent ("RealTimeMultiplayerModeResult","OpponentWon",string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent ("VirtualPlayerModeResult","OpponentWon",string.Empty, 0);
			}
		}

		Parent3DObject.SetActive (false);

		// Runs per 100 balls, or 0 when no balls were played, which avoids a division by zero. For
		// example, 30 runs off 20 balls gives 150, and 150 * 30 = 4500 points are added to the
		// saved TotalScore.
		float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100.0f/ScoreManager.instance.numOfBallPlayedinSession) * ScoreManager.instance.levelRuns;
		int score_points_latest = (int)(strikeRate * ScoreManager.instance.levelRuns);

		PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + score_points_latest);

		GameManager.instance.UpdateGamePlayCounter ();
	}

	/// <summary>
	/// If an interstitial is loaded, it is shown first with a 0.05 s wait. Then the switch happens:
	/// rate-us check, analytics event, loading panel on, this panel and the game panel off, and a
	/// click sound.
	/// </summary>
	IEnumerator ShowAdAndThenLoading()
	{
		if(GeneralManager.instance.IsInterstitialAdLoaded())
		{
			GeneralManager.instance.ShowInterstitial(false);
			yield return new WaitForSeconds (0.05f);
		}

		DotsManager.instance.CheckRateUsLogic ();
		GoogleAnalyticsV4.instance.LogEvent ("GameOver","PlayAgain",string.Empty, 0);
		loadingPanel.SetActive (true);
		// Deactivating this object stops its coroutines at the next yield; the calls before that
		// yield, including the click sound, still run.
		gameObject.SetActive (false);
		gamePanel.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX();

		yield return null;
	}

	/// <summary>
	/// Button entry point; the coroutine runs on this component, so the panel must be active when
	/// it is called.
	/// </summary>
	public void ShowLoadningOnPlayAgain()
	{
		StartCoroutine (ShowAdAndThenLoading());
	}

	public void ShareScreenshot()
	{
		string shareBody = "Cricket Challenge T20 - Multiplayer";

		shareBody = "My total runs are " + PlayerPrefs.GetInt("TotalRuns",0).ToString() + ". Beat my score.";
		// Only this last message is sent; it quotes the opponent name label as set in OnEnable.
		shareBody = "I have beaten " + opponentName.text + " score in Multiplayer Cricket game. Join and play multiplayer game with me.";
		GeneralManager.instance.ShareOnFacebook(shareBody, false, false, true);

		SoundManager.instance.PlayButtonClickSFX();
	}

	// Update is called once per frame
	void Update () 
	{
		// Refreshed every frame so the label shows the credit made in OnEnable and any later
		// change.
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
	}

	/// <summary>
	/// Set true when the screenshot share starts and false after the intent is sent.
	/// </summary>
	bool isProcessing;



	/// <summary>
	/// Waits for the end of the frame so the rendered screen can be read. It then copies the screen
	/// into an RGB24 texture, encodes it as PNG and writes it under persistentDataPath with a
	/// timestamp name. Outside the editor, it starts an Android ACTION_SEND intent that carries the
	/// file as image/png.
	/// </summary>
	public IEnumerator ShareScreenshot1() {

		isProcessing = true;

		// wait for graphics to render
		yield return new WaitForEndOfFrame();

		// create a texture to pass to encoding

		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

		screenTexture.Apply();

		// encode texture into PNG

		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The texture is destroyed as soon as its PNG bytes have been taken.
		Destroy(screenTexture);

		// save picture (Application.persistentDataPath is accessible on mobile devices) 

		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

		System.IO.File.WriteAllBytes(destination, dataToSave);

		// The Android calls are skipped in the editor, but the file is still written there.
		if (!Application.isEditor) {
			// block to open the file and share it ------START
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");

			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");

			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + destination);

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");

			intentObject.Call<AndroidJavaObject> ("setType", "image/png");


			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			// The intent is started from the current Unity activity.
			currentActivity.Call ("startActivity", intentObject); // end of block of opn & share image
		}

		isProcessing = false;

		GetComponent<GUITexture>().enabled = true;
	}
}
